/*
 * Page for one guide level, used recursively: selecting an entry pushes another GuidePage, or a
 * WebContentPage for a leaf entry. Init builds the GuideVM and adds an unlock toolbar item while
 * the app is not activated. It also runs the rating check each time a page is created. Typing in
 * the search box re-runs the view model's filter.
 */
using System;

using Xamarin.Forms;
using HazMat.Forms.ViewModels.Guide;
using HazMat.Forms.Tools;
using OSHASafety;
using App.Services;
using App.Forms.Services;
using App.Forms;

namespace HazMat.Forms.Views.Guide
{
	public partial class GuidePage : ContentPage
	{
		GuideVM _vm;

		#region Init

		public GuidePage(RegulationCategory category)
		{
			Init(category);
		}

		public GuidePage()
		{
            Init();
		}

        void Init(RegulationCategory category = null)
        {
            InitializeComponent();

			//app analytics
			AppAnalytics.SelectView(this);

			//create view model
			_vm = new ViewModels.Guide.GuideVM(category);

			BindingContext = _vm;

            // Root pages have no category, so they keep their existing title.
            if (category != null)
            {
				Title = category.Title;
            }

			//activation state => show unlock button
			if (!AppActivator.IsActivated())
			{
				var toolbarItem = new ToolbarItem
				{
					Name = "Unlock All",
				};

				toolbarItem.Clicked += OnUpgradeClicked;

				ToolbarItems.Add(toolbarItem);
			}

			//do invalidate
			var appRateService = DependencyService.Get<AppRateService>();
			// Invalidate is async void and is not awaited, so the rating prompt can appear after
			// the page is already showing.
			appRateService.Invalidate();
        }

		#endregion

		#region Actions

		async void OnUpgradeClicked(object sender, EventArgs args)
		{
			AppActivator.UpgradeClick();
		}

		async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var category = args.SelectedItem as RegulationCategory;
            if (category == null)
            {
                return;
            }

			//locked => activate
			if (category.Locked && !AppActivator.IsActivated())
			{
				// A locked entry requires activation. If activation fails, the selection is
				// cleared and the user stays on this page.
				var isActivated = await AppActivator.Activate();

				//account wasn't activated
				if (!isActivated)
				{
					ItemsListView.SelectedItem = null;
					return;
				}

				//dialog service
				var dialogService = DependencyService.Get<DialogService>();
				await dialogService.Info("Your account has been activated.");
			}

			// category has children
			if (category.HasChildren || category.Description != "")
			{
				// An entry with children or a non-empty Description opens as another list level,
				// and any other entry opens its web content.
				await Navigation.PushAsync(new GuidePage(category));
			}
			// category doesn't have children => show web view
			else
			{
				await Navigation.PushAsync(new WebContentPage(category));
			}

			// Clearing the selection lets the user tap the same entry again.
			ItemsListView.SelectedItem = null;
		}

		#endregion

		#region Search

		void SearchTextChanged(object sender, TextChangedEventArgs e)
		{
			_vm.SearchCommand?.Execute(null);
		}

		#endregion
	}
}
