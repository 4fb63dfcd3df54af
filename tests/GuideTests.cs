/*
 * Drives the launched app's guide tab through the Phone helpers. Opening a part lists its
 * sections, and a free section opens its text in a WebContentPage. Search filters sections across
 * all parts, and the Web toolbar item opens the section's address, which
 * PhonePlatform.LastOpenedUri records. Each test starts on a new device.
 */
using System.Linq;
using HazMat.Forms.Views.Guide;
using OSHASafety;
using Xamarin.Forms;
using Xunit;

public class GuideTests
{
    [Fact]
    public void A_part_lists_its_sections_with_odd_rows_locked_and_a_free_section_shows_its_text()
    {
        var app = Phone.Launch();
        // The guide lists 53 rows at launch; the search test expects the same 53 back after a
        // blank search.
        Assert.Equal(53, app.Tab<GuidePage>().Rows<RegulationCategory>().Count);

        var part = app.OpenPart("1910");
        Assert.Equal("1910 General Industry", part.Title);
        var rows = part.Rows<RegulationCategory>();
        Assert.Equal(new[] { "1910.1", "1910.2", "1910.22", "1910.23", "1910.134", "1910.147" }, rows.Select(x => x.Id));
        var images = part.List().TemplatedItems.Select(x => ((ViewCell)x).View.Find<Image>()).ToList();
        for (var i = 0; i < rows.Count; i++)
        {
            // Rows alternate by index. At i = 0, 2 and 4 a row is free with a document icon at
            // opacity 1. At i = 1, 3 and 5 it is locked with a lock icon at 0.5.
            Assert.Equal(i % 2 == 1, rows[i].Locked);
            Assert.Equal(i % 2 == 1 ? "lock" : "document", ((FileImageSource)images[i].Source).File);
            Assert.Equal(i % 2 == 1 ? 0.5 : 1.0, images[i].Opacity);
        }

        part.List().SelectedItem = rows[2];
        var content = Assert.IsType<WebContentPage>(app.Top());
        Assert.Equal("1910.22 - General requirements.", content.Title);
        Assert.Contains("<h1>1910.22 - General requirements.</h1>", ((HtmlWebViewSource)content.FindByName<WebView>("WebView").Source).Html);
        // Opening a section leaves the part's list with no selected row.
        Assert.Null(part.List().SelectedItem);
    }

    [Fact]
    public void A_part_with_one_section_leaves_it_open_and_a_reserved_part_is_empty()
    {
        var app = Phone.Launch();
        Assert.False(Assert.Single(app.OpenPart("1902").Rows<RegulationCategory>()).Locked);
        app.Navigation().PopAsync();
        Assert.Empty(app.OpenPart("1900").Rows<RegulationCategory>());
    }

    [Fact]
    public void Search_finds_sections_across_parts_and_an_empty_search_gives_the_list_back()
    {
        var app = Phone.Launch();
        var guide = app.Tab<GuidePage>();
        var search = guide.Find<SearchBar>();

        search.Text = "LADDERS";
        Assert.Equal(new[] { "1910.23", "1926.1053" }, guide.Rows<RegulationCategory>().Select(x => x.Id));
        Assert.Contains(guide.Rows<RegulationCategory>(), x => x.Locked);

        // A search of a single space counts as empty.
        search.Text = " ";
        Assert.Equal(53, guide.Rows<RegulationCategory>().Count);
    }

    [Fact]
    public void The_web_command_opens_the_section_address()
    {
        var app = Phone.Launch();
        app.OpenPart("1926").List().SelectedItem = app.Top().Rows<RegulationCategory>()[0];

        app.Top().Toolbar("Web");

        Assert.Equal("https://www.osha.gov/laws-regs/regulations/standardnumber/1926/1926.1", Stubs.PhonePlatform.LastOpenedUri.ToString());
    }
}
