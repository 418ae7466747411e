using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using BackEnd.Tests;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WaveTorberiaService.Tests
{
    /// <summary>
    /// The service as NetBox meets it: a video server stand-in (5.1) on its own ports, the settings
    /// pointing at it, and TorberiaService.ServiceStartUp's listener on ServicePort; Dispose runs
    /// ServiceStop. Holds the shared settings file, licence store and licence server list meanwhile.
    /// </summary>
    public sealed class RunningService : IDisposable
    {
        /// <summary>
        /// Two key pairs: the config user is for /Config/ and the action user for /Trigger/; tests
        /// swap them to provoke 401.
        /// </summary>
        public const string ConfigUser = "s2v1adm", ConfigPassword = "config-test", ActionUser = "s2v1user", ActionPassword = "action-test";
        public static readonly XNamespace Soap = "http://www.w3.org/2003/05/soap-envelope";
        public static readonly XNamespace Torberia = "http://schema.selbevia.com/2008/TORBERIASchema";
        static readonly string Stubs = Path.GetDirectoryName(StandInProcess.ProjectDirectory);

        readonly SharedFiles sharedFiles = new SharedFiles(SharedFiles.Settings, SharedFiles.LicenceStore, SharedFiles.LicenceServers);

        static RunningService()
        {
            // The netsh stand-in for the firewall calls.
            Environment.SetEnvironmentVariable("PATH", Stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public RunningService() : this(17300, 17310)
        {
        }

        internal RunningService(int videoPort, int servicePort)
        {
            StandIn = new StandInProcess("5.1.0.1", videoPort);
            ServicePort = servicePort;
            Configure();
            TorberiaService.ServiceStartUp();
            for (int waited = 0; !Listens(); waited += 100)
            {
                if (waited > 10000)
                    throw new InvalidOperationException("The service does not listen on " + servicePort);
                Thread.Sleep(100);
            }
        }

        public StandInProcess StandIn { get; }
        public int ServicePort { get; }

        /// <summary>
        /// The settings a settings file would give: the stand-in's video server and NetBox, the
        /// test keys, every RecordingOption switch on.
        /// </summary>
        void Configure()
        {
            var config = TORBERIAServiceConfigFile.Instance();
            // The port the service's listener binds, which Listens and Send use.
            config.ServicePort = ServicePort;
            config.ConfigKey = new UserAccount() { Username = ConfigUser, Password = ConfigPassword };
            config.ActionKey = new UserAccount() { Username = ActionUser, Password = ActionPassword };
            // A new RecordingOption each time, so a switch a test turned off is back to this state
            // after Reset.
            config.Recording = new RecordingOption() { Bookmark = true, NamePrefix = "NB-", NameSuffix = "-rec" };
            config.NetBoxs.Clear();
            config.NetBoxs.Add(new NetboxServer() { EventServiceAddress = "127.0.0.1:" + (StandIn.VideoPort + 2), VideoAccessAddress = "127.0.0.1", RemoteAddress = "127.0.0.1" });
            config.VideoAccessTokens.Clear();
            config.VideoAccessTokens.Add(new VideoServerAccess() { hostname = "127.0.0.1", port = StandIn.VideoPort, username = "admin", password = "standin-secret" });
        }

        /// <summary>Back to the settings of the start, the video server's controller restarted.</summary>
        public void Reset()
        {
            // The controller is stopped before Configure replaces the list entry, and
            // VideoServerStart then runs for the new entry.
            TorberiaService.VideoServerStop();
            Configure();
            TorberiaService.VideoServerStart();
        }

        public HttpResponseMessage Config(string sample, Func<string, string> edit = null)
        {
            return Send("/Config/", ConfigUser, ConfigPassword, sample, edit);
        }

        public HttpResponseMessage Trigger(string sample, Func<string, string> edit = null)
        {
            return Send("/Trigger/", ActionUser, ActionPassword, sample, edit);
        }

        /// <summary>
        /// Posts the sample stubs/netbox/{sample}.xml, pointed at this stand-in, as NetBox does.
        /// </summary>
        public HttpResponseMessage Send(string path, string user, string password, string sample, Func<string, string> edit = null)
        {
            string text = File.ReadAllText(Path.Combine(Stubs, "netbox", sample + ".xml"))
                .Replace(">7001<", ">" + StandIn.VideoPort + "<").Replace("127.0.0.1:8088", "127.0.0.1:" + (StandIn.VideoPort + 2));
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:" + ServicePort + path);
                request.Content = new StringContent(edit == null ? text : edit(text), Encoding.UTF8, "application/soap+xml");
                // Base64 of UTF-8 "user:password", the same form the service stores credentials
                // in.
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
                // Blocks on the send and returns the response whatever its status, so callers
                // check the status themselves.
                return client.SendAsync(request).Result;
            }
        }

        /// <summary>The reply's SOAP Body, once its status and content type are checked.</summary>
        public static XElement Body(HttpResponseMessage response, HttpStatusCode status)
        {
            // Status and media type are asserted before parsing, so a wrong reply fails here with
            // a clear message.
            Assert.Equal(status, response.StatusCode);
            Assert.Equal("application/soap+xml", response.Content.Headers.ContentType.MediaType);
            return XDocument.Parse(response.Content.ReadAsStringAsync().Result).Root.Element(Soap + "Body");
        }

        public JObject State()
        {
            // Fetched over HTTPS on the video port through StandInProcess.Send, which throws on a
            // non-success status.
            return JObject.Parse(StandIn.Send(HttpMethod.Get, "/standin/state"));
        }

        public JToken Camera(string name)
        {
            // Single fails when no camera, or more than one, has that name.
            return State()["cameras"].Single(x => (string)x["name"] == name);
        }

        bool Listens()
        {
            try
            {
                using (new TcpClient("127.0.0.1", ServicePort))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            try
            {
                TorberiaService.ServiceStop();
            }
            finally
            {
                StandIn.Dispose();
                sharedFiles.Dispose();
            }
        }
    }
}
