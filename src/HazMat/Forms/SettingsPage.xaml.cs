/*
 * Code-behind for the settings page. It shows the app version, binds a SettingsVM, and toggles the
 * upgrade controls from AppActivator's activation state. UpdateUI runs each time the page appears
 * and after the upgrade click. Once the app is activated, it hides the upgrade and disclaimer
 * buttons and clears the toolbar.
 */
using System;
using App.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using App.Module.Support;
using HazMat.Forms.Tools;

namespace HazMat.Forms
{
    public partial class SettingsPage
    {
        private async void OnUpgradeClicked(object sender, EventArgs args)
        {
            AppActivator.UpgradeClick();
            // The UI is refreshed right after UpgradeClick, so a completed activation hides the
            // buttons without leaving the page.
            UpdateUI();
        }

        private void UpdateUI()
        {
            var isActivated = AppActivator.IsActivated();
            btnUpgrade.IsVisible = !isActivated;
            btnDisclaimer.IsVisible = !isActivated;
            // Nothing is reset when the app is not activated; only the visibility lines above run.
            if (isActivated)
            {
                lblInfo.Text = "Your Premium is active.";
                ToolbarItems.Clear();
            }
        }

        protected override void OnAppearing()
        {
            UpdateUI();
            base.OnAppearing();
        }

        private async void OnSupportClicked(object sender, EventArgs args)
        {
            SupportModule.Support(Navigation, "Support Form", "", "", "Support Form");
        }

        #region Constructor

        public SettingsPage()
        {
            InitializeComponent();
            AppAnalytics.SelectView(this);

            var vm = new SettingsVM();
            // The view model pushes pages through this page's Navigation, and its disclaimer
            // command needs it.
            vm.Navigation = Navigation;
            BindingContext = vm;

            VersionLabel.Text = AppInfo.VersionString;
        }

        #endregion
    }
}
