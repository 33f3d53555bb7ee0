using System;
using System.Text;
using DiskSerial;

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
