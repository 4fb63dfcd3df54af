/*
 * Holds one category for a content page and exposes a command that opens its Url in the device
 * browser. The Url must be an absolute URI, or the Uri constructor throws.
 */
using System;
using App.Forms;
using OSHASafety;
using Xamarin.Forms;

namespace HazMat.Forms.ViewModels.Guide
{
	/// <summary>
	/// Web content view model.
	/// </summary>
	public class WebContentVM : BaseViewModel
	{
		#region Web

		public Command WebCommand { get; set; }

		#endregion

        public RegulationCategory Model { get; private set; }

		public WebContentVM(RegulationCategory model)
		{
			WebCommand = new Command(() => ExecuteWebCommand());
            Model = model;
		}

        void ExecuteWebCommand()
        {
            Device.OpenUri(new Uri(Model.Url));
        }
	}
}
