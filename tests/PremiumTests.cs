/*
 * Xunit tests that launch the app on a stubbed phone and drive each premium upgrade path against
 * the billing store. They check the activation state, the recorded purchase events, dialogs,
 * navigation and locked rows. The unpaid test leaves the store unpaid, so every attempt fails. The
 * other two call SetBought on CrossInAppBilling.Current before acting, so buying or restoring
 * finds the product.
 */
using System.Linq;
using HazMat.Forms;
using HazMat.Forms.Tools;
using HazMat.Forms.Views.Guide;
using OSHASafety;
using Plugin.InAppBilling;
using Xamarin.Forms;
using Xunit;

public class PremiumTests
{
    /// <summary>
    /// Store product identifier that the paid tests pass to SetBought, so the buy and restore flows
    /// find a purchase.
    /// </summary>
    const string Product = "co.peldator.oshasafety.premium";

    [Fact]
    public void An_unpaid_store_leaves_premium_inactive_on_every_upgrade_path()
    {
        var app = Phone.Launch();
        var settings = app.Tab<SettingsPage>();

        // Three buying paths run in turn: the Guide toolbar item, the Upgrade button and selecting
        // row 1, which is locked while premium is inactive.
        app.Tab<GuidePage>().Toolbar("Unlock All");
        settings.Tap("Upgrade");
        var part = app.OpenPart("1910");
        part.List().SelectedItem = part.Rows<RegulationCategory>()[1];
        settings.Tap("Restore Purchases");

        Assert.False(AppActivator.IsActivated());
        // Four actions run but exactly three failed purchase events are expected, so Restore
        // Purchases is not counted as a purchase attempt.
        Assert.Equal(3, Phone.Sent.Count(x => x.Name == "purchase" && x.Properties["status"] == "failed"));
        // A failed row purchase must not navigate away, and it must clear the list selection.
        Assert.Same(part, app.Top());
        Assert.Null(part.List().SelectedItem);
        Assert.True(part.Rows<RegulationCategory>()[1].Locked);
        // Raises Appearing so the settings page refreshes its view before the Upgrade button's
        // visibility is read.
        settings.SendAppearing();
        Assert.True(settings.FindByName<Button>("btnUpgrade").IsVisible);
    }

    [Fact]
    public void Restoring_a_bought_product_opens_every_section_and_settings_says_premium_is_active()
    {
        var app = Phone.Launch();
        // The product is marked bought before settings is used, so Restore Purchases finds it.
        CrossInAppBilling.Current.SetBought(Product);
        var settings = app.Tab<SettingsPage>();

        settings.Tap("Restore Purchases");
        settings.SendAppearing();

        Assert.True(AppActivator.IsActivated());
        Assert.Equal("Your Premium is active.", settings.FindByName<Label>("lblInfo").Text);
        Assert.False(settings.FindByName<Button>("btnUpgrade").IsVisible);
        Assert.Empty(settings.ToolbarItems);
        var part = app.OpenPart("1910");
        // Once active, no row of part 1910 is locked and the part page shows no toolbar items.
        Assert.DoesNotContain(part.Rows<RegulationCategory>(), x => x.Locked);
        Assert.Empty(part.ToolbarItems);

        // A further unlock attempt only shows a dialog instead of starting another purchase.
        app.Tab<GuidePage>().Toolbar("Unlock All");
        Assert.Equal("Your account is already activated.", Phone.LastDialog);
    }

    [Fact]
    public void Buying_from_a_locked_row_activates_the_account_and_opens_the_section()
    {
        var app = Phone.Launch();
        CrossInAppBilling.Current.SetBought(Product);
        var part = app.OpenPart("1910");

        // Selecting the locked row with the product bought buys it, shows the activation dialog
        // and pushes that section's web page.
        part.List().SelectedItem = part.Rows<RegulationCategory>()[1];

        Assert.Equal("Your account has been activated.", Phone.LastDialog);
        Assert.Equal("1910.2 - Definitions.", Assert.IsType<WebContentPage>(app.Top()).Title);
        Assert.True(AppActivator.IsActivated());
    }
}
