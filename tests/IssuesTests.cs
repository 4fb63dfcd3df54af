/*
 * Drives the issues tab through the Phone helpers and checks both the list and data.xml in the
 * personal folder's Storage directory. A relaunch with newDevice false reads back what was saved.
 * Add opens an EditItemPage from the Add toolbar item, Context fires one of a row's context
 * actions, and Titles reads the list's titles in order. Every test starts on a new device holding
 * six sample issues.
 */
using System.IO;
using System.Linq;
using HazMat.Forms.Views.Issue;
using OSHA.Model;
using Xamarin.Forms;
using Xunit;

public class IssuesTests
{
    static string DataFile => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Storage", "data.xml");

    static string[] Titles(App.Forms.App app) => app.Tab<ItemsPage>().Rows<Issue>().Select(x => x.Title).ToArray();

    static EditItemPage Add(App.Forms.App app)
    {
        app.Tab<ItemsPage>().Toolbar("Add");
        return Assert.IsType<EditItemPage>(app.Top());
    }

    /// <summary>
    /// Both row and action are zero-based, indexing the list's templated cells and then that cell's
    /// context actions.
    /// </summary>
    static void Context(ItemsPage page, int row, int action) =>
        ((IMenuItemController)page.List().TemplatedItems[row].ContextActions[action]).Activate();

    [Fact]
    public void An_added_issue_is_listed_and_kept_in_data_xml_across_launches()
    {
        var app = Phone.Launch();
        Assert.Equal(new[] { "First Issue(Sample)", "Second Issue(Sample)", "Third Issue(Sample)", "Fourth Issue(Sample)", "Fifth Issue(Sample)", "Sixth Issue(Sample)" }, Titles(app));

        var edit = Add(app);
        Assert.Equal("New", edit.Title);
        edit.Find<Entry>(x => x.Placeholder == "Title").Text = "Blocked exit";
        edit.FindByName<Picker>("priorityPicker").SelectedItem = "High";
        edit.Toolbar("Save");

        Assert.IsType<App.Forms.Views.TabsPage>(app.Top());
        Assert.Equal("Blocked exit", Titles(app).Last());
        var saved = Phone.Launch(newDevice: false).Tab<ItemsPage>().Rows<Issue>().Last();
        // No type was chosen in the form, and the saved issue's type is Other; the priority is the
        // High that was picked.
        Assert.Equal(("Blocked exit", "Other", "High"), (saved.Title, saved.IssueType, saved.Priority));
    }

    [Fact]
    public void An_issue_without_a_title_is_refused_and_nothing_is_saved()
    {
        var app = Phone.Launch();
        var edit = Add(app);

        edit.Toolbar("Save");

        Assert.Equal("Title is empty", Phone.LastDialog);
        Assert.Same(edit, app.Top());
        // A refused save writes no data file on this new device and leaves the six samples listed.
        Assert.False(File.Exists(DataFile));
        Assert.Equal(6, Titles(app).Length);
    }

    [Fact]
    public void Editing_deleting_and_changing_type_change_the_list_and_the_file()
    {
        var app = Phone.Launch();
        var items = app.Tab<ItemsPage>();
        items.List().SelectedItem = items.Rows<Issue>()[0];
        var edit = Assert.IsType<EditItemPage>(app.Top());
        Assert.Equal("Edit", edit.Title);
        edit.Find<Entry>(x => x.Placeholder == "Title").Text = "Loose railing";
        edit.Toolbar("Save");

        // Action 1 on row 1 removes that issue, as the count of five and the first two titles
        // show. Action 0 on row 0, labelled Violation, is then fired on the edited issue, whose
        // type reads Reported after the relaunch.
        Context(items, 1, 1);
        Assert.Equal("Violation", items.List().TemplatedItems[0].ContextActions[0].Text);
        Context(items, 0, 0);

        Assert.Equal(new[] { "Loose railing", "Third Issue(Sample)" }, Titles(app).Take(2));
        Assert.Equal(5, Titles(app).Length);
        var kept = Phone.Launch(newDevice: false).Tab<ItemsPage>().Rows<Issue>();
        Assert.Equal(("Loose railing", "Reported"), (kept[0].Title, kept[0].IssueType));
        Assert.Equal(5, kept.Count);
    }

    [Fact]
    public void Search_filters_the_list_by_title_and_a_pull_to_refresh_reloads_it()
    {
        var app = Phone.Launch();
        var search = app.Tab<ItemsPage>().FindByName<SearchBar>("searchBar");

        // Matching ignores case: "tHIRD" finds Third Issue(Sample).
        search.Text = "tHIRD";
        Assert.Equal(new[] { "Third Issue(Sample)" }, Titles(app));

        search.Text = "";
        Assert.Equal(6, Titles(app).Length);

        search.Text = "tHIRD";
        var list = app.Tab<ItemsPage>().List();
        ((IListViewController)list).SendRefreshing();
        Assert.Equal(6, Titles(app).Length);
        Assert.False(list.IsRefreshing);
    }

    [Fact]
    public void A_picture_slot_gets_an_attachment_which_opens_and_can_be_deleted()
    {
        var app = Phone.Launch();
        var edit = Add(app);
        var slots = edit.Find<StackLayout>(x => x.Orientation == StackOrientation.Horizontal).Children.Cast<Image>().ToList();
        string Picture(int slot) => ((FileImageSource)slots[slot].Source).File;
        void Tap(int slot) => ((TapGestureRecognizer)slots[slot].GestureRecognizers[0]).SendTapped(slots[slot]);

        // Tapping empty slot 0 fills it with construction_icon.png, while slots 1 and 2 keep
        // add_picture.
        Tap(0);
        Assert.Equal(new[] { "construction_icon.png", "add_picture", "add_picture" }, slots.Select((x, i) => Picture(i)));

        // A second tap on the filled slot opens its AttachmentPage. Delete there returns to the
        // same edit page with the slot empty again.
        Tap(0);
        var attachment = Assert.IsType<AttachmentPage>(app.Top());
        Assert.Equal("construction_icon.png", ((FileImageSource)attachment.Find<Image>().Source).File);
        attachment.Tap("Delete");

        Assert.Same(edit, app.Top());
        Assert.Equal("add_picture", Picture(0));
    }
}
