/*
 * Wraps Acr.UserDialogs prompts, alerts, toasts and a loading overlay in awaitable methods. The
 * callback variants of Confirm and NoConnectionAlert invoke their action only when the user picks
 * the affirmative button. The indicator methods keep the overlay up for as long as the given task
 * runs.
 */
using System;
using Acr.UserDialogs;
using System.Threading.Tasks;

namespace App.Services
{
	public class DialogService
	{
		#region Confirm

		public async Task<string> ActionSheet(string title, string[] buttons)
		{
			// Offers Cancel plus the given buttons, with no destructive option, and returns the
			// label the user picked.
			var result = await UserDialogs.Instance.ActionSheetAsync(title, "Cancel", null, buttons: buttons);
			return result;
		}

		public async Task Confirm(Action retry)
		{
			var result = await UserDialogs.Instance.ConfirmAsync("Are you sure?", "Alert", "Yes", "No");

			if (result)
			{
				retry?.Invoke();
			}
		}

		public async Task<bool> Confirm(string message = "Are you sure?")
		{
			var result = await UserDialogs.Instance.ConfirmAsync(message, "Alert", "Yes", "No");
			return result;
		}

		public async Task<bool> Confirm(string title, string message, string okText, string cancelText)
		{
			var result = await UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
			return result;
		}

		#endregion

		#region Alerts

		public async Task NoConnectionAlert(Action retry)
		{
			// The retry action runs only when the user taps Retry. Cancel just closes the dialog.
			var result = await UserDialogs.Instance.ConfirmAsync("No internet connection. Please retry.", "Alert", "Retry", "Cancel");
			
			if (result)
			{
				retry?.Invoke();
			}
		}

		public Task ShowAlertAsync(string title, string message, string buttonLabel)
		{
			return UserDialogs.Instance.AlertAsync(message, title, buttonLabel);
		}

		public void Toast(string text)
		{
			UserDialogs.Instance.Toast(text);
		}

		#endregion

		#region Indicator

		/// <summary>
		/// Runs the with indicator.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="action">Action.</param>
		public async Task<T> RunWithIndicator<T>(string text, Task<T> action)
		{
			var dialog = UserDialogs.Instance;

			// The task is already running when it is passed in, so its work can start before the
			// overlay appears. The finally block hides the overlay whether the task completes or
			// throws, and the exception still reaches the caller.
			dialog.ShowLoading(text);

			try
			{
				//wait for the action
				return await action;
			}
			finally
			{
				dialog.HideLoading();
			}
		}

		/// <summary>
		/// Runs the with indicator.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="action">Action.</param>
		public async Task<T> RunWithIndicator<T>(string text, Func<T> action)
		{
			// Runs the delegate on the thread pool so that synchronous work does not block the UI
			// thread while the overlay is shown.
			var result = await RunWithIndicator<T>(text, Task.Run(() => action()));
			return result;
		}

		/// <summary>
		/// Runs the with indicator.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="action">Action.</param>
		public async Task RunWithIndicator(string text, Task action)
		{
			var dialog = UserDialogs.Instance;

			dialog.ShowLoading(text);

			try
			{
				//wait for the action
				await action;
			}
			finally
			{
				dialog.HideLoading();
			}
		}

		#endregion

		public Task Info(string text)
		{
			return UserDialogs.Instance.AlertAsync(text);
		}
	}
}
