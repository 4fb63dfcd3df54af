// Stand-in for the device APIs of Xamarin.Essentials, whose netstandard build throws for them.
// SecureStorage keeps each value in a file under the user's application data folder; the network
// counts as up when the machine has an up, non-loopback interface; the version is the entry
// assembly's.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static string PathOf(string key)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SecureStorage");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Uri.EscapeDataString(key));
        }

        public static Task SetAsync(string key, string value)
        {
            File.WriteAllText(PathOf(key), value);
            return Task.CompletedTask;
        }

        public static Task<string> GetAsync(string key)
        {
            var file = PathOf(key);
            return Task.FromResult(File.Exists(file) ? File.ReadAllText(file) : null);
        }

        public static bool Remove(string key)
        {
            var file = PathOf(key);
            var found = File.Exists(file);
            File.Delete(file);
            return found;
        }
    }

    public enum NetworkAccess { None, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess =>
            NetworkInterface.GetAllNetworkInterfaces().Any(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? NetworkAccess.Internet
                : NetworkAccess.None;
    }

    public static class AppInfo
    {
        public static string VersionString => Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
    }
}
