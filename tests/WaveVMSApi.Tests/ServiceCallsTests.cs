/*
 * Repeats the calls the service makes, using the client class and method the service picks for
 * each version. Each result is read back from the server's /standin/state JSON through the
 * fixture, rather than taken from the call's reply. The fixture is shared with LibraryJobsTests,
 * so presets, recording flags, bookmarks and generic events build up across tests, and the
 * assertions pick a specific or the last entry.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using WaveVMSApi;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The calls the service makes, through the library against the stand-in, each read back from
    /// the stand-in's state, on each version whose call differs (the service's routing).
    /// </summary>
    [Collection("stand-ins")]
    public class ServiceCallsTests
    {
        private readonly VideoServerStandIns standIns;

        public ServiceCallsTests(VideoServerStandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void Login_gives_a_session_and_a_wrong_password_gives_401()
        {
            var server = standIns.Wave51;
            var login = new WaveRESTClient(server.Host, standIns.User, standIns.Password).postCreateSession(true);
            var wrong = new WaveRESTClient(server.Host, standIns.User, "wrong").postCreateSession(true);

            Assert.Equal(0, login.Error);
            // The session is read through a client with an empty password and must report the user
            // who logged in.
            Assert.Equal(standIns.User, new WaveRESTClient(server.Host, standIns.User, "").getSession(login.Response.token).Response.username);
            Assert.Equal(401, wrong.Error);
            // The older getCamerasEx call on the 4.2 server with Basic must also turn a wrong
            // password into 401.
            var basic = new WaveServerAPIClient(standIns.Wave42.Host, standIns.User, "wrong", "Basic").getCamerasEx("");
            Assert.Equal(401, basic.Error);
        }

        [Fact]
        public void A_preset_is_activated_by_the_call_of_each_version()
        {
            var cameraId = standIns.CameraId(x => x["presets"] != null);
            // The camera's last seeded preset is the one activated on all three servers.
            var presetId = (string)standIns.Seed["cameras"].First(x => (string)x["id"] == cameraId)["presets"].Last["id"];

            // 5.1 uses postActivatePresetPtz, 6.1 uses PTZPresetActivateClient with a float speed,
            // and 4.2 uses ActivatePresetPtz with Basic; each call passes the id without braces.
            new WaveServerAPIClient(standIns.Wave51.Host, standIns.User, standIns.Password).postActivatePresetPtz(cameraId.TrimBrackets(), presetId, 1.0);
            new WaveRESTClient(standIns.Wave61.Host, standIns.User, standIns.Password).PTZPresetActivateClient(cameraId.TrimBrackets(), presetId, 1.0f);
            new WaveServerAPIClient(standIns.Wave42.Host, standIns.User, standIns.Password, "Basic").ActivatePresetPtz(cameraId.TrimBrackets(), presetId, 1.0);

            foreach (var server in new[] { standIns.Wave51, standIns.Wave61, standIns.Wave42 })
                Assert.Equal(presetId, (string)standIns.StateCamera(server, cameraId)["activePresetId"]);
        }

        [Fact]
        public void A_bookmark_is_stored_on_its_device()
        {
            var cameraId = standIns.CameraId(x => true);
            var bookmark = new CreateBookmarkDto() { name = "Door forced", description = "Gate 1", startTimeMs = Utility.LocalDateTimeToUtcMs(DateTime.Now), durationMs = 30000, tags = new string[] { } };

            // The bookmark goes to the bare device id; the stored deviceId is trimmed before
            // comparing, whatever form the server keeps.
            var result = new WaveRESTClient(standIns.Wave51.Host, standIns.User, standIns.Password).CreateBookmarkRecord(cameraId.TrimBrackets(), bookmark);

            Assert.Equal(0, result.Error);
            // Found by the returned id, because other tests also add bookmarks to this server.
            var stored = standIns.State(standIns.Wave51)["bookmarks"].Single(x => (string)x["id"] == result.Response.id);
            Assert.Equal("Door forced", (string)stored["name"]);
            Assert.Equal(cameraId.TrimBrackets(), ((string)stored["deviceId"]).TrimBrackets());
        }

        [Fact]
        public void A_cameras_recording_is_switched_on()
        {
            // An online camera without a recording flag in the seed is chosen, so a true value
            // afterwards can only come from these calls.
            var cameraId = standIns.CameraId(x => x["recording"] == null && (string)x["status"] == "Online");

            new WaveRESTClient(standIns.Wave51.Host, standIns.User, standIns.Password).CameraRecordingEnable(cameraId, true);
            new WaveSystemApiClient(standIns.Wave42.Host, standIns.User, standIns.Password, "Basic").CameraRecordingEnable(cameraId, true);

            foreach (var server in new[] { standIns.Wave51, standIns.Wave42 })
                Assert.True((bool)standIns.StateCamera(server, cameraId)["recording"]);
        }

        [Fact]
        public void A_generic_event_is_recorded_with_its_camera()
        {
            var cameraId = standIns.CameraId(x => true);
            // The "s" format gives an ISO time without a zone, and "Z" marks it as UTC; metadata
            // is a JSON string that holds the camera reference.
            var request = new CreateEventRequest() { timestamp = DateTime.UtcNow.ToString("s") + "Z", caption = "Door forced", description = "Gate 1", metadata = Utility.ToJson(new { cameraRefs = new[] { cameraId } }), state = "Active" };

            new WaveServerAPIClient(standIns.Wave51.Host, standIns.User, standIns.Password).postCreateEvent(request);
            // The 4.2 server receives the same request by GET with Basic, where 5.1 uses POST.
            new WaveServerAPIClient(standIns.Wave42.Host, standIns.User, standIns.Password, "Basic").getCreateEvent(request);

            foreach (var server in new[] { standIns.Wave51, standIns.Wave42 })
            {
                // The last entry is taken because the shared server keeps earlier events too.
                var recorded = standIns.State(server)["genericEvents"].Last;
                Assert.Equal("Door forced", (string)recorded["caption"]);
                // The metadata is stored as a string, so it is parsed again to reach cameraRefs.
                Assert.Equal(cameraId, (string)JObject.Parse((string)recorded["metadata"])["cameraRefs"][0]);
            }
        }
    }
}
