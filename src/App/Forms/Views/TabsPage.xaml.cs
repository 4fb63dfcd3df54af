/*
 * Builds the main tabbed screen, keeps its title matched to the selected tab, starts app state and
 * analytics from the stored device id, and shows a disclaimer modally on first visit.
 */
using App.Module.Base.Tools;
using HazMat.Forms.Tools;
using HazMat.Forms.Views.Guide;
using Xamarin.Forms;

namespace App.Forms.Views
{
    public partial class TabsPage : TabbedPage
    {
        public TabsPage()
        {
            InitializeComponent();

            Children.Add(new GuidePage());
            Children.Add(new HazMat.Forms.SettingsPage());
            Children.Add(new HazMat.Forms.Views.Issue.ItemsPage());

            // The handler covers later tab switches; the assignment below sets the title for the
            // tab selected at construction.
            CurrentPageChanged += (sender, e) => { Title = CurrentPage.Title; };

            Title = CurrentPage.Title;

            var storage= new DeviceInfoStorage();
            var id = storage.DeviceInfo.Id;

            var userModel = new UserModel
            {
                Email = id
            };
           
            AppState.Instance.Initialize(userModel);
            if (storage.FirstVisit)
            {
                AppAnalytics.Register(id);
                var disclaimer = new HazMat.Forms.Disclaimer.DisclaimerPage("Disclaimer");
                disclaimer.LoadFromEmbedded("disclaimer.html");
                // The push is not awaited, so the constructor goes on and Login runs without
                // waiting for the modal page.
                Navigation.PushModalAsync(disclaimer);
            }

            AppAnalytics.Login(id);

        }
    }
}
