/*
 * Prints the drive serials and their MD5 hash and, given a URL as first argument, posts both there
 * as a form and prints the reply. It then sets a license from the second argument or an empty
 * string, lists each drive, and reports the VM and secret checks.
 */
using System;
using System.Text;
using DiskSerial;
using SerialExpert;

var serial = new StringBuilder();
hddserial.GetHDDSerial(serial);
var hash = new StringBuilder();
hddserial.CalculateMD5Hash(serial.ToString(), hash);
Console.WriteLine($"serials: {serial}");
Console.WriteLine($"MD5: {hash}");
if (args.Length > 0)
{
    var response = new StringBuilder();
    hddserial.GetResponse(args[0], $"serial={Uri.EscapeDataString(serial.ToString())}&hash={hash}", response);
    Console.WriteLine($"response: {response}");
}

DiskInfo.SetLicense(args.Length > 1 ? args[1] : "");
for (uint i = 0; i < DiskInfo.GetDriveCount(); i++)
{
    StringBuilder letters = new(256), driveSerial = new(256), type = new(256), model = new(256);
    DiskInfo.GetDriveLettersW(i, letters);
    DiskInfo.GetDriveInfoW(i, driveSerial, type, model);
    Console.WriteLine($"drive {i}: letters {letters}, serial {driveSerial}, type {type}, model {model}");
}
Console.WriteLine($"virtual machine: {DiskInfo.IsVM()}");
Console.WriteLine($"secret: {DiskInfo.GetSecret()}");
