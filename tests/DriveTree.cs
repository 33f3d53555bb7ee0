using System;
using System.IO;

// A drive folder in the form of /sys/block, made once and named by DISK_ROOT for all tests.
static class DriveTree
{
    public static readonly string Root = Directory.CreateTempSubdirectory().FullName;

    static DriveTree()
    {
        Write("sda/serial", " A1\n");
        Write("sda/device/model", "Disk A\n");
        Directory.CreateDirectory(Path.Combine(Root, "sdb/device"));
        Write("sdb/device/serial", "B2");
        Directory.CreateDirectory(Path.Combine(Root, "sdc/device"));
        Write("loop0/serial", "L0");
        Environment.SetEnvironmentVariable("DISK_ROOT", Root);
    }

    static void Write(string path, string text)
    {
        path = Path.Combine(Root, path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }
}
