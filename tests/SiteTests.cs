/*
 * Starts the site's serve script on a free loopback port and waits until it answers. It checks
 * that each of three pages starts with the request's encoded address, path, host and application
 * path before the page markup. It then kills the script and checks that nothing is left running or
 * listening.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class SiteTests
{
    [Fact]
    public void EachPageWritesEncodedAddressPathHostAndApplicationPathAheadOfTheForm()
    {
        // Binding to port 0 lets the system choose a free port; the listener is stopped so the
        // server can take that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        var serve = Process.Start(new ProcessStartInfo("bash", $"\"{root}/002_WebUI/serve.sh\" {port}") { UseShellExecute = false });
        try
        {
            string site = $"http://127.0.0.1:{port}";
            var client = new WebClient();
            // Tries again every half second. Once 240 tries are used, or the script has exited,
            // the exception escapes and the test fails.
            for (int tries = 0; ; tries++)
            {
                try { client.DownloadString(site + "/_Default.aspx"); break; }
                catch (WebException) when (tries < 240 && !serve.HasExited) { Thread.Sleep(500); }
            }
            foreach (var page in new[] { "/_Default.aspx", "/test/WebForm1.aspx", "/test1/WebForm1.aspx" })
            {
                string body = client.DownloadString(site + page + "?a=1&b=2");
                // The & in the query comes back as &amp;, so each page must write the address
                // encoded.
                Assert.StartsWith($"{site}{page}?a=1&amp;b=2<br />{page}<br/>127.0.0.1<br/>/<!DOCTYPE html>", body);
                Assert.Contains("<form method=\"post\"", body);
            }
        }
        finally
        {
            Process.Start("kill", serve.Id.ToString()).WaitForExit();
            Assert.True(serve.WaitForExit(30000));
        }
        // No process whose command line contains the next port number may outlive the kill.
        var left = Process.Start(new ProcessStartInfo("pgrep", $"-f 127.0.0.1:{port + 1}") { UseShellExecute = false, RedirectStandardOutput = true });
        Assert.Equal("", left.StandardOutput.ReadToEnd());
        Assert.Throws<WebException>(() => new WebClient().DownloadString($"http://127.0.0.1:{port}/_Default.aspx"));
    }
}
