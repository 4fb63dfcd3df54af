/*
 * Builds the edit page for an existing issue or, when given null, for a new one. It fills the type
 * and priority pickers with enum names and binds an EditItemVM that shares the page's Navigation.
 * The title reads "New" or "Edit" by the same null test EditItemVM uses to create a fresh issue.
 */
using System;
using HazMat.Forms.Tools;
using Xamarin.Forms;

namespace HazMat.Forms.Views.Issue
{
    public partial class EditItemPage
    {
        public OSHA.Model.Issue Item { get; set; }

        #region Constructor

        public EditItemPage(OSHA.Model.Issue item = null)
        {
            InitializeComponent();
            AppAnalytics.SelectView(this);

            // These names match the strings EditItemVM stores in IssueType and Priority, so the
            // pickers can show the current values.
            typePicker.ItemsSource = Enum.GetNames(typeof(HazMat.Model.IssueType));
            priorityPicker.ItemsSource = Enum.GetNames(typeof(HazMat.Model.IssuePriority));

            var vm = new EditItemVM(item);
            vm.Navigation = Navigation;
            BindingContext = vm;

            Title = item == null ? "New" : "Edit";
        }

        #endregion
    }
}
