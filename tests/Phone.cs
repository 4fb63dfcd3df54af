using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Acr.UserDialogs;
using HazMat.Forms.Tools;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Plugin.InAppBilling;
using Plugin.StoreReview;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

// Xamarin.Forms state is global, so the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the app on the platform stand-in as the phone would, each new device in folders of its own.
/// </summary>
static class Phone
{
    /// <summary>What reached Application Insights' client since the last launch.</summary>
    public static List<EventTelemetry> Sent { get; } = new List<EventTelemetry>();

    public static App.Forms.App Launch(bool newDevice = true)
    {
        if (newDevice)
        {
            var home = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            UserDialogs.Instance = new UserDialogs();
            CrossInAppBilling.Current = new CrossInAppBilling();
            CrossStoreReview.Current = new CrossStoreReview();
            PopupNavigation.Instance = new PopupNavigation();
        }
        // A new launch is a new process on the phone: the services of the last one are dropped.
        ((IDictionary)typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        Stubs.PhonePlatform.Init();
        Sent.Clear();
        var app = new App.Forms.App();
        CaptureTelemetry();
        app.SendStart();
        app.MainPage.SendAppearing();
        return app;
    }

    /// <summary>Sends what the client tracks from now on to Sent instead of the network.</summary>
    public static void CaptureTelemetry()
    {
        var client = (TelemetryClient)typeof(ApplicationInsightsService).GetField("_telemetryClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ApplicationInsightsService.Instance);
        client.TelemetryConfiguration.TelemetryChannel = new Channel();
    }

    public static NavigationPage Navigation(this App.Forms.App app) => (NavigationPage)app.MainPage;

    public static TabbedPage Tabs(this App.Forms.App app) => (TabbedPage)app.Navigation().RootPage;

    public static T Tab<T>(this App.Forms.App app) => app.Tabs().Children.OfType<T>().Single();

    /// <summary>The page on top of the navigation stack.</summary>
    public static Page Top(this App.Forms.App app) => app.Navigation().CurrentPage;

    /// <summary>Selects a part in the guide tab and returns the page of its sections.</summary>
    public static HazMat.Forms.Views.Guide.GuidePage OpenPart(this App.Forms.App app, string dataPath)
    {
        var guide = app.Tab<HazMat.Forms.Views.Guide.GuidePage>();
        guide.List().SelectedItem = guide.Rows<OSHASafety.RegulationCategory>().Single(x => x.DataPath == dataPath);
        return (HazMat.Forms.Views.Guide.GuidePage)app.Top();
    }

    public static T Find<T>(this Element element, Func<T, bool> match = null) where T : Element =>
        All(element).OfType<T>().First(x => match == null || match(x));

    static IEnumerable<Element> All(Element element) =>
        new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(All));

    public static void Tap(this Page page, string buttonText) => page.Find<Button>(x => x.Text == buttonText).SendClicked();

    public static void Toolbar(this Page page, string text) => ((IMenuItemController)page.ToolbarItems.First(x => x.Text == text)).Activate();

    public static ListView List(this Page page) => page.FindByName<ListView>("ItemsListView");

    public static IList<T> Rows<T>(this Page page) => ((IEnumerable)page.List().ItemsSource).Cast<T>().ToList();

    public static string LastDialog => UserDialogs.Instance.Last;

    class Channel : ITelemetryChannel
    {
        public bool? DeveloperMode { get; set; }
        public string EndpointAddress { get; set; }
        public void Send(ITelemetry item) => Sent.Add((EventTelemetry)item);
        public void Flush() { }
        public void Dispose() { }
    }
}
