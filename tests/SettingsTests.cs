/*
 * Tests the settings tab in a launched app. The disclaimer opens as a modal page showing embedded
 * HTML and closes again, and a label shows the version. The support popup rejects bad input with
 * dialogs and sends a good request as a recorded event.
 */
using System.Linq;
using System.Reflection;
using App.Module.Support.Views;
using HazMat.Forms;
using HazMat.Forms.Disclaimer;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void The_disclaimer_opens_modally_and_closes_and_the_version_is_shown()
    {
        var app = Phone.Launch();
        // The test reads this stack again after each tap, so it relies on it reflecting later
        // pushes and pops. A modal is already open at launch and is closed first, so the stack
        // starts empty.
        var modals = app.Navigation().Navigation.ModalStack;
        modals.Single().Tap("Close");
        Assert.Empty(modals);
        var settings = app.Tab<SettingsPage>();

        settings.Tap("Disclaimer");

        var disclaimer = Assert.IsType<DisclaimerPage>(modals.Single());
        // The disclaimer content is checked through its HTML source's heading.
        Assert.Contains("<h1>Disclaimer</h1>", ((HtmlWebViewSource)disclaimer.Find<WebView>().Source).Html);
        disclaimer.Tap("Close");
        Assert.Empty(modals);
        // The label must equal the entry assembly's version string exactly.
        Assert.Equal(Assembly.GetEntryAssembly().GetName().Version.ToString(), settings.FindByName<Label>("VersionLabel").Text);
    }

    [Fact]
    public void The_support_form_refuses_a_bad_email_and_an_empty_message_and_sends_a_good_request()
    {
        var app = Phone.Launch();
        app.Tab<SettingsPage>().Tap("Support");
        var popups = PopupNavigation.Instance.PopupStack;
        var form = Assert.IsType<SupportPopupPage>(popups.Single());
        Assert.Equal("Support Form", form.Title);
        var email = form.Find<Entry>(x => x.Placeholder == "Email");
        var message = form.Find<Editor>();

        // The message is valid here, so the dialog can only come from the email check.
        email.Text = "not an email";
        message.Text = "The search misses a section.";
        form.Tap("Send");
        Assert.Equal("Please enter a valid email.", Phone.LastDialog);

        email.Text = "user@example.com";
        // A whitespace-only message counts as empty.
        message.Text = "  ";
        form.Tap("Send");
        Assert.Equal("Please enter a message.", Phone.LastDialog);
        // Neither rejected send records a support event or closes the popup.
        Assert.DoesNotContain(Phone.Sent, x => x.Name == "support");
        Assert.Single(popups);

        message.Text = "The search misses a section.";
        form.Tap("Send");
        var sent = Phone.Sent.Single(x => x.Name == "support").Properties;
        Assert.Equal("user@example.com", sent["email"]);
        Assert.Equal("The search misses a section.", sent["message"]);
        // The form title is sent in the app field.
        Assert.Equal("Support Form", sent["app"]);
        // A good send closes the popup.
        Assert.Empty(popups);
    }
}
