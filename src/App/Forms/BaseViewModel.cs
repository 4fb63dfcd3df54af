/*
 * Base view model that raises PropertyChanged for bound properties and resolves the dialog and
 * credentials services on construction; setters that go through SetProperty raise nothing when the
 * value is unchanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using App.Services;
using App.Module.Base.UI.Services;

namespace App.Forms
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		#region Properties

		protected readonly DialogService DialogService;
		protected readonly CredentialsService Credentials;
        public INavigation Navigation { get; set; }

        bool _isRefreshing;
		public bool IsRefreshing
		{
			get { return _isRefreshing; }
			set
			{
				// Raises PropertyChanged on every set, even when the value is the same.
				_isRefreshing = value;
				OnPropertyChanged(nameof(IsRefreshing));
			}
		}

		string title = string.Empty;
		public string Title
		{
			get
			{
				return title;
			}

			set
			{
				SetProperty(ref title, value);
			}
		}

		#endregion

		#region Constructor

		public BaseViewModel()
		{
			Credentials = DependencyService.Get<CredentialsService>();
			DialogService = DependencyService.Get<DialogService>();
		}

		#endregion

		#region Methots

		/// <summary>
		/// Returns false and raises nothing when the new value equals the stored one under the
		/// default comparer; otherwise it stores the value, runs onChanged before notifying, and
		/// returns true.
		/// </summary>
		protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", System.Action onChanged = null)
		{
			if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
			{
				return false;
			}

			backingStore = value;

			onChanged?.Invoke();
			OnPropertyChanged(propertyName);

			return true;
		}

		#endregion
		
		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged ([CallerMemberName] string propertyName = "")
		{
			// Copying the event to a local first means a handler removed on another thread after
			// the null check cannot leave a null delegate to invoke.
			var handler = PropertyChanged;
			handler?.Invoke(this, new PropertyChangedEventArgs (propertyName));
		}

		#endregion
	}
}
