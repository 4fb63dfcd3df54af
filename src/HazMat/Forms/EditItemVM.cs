/*
 * Backs the issue edit page. It holds the Issue being edited and adds or opens picture attachments
 * by key. On save it sends the issue under "EditItem", where ItemsVM persists it and reloads, and
 * then pops to the root page. The page must set Navigation before any command runs, because both
 * command methods use it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Forms;
using HazMat.Forms.Views.Issue;
using Xamarin.Forms;

namespace HazMat.Forms
{
    public class EditItemVM : BaseViewModel
    {
        #region Object as a property

        public OSHA.Model.Issue Item { get; set; }

        #endregion

        #region Command Methods

        /// <summary>
        /// The parameter is the attachment key, the same key AttachmentImageConverter matches. The
        /// first tap on a key creates an attachment with a placeholder image, and a later tap opens
        /// that attachment in AttachmentPage.
        /// </summary>
        private async Task ExecuteOnAddPictureCommand(object param)
        {
            var key = Convert.ToString(param);
            var attachment = Item.Attachments.Find(x => x.Key == key);
            if (attachment == null)
            {
                attachment = new Model.Attachment {Key = key};
                var image = "construction_icon.png";

                attachment.Filename = image;
                attachment.Thumbnail = image;

                Item.Attachments.Add(attachment);
                // Attachments is a plain List, so adding to it raises no notification on its own.
                // Without this call the converters bound to it would not run again.
                Item.OnPropertyChanged(nameof(Item.Attachments));
                return;
            }

            var page = new AttachmentPage(attachment);
            // On delete, the attachment is removed from the issue and the change is announced
            // again, so that slot falls back to the add-picture image.
            page.Delete += (s, a) =>
            {
                Item.Attachments.Remove(attachment);
                Item.OnPropertyChanged(nameof(Item.Attachments));
            };
            await Navigation.PushAsync(page);
        }


        private async Task ExecuteOnSaveCommand()
        {
            // Only the title is checked. A null or empty title shows a dialog and keeps the page
            // open, and nothing is sent.
            if (string.IsNullOrEmpty(Item.Title))
            {
                await DialogService.Info("Title is empty");
                return;
            }

            MessagingCenter.Send(this, "EditItem", Item);
            await Navigation.PopToRootAsync();
        }

        #endregion

        #region Commands

        public Command OnSaveCommand { get; }
        public Command OnAddPictureCommand { get; }

        #endregion

        #region Constructor

        public EditItemVM(OSHA.Model.Issue inputItem = null)
        {
            OnSaveCommand = new Command(async () => await ExecuteOnSaveCommand());
            OnAddPictureCommand = new Command(async obj => await ExecuteOnAddPictureCommand(obj));

            // A null input means a new issue. It is seeded with the current time, type Other and
            // priority Medium, stored as strings that match the pickers' enum names.
            if (inputItem == null)
                inputItem = new OSHA.Model.Issue()
                {
                    CreationDate = DateTime.Now,
                    IssueType = HazMat.Model.IssueType.Other.ToString(),
                    Priority = HazMat.Model.IssuePriority.Medium.ToString(),
                    Description = string.Empty
                };

            Item = inputItem;
        }

        #endregion
    }
}
