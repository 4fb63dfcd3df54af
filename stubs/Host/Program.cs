// The host program: the example that does the phone platform's part. It sets up the platform
// stand-in, creates the app, starts it and prints what the screen holds.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Stubs;
using Xamarin.Forms;

PhonePlatform.Init();
var app = new App.Forms.App();
app.SendStart();
app.MainPage.SendAppearing();

var navigation = (NavigationPage)app.MainPage;
var tabs = (TabbedPage)navigation.CurrentPage;
Console.WriteLine("== " + tabs.Title);
Console.WriteLine("tabs: " + string.Join(" | ", tabs.Children.Select(x => x == tabs.CurrentPage ? "[" + x.Title + "]" : x.Title)));
var list = tabs.CurrentPage.FindByName<ListView>("ItemsListView");
foreach (var cell in list?.TemplatedItems ?? Enumerable.Empty<Cell>())
    Console.WriteLine("  " + Describe(cell is ViewCell viewCell ? viewCell.View : (object)cell));
foreach (var page in navigation.Navigation.ModalStack.Concat<Page>(PopupNavigation.Instance.PopupStack))
    Console.WriteLine("on top: " + page.GetType().Name + " " + page.Title);

// A row's texts and images, as they are drawn.
static string Describe(object element)
{
    switch (element)
    {
        case Layout<View> layout: return string.Join(" ", layout.Children.Select(Describe).Where(x => x != ""));
        case Label label: return label.Text ?? "";
        case Image image: return "[" + ((image.Source as FileImageSource)?.File ?? "") + (image.Opacity < 1 ? ", dimmed]" : "]");
        case TextCell cell: return cell.Text + " " + cell.Detail;
        default: return "";
    }
}
