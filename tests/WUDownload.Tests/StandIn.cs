using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace WUDownload.Tests
{
    /// <summary>
    /// Runs the web stand-in of stubs/ on a free port, as the README's start does, and keeps the
    /// requests it logs.
    /// </summary>
    class StandIn : IDisposable
    {
        private readonly Process process;
        public readonly List<string> Requests = new List<string>();
        public readonly int Port;
        public readonly string CA;

        public StandIn()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string exe = Path.Combine(App.StubData, "..", "WebStandIn", "bin", "Debug", "net48", "WebStandIn.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " \"" + App.StubData + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // The first line comes once the CA exists and the port listens.
            string first = process.StandardOutput.ReadLine();
            if (first == null || !first.StartsWith("listening"))
                throw new InvalidOperationException("the stand-in did not start: " + first);
            // CA is the rest of the line after "CA ".
            CA = first.Substring(first.IndexOf("CA ") + 3);
            new System.Threading.Thread(() =>
            {
                // Locking matters because Served reads the list from the test thread while this
                // thread appends.
                for (string line; (line = process.StandardOutput.ReadLine()) != null; )
                    lock (Requests)
                        Requests.Add(line);
            }) { IsBackground = true }.Start();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Dispose();
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Dispose();
        }

        public string Address { get { return "http://127.0.0.1:" + Port; } }

        public bool Served(string url)
        {
            // Only a whole logged line equal to "GET " plus url counts.
            lock (Requests)
                return Requests.Contains("GET " + url);
        }

        public void Dispose()
        {
            // Dispose can run more than once through the exit hooks, so this skips a process that
            // has already ended.
            if (!process.HasExited)
                process.Kill();
        }
    }
}
