using System;
using System.IO;

namespace SolvaTix
{
    /// <summary>
    /// An id made once per installation and kept in the data folder.
    /// </summary>
    public class DeviceId
    {
        public const string DEVICE_ID_FILE = "DeviceId.txt";

        public static DeviceId Instance { get; } = new DeviceId();

        public string GetDeviceId()
        {
            lock (this)
            {
                string file = Path.Combine(AppData.DataFolder, DEVICE_ID_FILE);
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(AppData.DataFolder);
                    File.WriteAllText(file, Guid.NewGuid().ToString());
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
