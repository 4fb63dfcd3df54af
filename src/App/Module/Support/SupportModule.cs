/*
 * Opens the support form as a popup on the given navigation. It does nothing when there is no
 * network access, and it pushes the popup without awaiting it.
 */
using App.Module.Support.ViewModels;
using App.Module.Support.Views;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;

namespace App.Module.Support
{
	public class SupportModule
	{
		public static void Support(Xamarin.Forms.INavigation navigation, string appKey, string name, string email, string title = "Support Form")
		{
			if (Connectivity.NetworkAccess == NetworkAccess.None)
			{
				return;
			}

			//create view model
			var supportVM = new SupportVM(appKey, name, email);
			supportVM.WindowTitle = title;

			//create popup
			var supportPopup = new SupportPopupPage(supportVM);
			navigation.PushPopupAsync(supportPopup);
		}
	}
}
