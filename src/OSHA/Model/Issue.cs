/*
 * Holds an inspection issue's data and a PropertyChanged event. The setters raise nothing, so a
 * caller changes a property and then calls OnPropertyChanged with its name for listeners such as
 * bindings to see it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using HazMat.Model;

namespace OSHA.Model
{
    /// <summary>
    /// An inspection issue; IssueType and Priority hold enum names as strings.
    /// </summary>
    public class Issue : INotifyPropertyChanged
    {
        public string Id { get; set; }
        public DateTime CreationDate { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string IssueType { get; set; }
        public string Priority { get; set; }
        /// <summary>
        /// An Issue built with new starts with an empty list rather than null.
        /// </summary>
        public List<Attachment> Attachments { get; set; } = new List<Attachment>();

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
