/*
 * Presents a titled page whose web view shows either HTML from an embedded resource or a URL,
 * depending on which loader the caller invokes after construction; closing pops the modal stack,
 * so the page expects to be shown modally.
 */
using App.Forms.Tools;
using HazMat.Forms.Tools;
using System;
using System.IO;
using Xamarin.Forms;

namespace HazMat.Forms.Disclaimer
{
    public partial class DisclaimerPage : ContentPage
    {
        void OnCloseClicked(System.Object sender, System.EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }

        public DisclaimerPage(string title)
        {
            InitializeComponent();

            AppAnalytics.SelectView(this);

            this.Title = title;
        }

        public void LoadFromEmbedded(string resourceName)
        {
            var source = new HtmlWebViewSource();
            // The resource is read whole into one string, and both streams are disposed before the
            // view receives the source.
            using (var stream = ResourceUtils.GetResource(resourceName))
            {
                using (var reader = new StreamReader(stream))
                {
                    var value = reader.ReadToEnd();
                    source.Html = value;
                }
            }

            this.webView.Source = source;
        }

        public void LoadUrl(string url)
        {
            this.webView.Source = url;
        }
    }
}
