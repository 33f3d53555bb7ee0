/*
 * Checks DiskInfo against the drive folder that DriveTree builds and names through DISK_ROOT, and
 * checks its machine-wide calls. Reading DriveTree.Root runs its static constructor, so the folder
 * exists before DiskInfo is called.
 */
using System.Diagnostics;
using System.Text;
using SerialExpert;
using Xunit;

public class DiskInfoTests
{
    [Fact]
    public void DrivesAreReadFromTheDriveFolder()
    {
        _ = DriveTree.Root;
        StringBuilder serial = new(256), type = new(256), model = new(256), letters = new(256);
        // sda, sdb and sdc have a device entry and loop0 has none, so three drives are expected.
        Assert.Equal(3u, DiskInfo.GetDriveCount());
        Assert.Equal(1, DiskInfo.GetDriveInfoW(0, serial, type, model));
        Assert.Equal("A1 Fixed Disk A", $"{serial} {type} {model}");
        Assert.True(DiskInfo.GetDriveLettersW(0, letters));
        Assert.Equal("sda1,sda2", letters.ToString());
        Assert.Equal(1, DiskInfo.GetDriveInfoW(1, serial.Clear(), type.Clear(), model.Clear()));
        // sdb has no model file, so the model is empty.
        Assert.Equal("B2 Removable ", $"{serial} {type} {model}");
        // Index 3 is past the last drive.
        Assert.Equal(0, DiskInfo.GetDriveInfoW(3, serial, type, model));
        Assert.False(DiskInfo.GetDriveLettersW(3, letters));
    }

    [Fact]
    public void MachineWideCalls()
    {
        DiskInfo.SetLicense("any-key");
        Assert.Equal(0u, DiskInfo.GetSecret());
        var detect = Process.Start("systemd-detect-virt", "--vm --quiet");
        detect.WaitForExit();
        // systemd-detect-virt exits with 0 when it finds a virtual machine.
        Assert.Equal(detect.ExitCode == 0, DiskInfo.IsVM());
    }
}
