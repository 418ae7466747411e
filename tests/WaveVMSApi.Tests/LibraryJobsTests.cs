using System;
using System.Linq;
using System.Net.Http;
using WaveVMSApi;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The library's public jobs against the stand-in, one test a job, then the error paths they
    /// rest on.
    /// </summary>
    [Collection("stand-ins")]
    public class LibraryJobsTests
    {
        /// <summary>
        /// Owned by the collection fixture, which disposes it; this class only reads it.
        /// </summary>
        private readonly VideoServerStandIns standIns;
        private readonly string host;

        public LibraryJobsTests(VideoServerStandIns standIns)
        {
            this.standIns = standIns;
            // Most calls go to the 5.1 server; a test names Wave42 itself where it needs version 4
            // behaviour.
            host = standIns.Wave51.Host;
        }

        [Fact]
        public void Sessions_are_checked_listed_read_and_deleted()
        {
            var rest = new WaveRESTClient(host, standIns.User, standIns.Password);
            // The client's own token is taken first and checked again after three sessions are
            // created, so creating sessions must not replace it.
            var token = rest.GetAuthorizationParam();
            var tokens = Enumerable.Range(0, 3).Select(x => rest.postCreateSession(true).Response.token).ToArray();

            Assert.Equal(token, rest.GetAuthorizationParam());
            foreach (var sessions in new[] { rest.getSessions(standIns.User), rest.getSessionsClient(standIns.User), rest.getSessionsAsync(standIns.User).Result })
                Assert.Subset(sessions.Response.Select(x => x.token).ToHashSet(), tokens.Concat(new[] { token }).ToHashSet());
            Assert.All(new[] { rest.getSession(tokens[0]), rest.getSessionAsync(tokens[1]).Result }, x => Assert.Equal(standIns.User, x.Response.username));
            // Each of the three tokens is deleted by a different request style, and each must
            // report Error 0.
            Assert.All(new[] { rest.DeleteSession(tokens[0]), rest.DeleteSessionClient(tokens[1]), rest.DeleteSessionAsync(tokens[2]).Result }, x => Assert.Equal(0, x.Error));
            // Once deleted, every token must give 404 when it is read again.
            Assert.All(tokens, x => Assert.Equal(404, rest.getSession(x).Error));
        }

        [Fact]
        public void The_server_tells_its_records_info_licences_and_settings()
        {
            var rest = new WaveRESTClient(host, standIns.User, standIns.Password);
            var system = new WaveSystemApiClient(host, standIns.User, standIns.Password, "Basic");
            var settingName = (string)standIns.Seed["settings"][0]["name"];

            // The version is parsed from the Server response header, not from a body.
            Assert.Equal("5.1.0.1", Utility.GetVersionFromHeaderServer(rest.getWebHome().Server));
            Assert.Equal((string)standIns.Seed["serverId"], rest.getReadServerInfo("this").Response.id);
            Assert.Equal((string)standIns.Seed["serverName"], rest.getServerRecordsAsync().Result.Servers[0].name);
            Assert.Equal((string)standIns.Seed["licenses"][0]["key"], system.getLicenses().Licenses[0].key);
            // The 4.2 server is seeded from the same file, so its full info must report the same
            // serverId.
            Assert.Equal((string)standIns.Seed["serverId"], new WaveSystemApiClient(standIns.Wave42.Host, standIns.User, standIns.Password, "Basic").getFullInfo().Response.servers[0].id);
            foreach (var settings in new[] { system.getSettings(), system.getSettingsRequest(), system.getSettingsClient(), system.getSettingsAsync().Result })
                Assert.Contains(settings.Response, x => x.name == settingName);
            Assert.All(new[] { system.getTransactionBus(), system.getTransactionBusAsync().Result }, x => Assert.StartsWith("VideoServer/", x.Server));
        }

        [Fact]
        public void Devices_and_layouts_are_read_and_a_camera_renamed()
        {
            var rest = new WaveRESTClient(host, standIns.User, standIns.Password);
            // An offline camera is picked so that the status check below can tell it apart from
            // the online ones.
            var cameraId = standIns.CameraId(x => (string)x["status"] == "Offline");
            var layoutId = (string)standIns.Seed["layouts"][0]["id"];

            // The device count must equal the number of seeded cameras, in each request style.
            Assert.All(new[] { rest.getDeviceRecords(), rest.getDeviceRecordsClient(), rest.getDeviceRecordsAsync().Result }, x => Assert.Equal(standIns.Seed["cameras"].Count(), x.Devices.Length));
            Assert.All(new[] { rest.getDeviceRecord(cameraId), rest.getDeviceRecordClient(cameraId), rest.getDeviceRecordAsync(cameraId).Result }, x => Assert.Equal("Offline", x.Response.status));
            Assert.All(new[] { rest.getLayoutRecord(layoutId), rest.getLayoutRecordClient(layoutId) }, x => Assert.Equal((string)standIns.Seed["layouts"][0]["name"], x.Response.name));

            // No scheme argument is given here, so the client's default scheme is used.
            var saved = new WaveSystemApiClient(host, standIns.User, standIns.Password).saveCameraUserAttributes(new saveCameraUserAttributesData() { cameraId = cameraId, cameraName = "Parking east" });

            Assert.Equal(0, saved.Error);
            // The rename is read back from the server's own state and stays in effect for later
            // tests.
            Assert.Equal("Parking east", (string)standIns.StateCamera(standIns.Wave51, cameraId)["name"]);
        }

        [Fact]
        public void Bookmarks_are_found_by_devices_time_text_and_limit()
        {
            var rest = new WaveRESTClient(host, standIns.User, standIns.Password);
            // The seed ids are in braces; they are trimmed because bookmarks are created and
            // compared on bare ids.
            var ids = standIns.Seed["cameras"].Select(x => ((string)x["id"]).TrimBrackets()).Take(3).ToArray();
            // The start is two hours back, converted to UTC milliseconds.
            var start = Utility.LocalDateTimeToUtcMs(DateTime.Now.AddHours(-2));
            foreach (var id in ids)
                rest.CreateBookmarkRecord(id, new CreateBookmarkDto() { name = "Alarm " + id, description = "query test", startTimeMs = start, durationMs = 1000, tags = new string[] { } });
            // The query names only the first two devices, so the third camera's bookmark must be
            // left out, and a limit of 5 is above the 2 expected hits.
            var query = new GetBookmarksRequest() { deviceId = ids.Take(2).ToArray(), startTimeMs = start - 1000, endTimeMs = start + 60000, Text = "query test", limit = 5 };

            foreach (var found in new[] { rest.getBookmarkRecords(query), rest.getBookmarkRecordsClient(query), rest.getBookmarkRecordsAsync(query).Result })
                Assert.Equal(ids.Take(2).OrderBy(x => x), found.Bookmarks.Select(x => x.deviceId.TrimBrackets()).OrderBy(x => x));
            // With all three devices named and a limit of 1, the limit alone cuts the result to
            // one.
            Assert.Single(rest.getBookmarkRecords(new GetBookmarksRequest() { deviceId = ids, Text = "query test", limit = 1 }).Bookmarks);
        }

        [Fact]
        public void Events_rules_resources_and_recorded_periods()
        {
            var system = new WaveSystemApiClient(host, standIns.User, standIns.Password);
            var cameraId = standIns.CameraId(x => (bool?)x["recording"] == true);
            standIns.Wave51.Send(HttpMethod.Post, "/standin/cameras/" + cameraId.TrimBrackets() + "/motion");

            var events = system.getEvents(DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1), cameraId, enumEventType.cameraMotionEvent);
            var eventsByRequest = system.getEvents(new getEventsEC2Request() { dtFrom = DateTime.Now.AddMinutes(-1), dtTo = DateTime.Now.AddMinutes(1), cameraId = cameraId, event_type = enumEventType.cameraMotionEvent });
            // The "B" format puts the new GUID in braces, the same form as the seeded camera ids.
            var rule = new SaveEventRuleRequest() { id = Guid.NewGuid().ToString("B"), eventType = "cameraMotionEvent", eventState = "Active", eventResourceIds = new[] { cameraId }, actionType = "bookmarkAction", actionResourceIds = new[] { cameraId }.ToList(), aggregationPeriod = 60 };
            var saved = system.saveEventRule(rule);
            var read = system.getEventRules(rule.id);
            var removedRule = system.removeEventRule(rule.id);
            // The rule is saved again so that removeResource has a resource to delete; the empty
            // rule list afterwards confirms that second removal.
            system.saveEventRule(rule);
            var removedResource = system.removeResource(rule.id);
            var periods = system.getRecordedTimePeriods(cameraId);
            // A local time carries its offset's '+' or '-', which must reach the server as it is.
            var yearAgo = DateTime.Now.AddYears(-1);
            var periodsYearAgo = system.getRecordedTimePeriods(cameraId, yearAgo, yearAgo.AddMinutes(1));

            Assert.All(new[] { events, eventsByRequest }, x => Assert.Contains(x.Response.reply, e => e.eventParams.eventType == "cameraMotionEvent" && e.eventParams.eventResourceId == cameraId));
            Assert.Equal(rule.id, saved.Response.id);
            Assert.Equal("bookmarkAction", read.Response.Single().actionType);
            Assert.Equal(0, removedRule.Error);
            Assert.Equal(0, removedResource.Error);
            Assert.Empty(system.getEventRules(rule.id).Response);
            Assert.NotEmpty(periods.Response.reply);
            Assert.Empty(periodsYearAgo.Response.reply);
        }

        [Fact]
        public void A_wrong_password_gives_401_an_unknown_device_404_and_a_401_retries_with_the_other_scheme()
        {
            var rest = new WaveRESTClient(host, standIns.User, standIns.Password);

            // With Basic and a wrong password the licence call must report 401.
            Assert.Equal(401, new WaveSystemApiClient(host, standIns.User, "wrong", "Basic").getLicenses().Error);
            Assert.Equal(404, rest.getDeviceRecord("{00000000-0000-0000-0000-000000000000}").Error);
            Assert.Equal(404, rest.getDeviceRecordAsync("{00000000-0000-0000-0000-000000000000}").Result.Error);
            // Version 4 refuses Bearer on ec2/, so each getSettings form gets 401 and then succeeds with Basic.
            Func<WaveSystemApiClient> bearer = () => new WaveSystemApiClient(standIns.Wave42.Host, standIns.User, standIns.Password, "Bearer");
            // All four forms returning Error 0 shows the Basic retry happens in every request
            // style.
            Assert.All(new[] { bearer().getSettings(), bearer().getSettingsRequest(), bearer().getSettingsClient(), bearer().getSettingsAsync().Result }, x => Assert.Equal(0, x.Error));
        }
    }
}
