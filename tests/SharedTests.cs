/*
 * Tests three shared pieces on their own after a launch: HtmlViewPage switching its WebView
 * between embedded HTML and an address, and SettingsService keeping values across a relaunch. It
 * also covers DialogService's confirm action and its loading indicator.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using App.Module.UI.Base.Services;
using App.Module.UI.Base.Views;
using App.Services;
using Xamarin.Forms;
using Xunit;

public class SharedTests
{
    [Fact]
    public void HtmlViewPage_shows_an_embedded_page_and_an_address()
    {
        Phone.Launch();
        var page = new HtmlViewPage("Disclaimer");
        var webView = page.Find<WebView>();

        // The embedded page arrives as an HtmlWebViewSource, and LoadUrl then sets a
        // UrlWebViewSource on the same WebView.
        page.LoadFromEmbedded("disclaimer.html");
        Assert.Contains("<h1>Disclaimer</h1>", ((HtmlWebViewSource)webView.Source).Html);

        page.LoadUrl("https://example.com/rules");
        Assert.Equal("https://example.com/rules", ((UrlWebViewSource)webView.Source).Url);
    }

    [Fact]
    public void SettingsService_keeps_a_value_for_the_next_launch_deletes_it_and_ignores_an_empty_key()
    {
        Phone.Launch();
        new SettingsService().Save("token", "abc");
        // A blank key is expected to be skipped, so reading it back later gives null.
        new SettingsService().Save(" ", "ignored");
        // A relaunch with newDevice false keeps stored settings, so a new SettingsService must
        // still read the token.
        Phone.Launch(newDevice: false);

        Assert.Equal("abc", new SettingsService().Get("token"));
        new SettingsService().Delete("token");
        Assert.Null(new SettingsService().Get("token"));
        Assert.Null(new SettingsService().Get(" "));
    }

    [Fact]
    public async Task DialogService_runs_the_retry_only_on_yes_and_hides_the_loading_text_when_the_work_fails()
    {
        Phone.Launch();
        var dialogs = new DialogService();
        var runs = 0;

        // With no answer set, the stubbed confirm answers no and the action does not run.
        await dialogs.Confirm(() => runs++);
        Assert.Equal(0, runs);

        // Makes the stubbed confirm answer yes, so the action runs once and the prompt text is
        // recorded.
        UserDialogs.Instance.NextConfirm = true;
        await dialogs.Confirm(() => runs++);
        Assert.Equal(1, runs);
        Assert.Equal("Are you sure?", Phone.LastDialog);

        // Console output is captured, and the finally block restores it even when the assertion
        // fails.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            await Assert.ThrowsAsync<IOException>(() => dialogs.RunWithIndicator("Loading", Task.FromException<int>(new IOException())));
        }
        finally
        {
            Console.SetOut(console);
        }
        // Although the work throws, the last output must be "loading done", so the indicator is
        // hidden on failure.
        Assert.EndsWith("loading done", output.ToString().Trim());
    }
}
