using System;
using System.IO;
using System.Runtime.InteropServices;

// A drive folder in the form of /sys/block, made once and named by DISK_ROOT, managed and native, for all tests.
static class DriveTree
{
    public static readonly string Root = Directory.CreateTempSubdirectory().FullName;

    static DriveTree()
    {
        Write("sda/serial", " A1\n");
        Write("sda/device/model", "Disk A\n");
        Write("sda/removable", "0");
        Write("sda/sda1/dev", "8:1");
        Write("sda/sda2/dev", "8:2");
        Write("sdb/device/serial", "B2");
        Write("sdb/removable", "1\n");
        Directory.CreateDirectory(Path.Combine(Root, "sdc/device"));
        Write("loop0/serial", "L0");
        Environment.SetEnvironmentVariable("DISK_ROOT", Root);
        setenv("DISK_ROOT", Root, 1);
    }

    // The native stand-in reads libc's environment, which Environment.SetEnvironmentVariable leaves alone.
    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    static void Write(string path, string text)
    {
        path = Path.Combine(Root, path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }
}
