/*
 * Starts the conversion server and the SQL Server test server on free loopback ports, creates
 * temporary config folders, finds controls and pumps window messages for the tests. Each server
 * runs on a background thread. The StubUrl and SampleSqlServerPort properties start their server
 * once and cache its URL or port in a static field. Every start waits through PumpUntil until the
 * port accepts a TCP connection.
 */
extern alias stub;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TSQL2PLSQL.Tests
{
    /// <summary>
    /// Shared test plumbing: the conversion server and SQL Server stand-ins on free loopback ports, temporary
    /// folders, control look-up and a message pump.
    /// </summary>
    static class TestHost
    {
        private static string m_StubUrl;
        private static int m_SamplePort;

        public static string StubUrl
        {
            get
            {
                // The server starts on the first read; later reads reuse it.
                if (m_StubUrl == null)
                {
                    string url = "http://127.0.0.1:" + FreePort() + "/";
                    // A background thread does not keep the test process alive.
                    new Thread(() => stub::ConvertServer.Program.Main(new[] { url })) { IsBackground = true }.Start();
                    // Waits until the port accepts connections before handing out the URL.
                    PumpUntil(() => Listening(url));
                    m_StubUrl = url;
                }
                return m_StubUrl;
            }
        }

        /// <summary>The SQL Server stand-in, started on a free loopback port with a catalogue file.</summary>
        public static int StartSqlServer(string catalogue)
        {
            int port = FreePort();
            new Thread(() => SqlServer.Program.Main(new[] { catalogue, port.ToString() })) { IsBackground = true }.Start();
            PumpUntil(() => Listening("http://127.0.0.1:" + port + "/"));
            return port;
        }

        /// <summary>The stand-in serving the sample catalogue that ships with it.</summary>
        public static int SampleSqlServerPort
        {
            get
            {
                // 0 means not started yet, since a bound port is never 0.
                if (m_SamplePort == 0)
                    m_SamplePort = StartSqlServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.json"));
                return m_SamplePort;
            }
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read back and then released.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool Listening(string url)
        {
            try
            {
                // Only the port is taken from the url; any SocketException from the connect counts
                // as not listening yet.
                using (new TcpClient("127.0.0.1", new Uri(url).Port)) return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>A fresh folder, and ConfigHelper.Config loaded anew from a file in it.</summary>
        public static string NewConfig()
        {
            // The N format gives 32 hex digits with no dashes, so each call gets a new folder.
            string dir = Path.Combine(Path.GetTempPath(), "tsql2plsql-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Points the shared config at a settings file inside the new folder.
            ConfigHelper.LoadFromFile(Path.Combine(dir, "TSQL2PLSQL.json"), true);
            return dir;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls and takes the first match; a missing name throws on the
            // index, and a wrong type throws on the cast.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void PumpUntil(Func<bool> done)
        {
            // Waits 60 seconds at most.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                // Handles pending window messages, such as log updates, while waiting.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Fails the test if the condition is still false at the deadline.
            Assert.True(done());
        }
    }
}
