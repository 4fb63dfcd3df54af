// Stand-in for Acr.UserDialogs, which is not served: alerts, toasts and loading text are written
// to standard output and the last one kept; Confirm and ActionSheet return the answer that the host
// or a test set before, else the cancel choice.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>The last text shown.</summary>
        public string Last { get; private set; }
        /// <summary>The answer to the next confirmation; it is used once.</summary>
        public bool? NextConfirm { get; set; }
        /// <summary>The button chosen in the next action sheet; it is used once.</summary>
        public string NextAction { get; set; }

        void Show(string kind, string text)
        {
            Last = text;
            Console.WriteLine(kind + ": " + text);
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Show("alert", message);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            Show("confirm", message);
            var answer = NextConfirm ?? false;
            NextConfirm = null;
            return Task.FromResult(answer);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            Show("action sheet", title);
            var answer = Array.IndexOf(buttons, NextAction) >= 0 ? NextAction : cancel;
            NextAction = null;
            return Task.FromResult(answer);
        }

        public void Toast(string message) => Show("toast", message);

        public void ShowLoading(string title = null) => Show("loading", title);

        public void HideLoading() => Console.WriteLine("loading done");
    }
}
