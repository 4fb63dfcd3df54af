/*
 * Reads a DeviceInfo from device.xml in the user's application data folder. When that read gives
 * null, it makes a new GUID id, writes it to the same file and sets FirstVisit. Later
 * constructions that read the file back then get the same id with FirstVisit false.
 */
using System;
using System.IO;
using App.Tools;

namespace App.Module.Base.Tools
{
    public class DeviceInfo
    {
        public string Id { get; set; }
    }

    /// <summary>
    /// Keeps this device's id in device.xml; the launch that makes it is the first visit.
    /// </summary>
    public class DeviceInfoStorage
    {
        public DeviceInfo DeviceInfo { get; }
        public bool FirstVisit { get; }

        public DeviceInfoStorage()
        {
            var localFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var file = Path.Combine(localFolder, "device.xml");

            var storage = new FileStorage();
            DeviceInfo = storage.DeSerializeObject<DeviceInfo>(file);
            if (DeviceInfo == null)
            {
                DeviceInfo = new DeviceInfo { Id = Guid.NewGuid().ToString() };
                storage.SerializeObject(DeviceInfo, file);
                FirstVisit = true;
            }
        }
    }
}
