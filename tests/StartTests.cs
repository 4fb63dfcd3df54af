/*
 * Checks the layout at launch: a navigation page whose root is the tabs page, which holds one
 * Guide tab and one Settings tab and is titled Guide.
 */
using System.Linq;
using HazMat.Forms;
using HazMat.Forms.Views.Guide;
using App.Forms.Views;
using Xunit;

public class StartTests
{
    [Fact]
    public void App_shows_a_navigation_page_over_the_tabs()
    {
        var app = Phone.Launch();

        Assert.IsType<TabsPage>(app.Navigation().RootPage);
        Assert.Single(app.Tabs().Children.OfType<GuidePage>());
        Assert.Single(app.Tabs().Children.OfType<SettingsPage>());
        Assert.Equal("Guide", app.Tabs().Title);
    }
}
