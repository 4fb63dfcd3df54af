/*
 * Checks what a launch does. On a new device only, the disclaimer is the one modal page. The
 * device id persists across launches as the current user's email. A tracked view event carries the
 * common properties. The store review request follows the stat.xml counters, which SetStat writes
 * straight into the application data folder.
 */
using System;
using System.IO;
using System.Linq;
using App.Forms.Services;
using App.Tools;
using HazMat.Forms.Disclaimer;
using HazMat.Forms.Tools;
using HazMat.Forms.Views.Guide;
using OSHASafety;
using Plugin.StoreReview;
using Xunit;

public class LaunchTests
{
    static void SetStat(AppRateStat stat) =>
        new FileStorage().SerializeObject(stat, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "stat.xml"));

    [Fact]
    public void Only_the_first_launch_shows_the_disclaimer_and_the_device_keeps_its_id()
    {
        var first = Phone.Launch();
        Assert.IsType<DisclaimerPage>(first.Navigation().Navigation.ModalStack.Single());
        var id = AppState.Instance.CurrentUser.Email;
        Assert.True(Guid.TryParse(id, out _));

        var second = Phone.Launch(newDevice: false);

        Assert.Empty(second.Navigation().Navigation.ModalStack);
        Assert.Equal(id, AppState.Instance.CurrentUser.Email);
    }

    [Fact]
    public void A_view_event_reaches_the_client_with_its_own_and_the_common_properties()
    {
        var app = Phone.Launch();

        app.OpenPart("1910");

        var view = Phone.Sent.Single(x => x.Name == "view-selection").Properties;
        Assert.Equal("GuidePage", view["event"]);
        Assert.Equal("droid", view["platform"]);
        Assert.Equal("oshasafety", view["appkey"]);
        Assert.Equal(AppState.Instance.CurrentUser.Email, view["username"]);
    }

    [Fact]
    public void Past_the_launch_threshold_the_guide_asks_for_a_review_once()
    {
        Phone.Launch();
        // RequestCount adds up across these launches because Phone replaces
        // CrossStoreReview.Current only for a new device. With 49 uses stored, the next launch
        // asks nothing and the one after asks once. A later launch, even after a guide part was
        // opened, asks no more.
        SetStat(new AppRateStat { UsesCount = 49 });

        Phone.Launch(newDevice: false);
        Assert.Equal(0, CrossStoreReview.Current.RequestCount);

        var app = Phone.Launch(newDevice: false);
        Assert.Equal(1, CrossStoreReview.Current.RequestCount);
        app.OpenPart("1910");
        Phone.Launch(newDevice: false);
        Assert.Equal(1, CrossStoreReview.Current.RequestCount);
    }

    [Fact]
    public void Past_the_days_threshold_the_guide_asks_for_a_review()
    {
        Phone.Launch();
        // A creation date eleven days back is enough by itself for one request at the next launch.
        SetStat(new AppRateStat { CreationDate = DateTime.Now.AddDays(-11) });

        Phone.Launch(newDevice: false);

        Assert.Equal(1, CrossStoreReview.Current.RequestCount);
    }
}
