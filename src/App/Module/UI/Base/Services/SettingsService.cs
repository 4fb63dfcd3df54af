/*
 * Synchronous wrapper over Xamarin.Essentials SecureStorage that blocks on its async calls.
 */
using Xamarin.Essentials;

namespace App.Module.UI.Base.Services
{
	public class SettingsService
	{
		public void Save(string keyName, string keyValue)
		{
			if (string.IsNullOrWhiteSpace(keyName))
			{
				return;
			}

			// Save clears the key before writing it, and it ignores blank keys.
			Delete(keyName);

			SecureStorage.SetAsync(keyName, keyValue).Wait();
		}

		public string Get(string keyName)
		{
			return SecureStorage.GetAsync(keyName).Result;
		}

		public void Delete(string keyName)
		{
			SecureStorage.Remove(keyName);
		}
	}
}
