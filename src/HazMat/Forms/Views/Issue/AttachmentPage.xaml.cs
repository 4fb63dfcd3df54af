/*
 * Displays one attachment's thumbnail, binding to itself for the Image property, and raises Delete
 * when the delete button is clicked.
 */
using HazMat.Forms.Tools;
using Xamarin.Forms;

namespace HazMat.Forms.Views.Issue
{
    public partial class AttachmentPage
    {
        public event System.EventHandler Delete;

        public ImageSource Image { get; }

        public AttachmentPage(Model.Attachment attachment)
        {
            InitializeComponent();

            AppAnalytics.SelectView(this);

            Image = ImageSource.FromFile(attachment.Thumbnail);
            BindingContext = this;
        }

        /// <summary>
        /// PopAsync is not awaited, so Delete fires while the page is still leaving; the page
        /// itself removes nothing.
        /// </summary>
        void OnDeleteClicked(object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
            Delete?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
