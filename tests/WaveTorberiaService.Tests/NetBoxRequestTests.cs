using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Linq;
using BackEnd.Tests;
using LicenseClientCS;
using LicenseWebAPI.Local;
using Newtonsoft.Json.Linq;
using Xunit;
using static WaveTorberiaService.Tests.RunningService;

namespace WaveTorberiaService.Tests
{
    /// <summary>
    /// NetBox's requests, the samples of stubs/netbox, through the running service's listener to
    /// the video server stand-in; each test starts from the settings of the start.
    /// </summary>
    public class NetBoxRequestTests : IClassFixture<RunningService>
    {
        const string Entrance = "f0e8b9ca-d290-47c4-a352-0fb82bd45ed4";
        readonly RunningService service;
        readonly TORBERIAServiceConfigFile config = TORBERIAServiceConfigFile.Instance();

        public NetBoxRequestTests(RunningService service)
        {
            this.service = service;
            service.Reset();
        }

        [Fact]
        public void GetConfig_answers_the_video_server_it_reaches_and_what_is_stored()
        {
            XElement reply = Body(service.Config("GetConfig"), HttpStatusCode.OK).Element(Torberia + "GetConfigResponse");

            Assert.Equal("true", (string)reply.Element(Torberia + "serverlogin"));
            Assert.Equal("true", (string)reply.Element(Torberia + "configured"));
            Assert.Equal("127.0.0.1", (string)reply.Element(Torberia + "configuredby"));
            XElement server = reply.Element(Torberia + "videoserver");
            Assert.Equal("StandIn Video Server", (string)server.Element(Torberia + "systemname"));
            Assert.Equal(6, server.Element(Torberia + "cameras").Elements().Count());
        }

        [Fact]
        public void SetConfig_saves_NetBox_and_the_video_server_and_restarts_its_controller()
        {
            // The entry Reset registered. SetConfig replaces it, so afterwards the old entry has
            // no controller and the new one has a running one.
            VideoServerAccess before = config.VideoAccessTokens.Single();
            config.NetBoxs.Clear();
            // The event services are cleared and the file deleted, so what is found afterwards can
            // only come from SetConfig.
            File.Delete(SharedFiles.Settings);

            XElement reply = Body(service.Config("SetConfig"), HttpStatusCode.OK).Element(Torberia + "SetConfigResponse");

            Assert.Equal("true", (string)reply.Element(Torberia + "serverlogin"));
            Assert.Equal("StandIn Video Server", (string)reply.Element(Torberia + "videoserver").Element(Torberia + "systemname"));
            VideoServerAccess after = config.VideoAccessTokens.Single();
            Assert.Null(before.Controller);
            Assert.NotNull(after.Controller);
            XElement saved = XDocument.Load(SharedFiles.Settings).Root;
            XElement server = saved.Element("Servers").Elements().Single();
            // The server's children in order are hostname, stored credential and port; the
            // credential is compared in its stored form.
            Assert.Equal(new[] { "127.0.0.1", "YWRtaW46c3RhbmRpbi1zZWNyZXQ=", service.StandIn.VideoPort.ToString() }, server.Elements().Select(x => x.Value));
            XElement netbox = saved.Element("Netboxs").Elements().Single();
            Assert.Equal(new[] { "127.0.0.1:" + (service.StandIn.VideoPort + 2), "127.0.0.1", "127.0.0.1" }, netbox.Elements().Select(x => x.Value));
        }

        [Fact]
        public void RemoveConfig_removes_the_named_video_server_stops_its_controller_and_saves()
        {
            VideoServerAccess server = config.VideoAccessTokens.Single();
            File.Delete(SharedFiles.Settings);

            XElement body = Body(service.Config("RemoveConfig"), HttpStatusCode.OK);

            Assert.NotNull(body.Element(Torberia + "RemoveConfigResponse"));
            Assert.Empty(config.VideoAccessTokens);
            // The removed entry's Controller is null afterwards, so removal also stopped its
            // watcher.
            Assert.Null(server.Controller);
            Assert.Empty(XDocument.Load(SharedFiles.Settings).Root.Element("Servers").Elements());
        }

        [Fact]
        public void ChangeCameraPosition_activates_the_preset_on_the_camera()
        {
            XElement reply = Body(service.Trigger("ChangeCameraPosition"), HttpStatusCode.OK).Element(Torberia + "ChangeCameraPositionResponse");

            Assert.Equal("Gate PTZ", (string)reply.Element(Torberia + "cameraname"));
            Assert.Equal("2", (string)reply.Element(Torberia + "presetid"));
            Assert.Equal("2", (string)service.Camera("Gate PTZ")["activePresetId"]);
        }

        [Fact]
        public void Record_start_and_stop_switch_recording_send_generic_events_and_leave_one_bookmark()
        {
            // Recording is switched off first so RecordStart has something to change. The state
            // taken then gives the counts that new events and bookmarks are measured from.
            JObject before = NotRecording();

            Assert.Empty(Body(service.Trigger("RecordStart"), HttpStatusCode.OK).Elements());
            Assert.True((bool)service.Camera("Entrance")["recording"]);
            Assert.Empty(Body(service.Trigger("RecordStop"), HttpStatusCode.OK).Elements());

            JObject after = service.State();
            Assert.False((bool)after["cameras"].Single(x => (string)x["name"] == "Entrance")["recording"]);
            // Events already present are skipped, so only the two this test caused are compared,
            // in order.
            Assert.Equal(new[] { "start record", "stop record" }, after["genericEvents"].Skip(before["genericEvents"].Count()).Select(x => (string)x["caption"]));
            JToken bookmark = Assert.Single(after["bookmarks"].Skip(before["bookmarks"].Count()));
            // "NB-" and "-rec" are the NamePrefix and NameSuffix that Configure sets around the
            // camera name.
            Assert.Equal("NB-Entrance-rec", (string)bookmark["name"]);
            Assert.Equal(30000, (int)bookmark["durationMs"]);
        }

        [Theory]
        [InlineData(nameof(RecordingOption.RecordOnOff))]
        [InlineData(nameof(RecordingOption.GenericEvent))]
        [InlineData(nameof(RecordingOption.Bookmark))]
        public void Record_start_leaves_out_what_RecordingOption_switches_off(string option)
        {
            // Only the named switch is turned off; Reset for the next test brings a fresh
            // RecordingOption. Each assertion below expects its effect exactly when its own switch
            // was not the one turned off.
            typeof(RecordingOption).GetProperty(option).SetValue(config.Recording, false);
            JObject before = NotRecording();

            Body(service.Trigger("RecordStart"), HttpStatusCode.OK);

            JObject after = service.State();
            Assert.Equal(option != nameof(RecordingOption.RecordOnOff), (bool)after["cameras"].Single(x => (string)x["name"] == "Entrance")["recording"]);
            Assert.Equal(option != nameof(RecordingOption.GenericEvent), after["genericEvents"].Count() > before["genericEvents"].Count());
            Assert.Equal(option != nameof(RecordingOption.Bookmark), after["bookmarks"].Count() > before["bookmarks"].Count());
        }

        [Theory]
        [InlineData("/Config/", "GetConfig", ActionUser, ActionPassword)]
        [InlineData("/Trigger/", "ChangeCameraPosition", ConfigUser, ConfigPassword)]
        public void Credentials_other_than_the_paths_key_get_401(string path, string sample, string user, string password)
        {
            // Each path accepts only its own key: the action key on /Config/ and the config key on
            // /Trigger/ must both be refused with a Basic challenge.
            HttpResponseMessage response = service.Send(path, user, password, sample);

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal("Basic", response.Headers.WwwAuthenticate.Single().Scheme);
        }

        [Fact]
        public void While_the_licence_is_expired_every_request_gets_a_Fault_with_its_status()
        {
            LicenseClientFile licence = LicenseClientFile.GetInstance();
            DateTime created = licence.Created;
            // Created one day past DemoMaxDays expires the trial; the first assertion confirms the
            // no-licence status before any request is sent.
            licence.Created = DateTime.UtcNow.AddDays(-LicenseClientDefine.DemoMaxDays - 1);
            try
            {
                Assert.StartsWith(LicenseClient.LicensePage_No_License, licence.StatusMessage());
                // Both paths answer 500 with a SOAP Fault whose Reason text is the licence's
                // status message.
                Assert.Equal(licence.StatusMessage(), FaultText(service.Config("GetConfig"), HttpStatusCode.InternalServerError));
                Assert.Equal(licence.StatusMessage(), FaultText(service.Trigger("ChangeCameraPosition"), HttpStatusCode.InternalServerError));
            }
            finally
            {
                // Created is restored in finally so a failed assertion does not leave the shared
                // service expired for later tests.
                licence.Created = created;
            }
        }

        [Fact]
        public void A_camera_the_video_server_does_not_have_gets_a_Fault()
        {
            HttpResponseMessage response = service.Trigger("RecordStart", x => x.Replace(Entrance, Guid.NewGuid().ToString()));

            Assert.StartsWith("Unknown camera", FaultText(response, HttpStatusCode.BadRequest));
        }

        /// <summary>Switches the camera Entrance's recording off; the stand-in's state then.</summary>
        JObject NotRecording()
        {
            config.VideoAccessTokens.Single().CameraRecordingEnable(Entrance, false);
            return service.State();
        }

        static string FaultText(HttpResponseMessage response, HttpStatusCode status)
        {
            return (string)Body(response, status).Element(Soap + "Fault").Element(Soap + "Reason").Element(Soap + "Text");
        }
    }
}
