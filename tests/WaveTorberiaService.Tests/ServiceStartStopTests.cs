/*
 * Runs the service in this process and checks what it does on start and stop. RunningService
 * starts it on a pair of ports and stops it when disposed. The TORBERIAServiceConfigFile settings
 * are saved and read back through its non-public constructor and Read method. The licence
 * handler's fail counter is watched to see a poll, and TORBERIAWaveHelper.VideoServerGet queries a
 * StandInProcess directly. The config file Instance() and LicenseClientHandler.Instnace() are
 * process-wide, so what one test leaves in them can reach another.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BackEnd.Tests;
using LicenseClientCS;
using LicensingManager;
using schema.selbevia.com._2008.TORBERIASchema;
using Xunit;

namespace WaveTorberiaService.Tests
{
    /// <summary>
    /// The service's start and stop in console mode, the settings file it reads, the licence poll
    /// it starts, and the discovery of a video server that the start and NetBox's GetConfig rest
    /// on, against the stand-in.
    /// </summary>
    public class ServiceStartStopTests
    {
        [Fact]
        public void ServiceStartUp_starts_the_video_servers_controller_and_the_listener_and_ServiceStop_ends_them()
        {
            // Declared outside the using block so the same object's Controller can be checked
            // after disposal has stopped the service.
            VideoServerAccess server;
            // 17330 is the port probed after the block, so the listener the service opened there
            // must be closed by disposal.
            using (var service = new RunningService(17320, 17330))
            {
                // Single() requires that discovery recorded exactly one video server entry in the
                // shared settings instance.
                server = TORBERIAServiceConfigFile.Instance().VideoAccessTokens.Single();
                Assert.Equal("StandIn Video Server", server.systemname);
                Assert.Equal("5.1.0.1", server.Version);
                Assert.Equal(6, server.Cameras.Count);
                Assert.NotNull(server.Controller);
                // A 200 answer to GetConfig shows the listener serves requests while the service
                // runs.
                Assert.Equal(HttpStatusCode.OK, service.Config("GetConfig").StatusCode);
            }

            // ServiceStop clears the controller on the very VideoServerAccess object that
            // discovery filled.
            Assert.Null(server.Controller);
            // The TcpClient constructor connects at once, so a refused connection surfaces as
            // SocketException.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 17330));
        }

        [Fact]
        public void Passwords_with_a_colon_come_back_from_the_settings_file()
        {
            using (new SharedFiles(SharedFiles.Settings))
            {
                // The constructor is not public, so Activator is asked to allow non-public ones; a
                // fresh instance keeps this test away from the running service's Instance().
                var saved = (TORBERIAServiceConfigFile)Activator.CreateInstance(typeof(TORBERIAServiceConfigFile), true);
                saved.ConfigKey.Password = "config:secret";
                saved.ActionKey.Password = "action:secret";
                saved.VideoAccessTokens.Add(new VideoServerAccess() { hostname = "127.0.0.1", port = 7001, username = "admin", password = "standin:secret" });
                // Each password carries a colon, which is the case this test checks.
                saved.Save();

                var read = (TORBERIAServiceConfigFile)Activator.CreateInstance(typeof(TORBERIAServiceConfigFile), true);
                // Read is private, so it is invoked by reflection on a second fresh instance;
                // every value it returns must come from the saved file.
                typeof(TORBERIAServiceConfigFile).GetMethod("Read", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(read, null);
                // The usernames were never set here, so these values come from the file or the
                // type's defaults.
                Assert.Equal(("s2v1adm", "config:secret"), (read.ConfigKey.Username, read.ConfigKey.Password));
                Assert.Equal(("s2v1user", "action:secret"), (read.ActionKey.Username, read.ActionKey.Password));
                VideoServerAccess server = read.VideoAccessTokens.Single();
                Assert.Equal(("admin", "standin:secret"), (server.username, server.password));
            }
        }

        [Fact]
        public void The_started_licence_client_polls_the_licence_server_of_licserver_cfg_and_counts_its_refusal()
        {
            // The ports differ from the other service test so each RunningService binds its own.
            using (var service = new RunningService(17360, 17370))
            {
                var hosts = new ManageServerConfigFile();
                hosts.Add("127.0.0.1:" + (service.StandIn.VideoPort + 1));
                hosts.Save();
                // The baseline is taken after the host list is saved, so only a later poll can
                // raise the count.
                int failCount = LicenseClientHandler.Instnace().FailCount;

                // The first poll follows 10 s after the start.
                for (int waited = 0; LicenseClientHandler.Instnace().FailCount == failCount && waited < 30000; waited += 500)
                    Thread.Sleep(500);

                // The loop exits at the first change, checking every 500 ms for at most 30 s, so
                // exactly one new failure is expected; if no poll happens the count is unchanged
                // and this fails.
                Assert.Equal(failCount + 1, LicenseClientHandler.Instnace().FailCount);
            }
        }

        /// <summary>
        /// Runs once for each version, each on its own port, so the two cases never share a
        /// process.
        /// </summary>
        [Theory]
        [InlineData("4.2.0.1", 17340)]
        [InlineData("5.1.0.1", 17350)]
        public void VideoServerGet_reports_the_cameras_states_PTZ_and_presets_and_a_preset_then_activates(string version, int port)
        {
            using (var standIn = new StandInProcess(version, port))
            {
                tVideoServer server = TORBERIAWaveHelper.VideoServerGet("127.0.0.1", port, "admin", "standin-secret");

                Assert.Equal(version, server.serverversion);
                Assert.Equal("StandIn Video Server", server.systemname);
                var cameras = server.cameras.ToDictionary(x => x.cameraname);
                // The states are joined in the order the names are listed: Entrance, Parking,
                // Lobby, Storage.
                Assert.Equal("Online Enabled Online Disabled", string.Join(" ", new[] { "Entrance", "Parking", "Lobby", "Storage" }.Select(x => cameras[x].state)));
                Assert.Equal("no yes", string.Join(" ", new[] { "Entrance", "Lobby" }.Select(x => cameras[x].record.startstop)));
                ptzCapDesc ptz = cameras["Gate PTZ"].ptz;
                Assert.Equal("relative relative relative yes", string.Join(" ", ptz.pan, ptz.tilt, ptz.zoom, ptz.ptzcenter));
                // A camera without PTZ reports none for pan, unlike the relative values of Gate
                // PTZ.
                Assert.Equal(PTZRepositionTypeCode.none, cameras["Entrance"].ptz.pan);
                // Each preset is rendered as "id name" and compared in the order the server
                // returned them.
                Assert.Equal(new[] { "1 Gate", "2 Road" }, cameras["Gate PTZ"].presets.Select(x => x.presetid + " " + x.presetname));

                // The trigger helpers route by the version that discovery recorded for the host.
                var access = new VideoServerAccess() { hostname = "127.0.0.1", port = port, username = "admin", password = "standin-secret", Version = version };
                access.ActivatePresetPtz(cameras["Gate PTZ"].cameraid, "2", 1f);
                // The state is read as raw JSON text, so the check is a substring match on the
                // activated preset id.
                Assert.Contains("\"activePresetId\":\"2\"", standIn.Send(HttpMethod.Get, "/standin/state"));
            }
        }
    }
}
