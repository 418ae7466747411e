// Test fixture: runs the built stand-ins (stubs/StandIns) with one version on its own ports
// (video P, licence P+1, NetBox P+2) and stops them on Dispose.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace BackEnd.Tests
{
    public sealed class StandInProcess : IDisposable
    {
        private readonly Process process;

        public StandInProcess(string version, int videoPort)
        {
            VideoPort = videoPort;
            // Takes the most recently written StandIns.dll from any net10.0 folder under bin, so
            // whichever build configuration ran last is used; First throws if none has been built.
            var dll = Directory.GetFiles(Path.Combine(ProjectDirectory, "bin"), "StandIns.dll", SearchOption.AllDirectories)
                .Where(x => Path.GetFileName(Path.GetDirectoryName(x)) == "net10.0").OrderByDescending(File.GetLastWriteTimeUtc).First();
            // The other ports follow videoPort: for 17400 the licence server gets 17401 and the
            // event service 17402, so a caller must leave the next two ports free.
            var start = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --version {1} --video-port {2} --license-port {3} --netbox-port {4}", dll, version, videoPort, videoPort + 1, videoPort + 2))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            process = Process.Start(start);
            // Both streams are redirected and read with empty handlers, so the child's output is
            // drained and a full pipe cannot block it.
            process.OutputDataReceived += (sender, e) => { };
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Polls every 200 ms until the video port accepts a TCP connection. It throws after
            // about 60 s, or as soon as the process has exited.
            for (var waited = 0; !Answers(); waited += 200)
            {
                if (waited > 60000 || process.HasExited)
                    throw new InvalidOperationException("The stand-in did not start: " + dll);
                Thread.Sleep(200);
            }
        }

        /// <summary>stubs/StandIns of the repository the tests run from (found by BackEnd.sln).</summary>
        public static string ProjectDirectory
        {
            get
            {
                // Walks up from the test binaries' folder, one parent at a time, until a folder
                // holds BackEnd.sln.
                var root = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "BackEnd.sln")))
                    root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
                return Path.Combine(root, "stubs", "StandIns");
            }
        }

        public int VideoPort { get; }

        /// <summary>"127.0.0.1:port" of the video server, as the clients take it.</summary>
        public string Host { get { return "127.0.0.1:" + VideoPort; } }

        /// <summary>Sends a request to the video port (no auth) and returns the reply's text.</summary>
        public string Send(HttpMethod method, string path)
        {
            var handler = new HttpClientHandler { ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true };
            using (var client = new HttpClient(handler))
            {
                // Blocks on the async calls; EnsureSuccessStatusCode throws on a non-success
                // status, so the caller only ever gets a successful reply's body.
                return client.SendAsync(new HttpRequestMessage(method, "https://" + Host + path)).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            }
        }

        private bool Answers()
        {
            try
            {
                // Only opens and closes a connection: a refused connection means nothing listens
                // on the port yet.
                using (var tcp = new TcpClient("127.0.0.1", VideoPort))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            // The exit wait is capped at 10 s before the handle is released.
            process.WaitForExit(10000);
            process.Dispose();
        }
    }
}
