using App.Module.UI.Base.Services;

namespace App.Module.Base.UI.Services
{
    /// <summary>
    /// Keeps credentials in the same secure key store as the settings.
    /// </summary>
    public class CredentialsService : SettingsService
    {
    }
}
