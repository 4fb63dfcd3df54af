/*
 * Shows a regulation category: a view model for binding, plus HTML content fetched from a new
 * OSHAService instance and loaded into the WebView, titled with the category's title.
 */
using Acr.UserDialogs;
using HazMat.Forms.Services;
using HazMat.Forms.Tools;
using HazMat.Forms.ViewModels.Guide;
using OSHASafety;
using Xamarin.Forms;

namespace HazMat.Forms.Views.Guide
{
    public partial class WebContentPage
    {
        public WebContentPage(RegulationCategory model)
        {
            InitializeComponent();

            AppAnalytics.TrackKeyMetric();

            var viewModel = new WebContentVM(model);
            BindingContext = viewModel;

            var content = new OSHAService().GetContentByCategory(model);
            WebView.Source = new HtmlWebViewSource
            {
                Html = content
            };
            Title = model.Title;
        }
    }
}
