/*
 * Checks and buys premium activation through platform services resolved from Xamarin.Forms'
 * DependencyService. IsActivated reports false when no billing service is registered. UpgradeClick
 * shows a message if the app is already activated, otherwise runs Activate and confirms success.
 * Activate records a buy click, requests the purchase of one product and logs the result to
 * AppAnalytics.
 */
using App.Services;
using Xamarin.Forms;
using App.Tools;

namespace HazMat.Forms.Tools
{
    public class AppActivator
    {
        public static bool IsActivated()
        {
            var inAppBilling = DependencyService.Get<InAppBillingService>();
            // A missing billing service reads as not activated, which in turn makes OSHAService
            // lock entries.
            return inAppBilling == null ? false : inAppBilling.IsActivated();
        }

        public static async void UpgradeClick()
        {
            var dialogService = DependencyService.Get<DialogService>();
            if (IsActivated())
            {
                await dialogService.Info("Your account is already activated.");
                return;
            }

            // On failure no dialog is shown; Activate has already logged the failed purchase.
            if (await Activate())
            {
                await dialogService.Info("Your account has been activated.");
            }
        }

        public static async System.Threading.Tasks.Task<bool> Activate()
        {
            AppAnalytics.BuyClick();

            var inAppBilling = DependencyService.Get<InAppBillingService>();
            var purchase = await inAppBilling.BuyProduct("co.peldator.oshasafety.premium");

            // Only the boolean result of BuyProduct decides the outcome. Both branches send a
            // "purchase" analytics event, with different status values.
            if (!purchase)
            {
                AppAnalytics.TrackPurchaseWithError(PurchaseType.inappnonconsumable, "Billing.BuyProduct - Failed");
                return false;
            }
            else
            {
                AppAnalytics.TrackPurchase(PurchaseType.inappnonconsumable);
            }
            return true;
        }


    }
}
