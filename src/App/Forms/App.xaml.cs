/*
 * Sets up the app: the constructor loads the XAML, registers services with Xamarin.Forms'
 * DependencyService, configures the Application Insights singleton and shows the tab page inside a
 * navigation stack.
 */
using App.Forms.Services;
using App.Module.Base.UI.Services;
using App.Services;
using HazMat.Forms.Services;
using HazMat.Forms.Tools;
using OSHASafety;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Forms
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            RegisterServices();

            ApplicationInsightsService.Instance.Setup("YOUR_APPLICATION_INSIGHTS_KEY");

            // The NavigationPage supplies the title bar, and TabsPage keeps its Title in step with
            // the selected tab so that bar shows it.
            MainPage = new NavigationPage(new Views.TabsPage());
        }

        void RegisterServices()
        {
            DependencyService.Register<OSHAService>();
            DependencyService.Register<IssueService>();
            DependencyService.Register<DialogService>();
            DependencyService.Register<CredentialsService>();
            DependencyService.Register<InAppBillingService>();
            DependencyService.Register<AppRateService>();
            // Get with the default fetch target returns a shared global instance, so later Get
            // calls see this initialized object.
            var appRateService = DependencyService.Get<AppRateService>();
            appRateService.Init();

        }
    }
}
