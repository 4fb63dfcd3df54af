/*
 * Supplies the settings page's commands. One restores purchases through the InAppBillingService
 * resolved from DependencyService. The other opens a modal disclaimer page loaded from the
 * embedded disclaimer.html. Navigation must be assigned before the disclaimer command runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using App.Forms;
using HazMat.Forms.Disclaimer;
using HazMat.Forms.Tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HazMat.Forms
{
    public class SettingsVM : BaseViewModel
    {
        #region Command Methods

        private async Task OnRestore()
        {
            var service = DependencyService.Get<InAppBillingService>();
            await service.Restore();
        }

        private async Task OnDisclaimer()
        {
            // The analytics event is recorded before the page is built, so each click is counted.
            AppAnalytics.TrackEvent("disclaimer-click");

            var page = new DisclaimerPage("Disclaimer");
            page.LoadFromEmbedded("disclaimer.html");
            // The page is pushed modally, so it sits over the navigation stack instead of joining
            // the settings page's back history.
            await Navigation.PushModalAsync(page);
        }

        #endregion

        #region Commands

        public ICommand OnRestoreCommand { get; }
        public ICommand OnDisclaimerCommand { get; }

        #endregion

        #region Constructor

        public SettingsVM()
        {
            Title = "Settings";

            OnDisclaimerCommand = new Command(async () => await OnDisclaimer());
            OnRestoreCommand = new Command(async () => await OnRestore());
        }


        #endregion
    }
}
