/*
 * Tests the hddserial calls: GetResponse against a one-shot local HTTP server, GetHDDSerial
 * against DriveTree's folder, and CalculateMD5Hash against a fixed input. The reply callback that
 * Serve takes gets the request's content type and body joined by ": ", so tests can see what
 * GetResponse posted.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DiskSerial;
using Xunit;

public class HddSerialTests
{
    // Serves one request on 127.0.0.1 and answers with reply("content type: posted body").
    static string Serve(Func<string, string> reply)
    {
        // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string uri = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(uri);
        listener.Start();
        // Runs in the background so Serve can return the URI at once; it answers one request, then
        // stops the listener.
        Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            byte[] answer = Encoding.UTF8.GetBytes(reply($"{context.Request.ContentType}: {body}"));
            context.Response.OutputStream.Write(answer);
            context.Response.Close();
            listener.Stop();
        });
        return uri;
    }

    [Fact]
    public void GetResponseAppendsTheTextInsideTheStringElement()
    {
        var response = new StringBuilder("before:");
        // GetResponse appends only the text inside the string element to what the builder already
        // holds.
        Assert.Equal(1, hddserial.GetResponse(Serve(body => $"<x><string>{body}</string></x>"), "serial=A1&hash=5", response));
        Assert.Equal("before:application/x-www-form-urlencoded: serial=A1&hash=5", response.ToString());
    }

    [Fact]
    public void GetResponseErrorPaths()
    {
        var response = new StringBuilder();
        // A reply without a string element still returns 1 but writes NOT Found.
        Assert.Equal(1, hddserial.GetResponse(Serve(body => body), "a=1", response));
        Assert.Equal("NOT Found", response.ToString());
        Assert.Equal(0, hddserial.GetResponse("file:///tmp/x", "a=1", response));
        // Nothing is expected to listen on port 1, so the connection fails.
        Assert.Equal(0, hddserial.GetResponse("http://127.0.0.1:1/", "a=1", response));
    }

    [Fact]
    public void GetHDDSerialJoinsTheDriveSerialsInNameOrder()
    {
        _ = DriveTree.Root;
        var serials = new StringBuilder();
        // loop0 has no device entry and sdc has no serial, so only sda's and sdb's serials are
        // joined.
        Assert.Equal(1, hddserial.GetHDDSerial(serials));
        Assert.Equal("A1,B2", serials.ToString());
        Environment.SetEnvironmentVariable("DISK_ROOT", "/none");
        Assert.Equal(0, hddserial.GetHDDSerial(serials.Clear()));
        Assert.Equal("/none: not found", serials.ToString());
        // Restored so later tests in the same process still find the drive folder.
        Environment.SetEnvironmentVariable("DISK_ROOT", DriveTree.Root);
    }

    [Fact]
    public void CalculateMD5HashWritesUnpaddedDecimalBytes()
    {
        var hash = new StringBuilder();
        Assert.Equal(1, hddserial.CalculateMD5Hash("abc", hash));
        Assert.Equal("14418015260210791762141506312540225127114", hash.ToString());
    }
}
