/*
 * View model for a support form. The constructor fills in the name and email and wires
 * SendCommand. Sending checks the email with GeneralHelpers.IsValidEmail and the message for blank
 * text; on the first failure it shows a DialogService notice and stops. Otherwise it tracks one
 * event with the form's four fields and pops the topmost popup through Navigation, which
 * SupportPopupPage sets to its own navigation before binding.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using App.Forms;
using App.Tools;
using HazMat.Forms.Tools;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace App.Module.Support.ViewModels
{
    /// <summary>
    /// The support form: the request is sent as a "support" analytics event.
    /// </summary>
    public class SupportVM : BaseViewModel
    {
        readonly string _appKey;

        public string WindowTitle { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Message { get; set; }

        public Command SendCommand { get; }

        public SupportVM(string appKey, string name, string email)
        {
            _appKey = appKey;
            Name = name;
            Email = email;
            SendCommand = new Command(async () => await ExecuteSendCommand());
        }

        private async Task ExecuteSendCommand()
        {
            if (!GeneralHelpers.IsValidEmail(Email))
            {
                await DialogService.Info("Please enter a valid email.");
                return;
            }

            // Whitespace-only text counts as empty, so a message made of spaces is refused the
            // same as a null one.
            if (string.IsNullOrWhiteSpace(Message))
            {
                await DialogService.Info("Please enter a message.");
                return;
            }

            // "appkey" is already among the common event properties, so the form's key goes as "app".
            AppAnalytics.TrackEvent("support", new Dictionary<string, string>
            {
                { "app", _appKey },
                { "name", Name },
                { "email", Email },
                { "message", Message },
            });
            await Navigation.PopPopupAsync();
        }
    }
}
