// Stand-in for WMI's System.Management on Linux. It answers Win32_PhysicalMedia from the drive
// folder that DISK_ROOT names, else /sys/block: each entry with a "device" entry, in name order.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementException(string message) : Exception(message);

    public class ManagementObject(Dictionary<string, object> properties)
    {
        public object this[string name] => properties[name];
    }

    public class ManagementObjectSearcher
    {
        public ManagementObjectSearcher(string query)
        {
        }

        public IEnumerable<ManagementObject> Get()
        {
            string root = Environment.GetEnvironmentVariable("DISK_ROOT") ?? "/sys/block";
            if (!Directory.Exists(root))
                throw new ManagementException($"{root}: not found");
            return Directory.GetFileSystemEntries(root)
                .Where(drive => Path.Exists(Path.Combine(drive, "device")))
                .Order(StringComparer.Ordinal)
                .Select(drive => new ManagementObject(new() { ["SerialNumber"] = Read(drive, "serial") ?? Read(drive, "device/serial") }));
        }

        static string Read(string drive, string name)
        {
            string path = Path.Combine(drive, name);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }
    }
}
