using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using BackEnd.Tests;
using schema.selbevia.com._2008.TORBERIASchema;
using Xunit;

namespace WaveTorberiaService.Tests
{
    /// <summary>
    /// Camera events reach NetBox: the service's VideoServerStart watches the video server
    /// stand-in through a WaveServerController wired to VideoServerEventHandler, which reports to
    /// the stand-in's NetBox event service. The settings hold the stand-ins in memory only; their
    /// lists are put back afterwards.
    /// </summary>
    public class CameraEventsTests : IDisposable
    {
        const string Entrance = "f0e8b9ca-d290-47c4-a352-0fb82bd45ed4";
        static readonly XNamespace Soap = RunningService.Soap;
        static readonly XNamespace Torberia = RunningService.Torberia;

        readonly StandInProcess standIn = new StandInProcess("5.1.0.1", 17400);
        readonly SharedFiles sharedFiles = new SharedFiles();
        readonly TORBERIAServiceConfigFile settings = TORBERIAServiceConfigFile.Instance();
        /// <summary>
        /// Copies of the settings' lists, taken before they are cleared and put back in Dispose.
        /// </summary>
        readonly List<VideoServerAccess> servers;
        readonly List<NetboxServer> netBoxs;
        /// <summary>
        /// The static interval as it was before the constructor lowers it, for Dispose to restore.
        /// </summary>
        readonly int pollInterval = WaveServerController.PollInterval;
        readonly IDisposable handler;

        public CameraEventsTests()
        {
            servers = settings.VideoAccessTokens.ToList();
            netBoxs = settings.NetBoxs.ToList();
            settings.VideoAccessTokens.Clear();
            settings.NetBoxs.Clear();
            settings.NetBoxs.Add(new NetboxServer { EventServiceAddress = "127.0.0.1:17402" });
            WaveServerController.PollInterval = 500;
            // Start is waited on synchronously; the returned handle stops the handler in Dispose.
            handler = VideoServerEventHandler.Instance().Start().Result;
        }

        public void Dispose()
        {
            try
            {
                TorberiaService.VideoServerStop();
                handler.Dispose();
            }
            finally
            {
                WaveServerController.PollInterval = pollInterval;
                settings.VideoAccessTokens.Clear();
                settings.VideoAccessTokens.AddRange(servers);
                settings.NetBoxs.Clear();
                settings.NetBoxs.AddRange(netBoxs);
                standIn.Dispose();
                sharedFiles.Dispose();
            }
        }

        [Fact]
        public void A_status_change_and_a_motion_event_reach_NetBox_once_each_and_nothing_else_does()
        {
            settings.VideoAccessTokens.Add(new VideoServerAccess { hostname = "127.0.0.1", port = standIn.VideoPort, username = "admin", password = "standin-secret" });
            TorberiaService.VideoServerStart();
            // Three intervals (1.5 s at 500) let the watcher poll several times with no change,
            // and nothing may be reported for the cameras' starting state.
            Thread.Sleep(3 * WaveServerController.PollInterval);
            Assert.Empty(Received());

            standIn.Send(HttpMethod.Post, "/standin/cameras/" + Entrance + "/status?value=Offline");
            standIn.Send(HttpMethod.Post, "/standin/cameras/" + Entrance + "/motion");
            // The test waits for two reports and then another three intervals. The count must
            // still be 2, so neither change is reported again on later polls.
            XElement[] reports = Received(2);
            Thread.Sleep(3 * WaveServerController.PollInterval);

            Assert.Equal(2, Received().Length);
            // A status change arrives as EventReport and motion as MotionEventReport; Single fails
            // if either name appears twice among the reports.
            Assert.Equal("offline", reports.Single(x => x.Name == Torberia + "EventReport").Element(Torberia + "reasoncode").Value);
            Assert.Equal("motion", reports.Single(x => x.Name == Torberia + "MotionEventReport").Element(Torberia + "reasoncode").Value);
            foreach (XElement report in reports)
            {
                Assert.Equal(Entrance, report.Element(Torberia + "cameraid").Value);
                Assert.Equal("Entrance", report.Element(Torberia + "cameraname").Value);
                Assert.Equal("StandIn Video Server", report.Element(Torberia + "systemname").Value);
                Assert.Equal("127.0.0.1", report.Element(Torberia + "serveraddr").Value);
            }
        }

        [Fact]
        public void A_NetBox_that_does_not_answer_does_not_stop_the_others()
        {
            // This listener accepts connections but never answers, and the lowered
            // ConnectionTimeout bounds how long a report to it waits.
            var silent = new TcpListener(IPAddress.Loopback, 17410);
            silent.Start();
            s2ncEventProxy.ConnectionTimeout = 1000;
            try
            {
                settings.NetBoxs.Insert(0, new NetboxServer { EventServiceAddress = "127.0.0.1:17410" });
                settings.NetBoxs.Insert(1, new NetboxServer { EventServiceAddress = "no such host:x" });

                // Raised on the handler directly with a null sender instead of through the
                // watcher; only reasoncode and cameraid are set.
                VideoServerEventHandler.Instance().VideoServerEventRaise(null, new VideoServerEventArgs { reasoncode = TORBERIAEventReasonCode.failure, cameraid = Entrance });

                Assert.Equal("failure", Received(1).Single().Element(Torberia + "reasoncode").Value);
            }
            finally
            {
                // Set back to the fixed value 10000 rather than to a saved one.
                s2ncEventProxy.ConnectionTimeout = 10000;
                silent.Stop();
            }
        }

        [Fact]
        public void A_proxy_built_with_an_account_sends_it_to_a_NetBox_that_asks_for_one()
        {
            // A proxy with an account, aimed at a local listener on 17420. Each of the four report
            // calls, sync and async, must carry that account.
            var proxy = new s2ncEventProxy("127.0.0.1:17420", "netbox", "event:secret");
            // The sync calls are wrapped in Task.Run so they block on a pool thread while this
            // thread waits for the listener.
            Func<Task>[] reports = { () => Task.Run(() => proxy.ReportEvent(new ReportEventRequest())), () => proxy.ReportEventAsync(new ReportEventRequest()),
                () => Task.Run(() => proxy.ReportMotionEvent(new ReportMotionEventRequest())), () => proxy.ReportMotionEventAsync(new ReportMotionEventRequest()) };
            using (var netBox = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic })
            {
                netBox.Prefixes.Add("http://127.0.0.1:17420/");
                netBox.Start();
                foreach (Func<Task> report in reports)
                {
                    Task sent = report();
                    // A listener set to Basic answers a request without credentials with 401
                    // itself, so a context within 5 s shows the proxy sent its account, after a
                    // challenge if need be.
                    Task<HttpListenerContext> received = netBox.GetContextAsync();
                    Assert.True(received.Wait(5000), "No report came with an account.");
                    var identity = (HttpListenerBasicIdentity)received.Result.User.Identity;
                    Assert.Equal(("netbox", "event:secret"), (identity.Name, identity.Password));
                    // Closing the response lets the call finish; sent.Wait rethrows anything it
                    // raised, so each call must accept the empty reply.
                    received.Result.Response.Close();
                    sent.Wait();
                }
            }
        }

        /// <summary>The Body of each report the NetBox stand-in has received, once it holds count of them (30 s at most).</summary>
        XElement[] Received(int count = 0)
        {
            for (int waited = 0; ; waited += 200)
            {
                string[] envelopes;
                using (var client = new WebClient())
                {
                    envelopes = WaveVMSApi.Utility.FromJson<string[]>(client.DownloadString("http://127.0.0.1:" + (standIn.VideoPort + 2) + "/standin/received"));
                }
                if (envelopes.Length >= count || waited > 30000)
                {
                    // Each entry is a SOAP envelope, and the single element in its Body is the
                    // report, such as EventReport.
                    return envelopes.Select(x => XDocument.Parse(x).Root.Element(Soap + "Body").Elements().Single()).ToArray();
                }
                Thread.Sleep(200);
            }
        }
    }
}
