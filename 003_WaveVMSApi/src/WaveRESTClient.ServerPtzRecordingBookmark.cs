using System.Net.Http;
using System.Threading.Tasks;

namespace WaveVMSApi
{
    public partial class WaveRESTClient : WaveClient
    {
        /// <summary>
        /// Reads the server's web home page without authorization; its Server header tells the
        /// server's version, which the connection repository then holds for this host (a version-4
        /// server has no login that would record it).
        /// </summary>
        public WaveStringResult getWebHome()
        {
            var result = SendAsync<WaveStringResult>(HttpMethod.Get, "", null, ReadString, false).Result;
            if (result.Error == 0)
                WaveConnectionRespository.Instance().SetConnection(HostAddress, AuthType, result.Server);
            return result;
        }

        /// <summary>
        /// Describes one server ("this" for the one asked); _with names the fields wanted.
        /// </summary>
        public GetReadServerInfoResult getReadServerInfo(string serverId, string _with = "")
        {
            return getReadServerInfoAsync(serverId, _with).Result;
        }

        public Task<GetReadServerInfoResult> getReadServerInfoAsync(string serverId, string _with = "")
        {
            return SendAsync<GetReadServerInfoResult>(HttpMethod.Get, MakeUriPath("servers", serverId, "info") + MakeQuery("_format", "JSON", "_with", _with), null,
                (result, json) => result.Response = Utility.FromJson<GetReadServerInfoResponse>(json));
        }

        /// <summary>
        /// Every PTZ preset of a device.
        /// </summary>
        public PTZGetPresetsResult PTZGetPresets(string deviceId)
        {
            return PTZGetPresetsAsync(deviceId).Result;
        }

        public Task<PTZGetPresetsResult> PTZGetPresetsAsync(string deviceId)
        {
            return SendAsync<PTZGetPresetsResult>(HttpMethod.Get, MakeUriPath("devices", deviceId, "ptz", "presets") + MakeQuery("_format", "JSON"), null,
                (result, json) => result.Response = Utility.FromJson<PtzPresetInfo[]>(json));
        }

        /// <summary>
        /// Stores the device's current position as a preset; the server picks the id when presetId
        /// is null.
        /// </summary>
        public PTZGetPresetResult PTZPresetCreateClient(string deviceId, string presetId, string presetName)
        {
            return PTZPresetCreateAsync(deviceId, presetId, presetName).Result;
        }

        public Task<PTZGetPresetResult> PTZPresetCreateAsync(string deviceId, string presetId, string presetName)
        {
            return SendAsync<PTZGetPresetResult>(HttpMethod.Post, MakeUriPath("devices", deviceId, "ptz", "presets"), new PtzPresetInfo() { id = presetId, name = presetName },
                (result, json) => result.Response = Utility.FromJson<PtzPresetInfo>(json));
        }

        /// <summary>
        /// Moves the device to one of its presets.
        /// </summary>
        public WaveResult PTZPresetActivateClient(string deviceId, string presetId, float speed)
        {
            return PTZPresetActivateAsync(deviceId, presetId, speed).Result;
        }

        public Task<WaveResult> PTZPresetActivateAsync(string deviceId, string presetId, float speed)
        {
            return SendAsync<WaveResult>(HttpMethod.Post, MakeUriPath("devices", new string[] { deviceId, "ptz", "presets", presetId, "activate" }), new PTZPresetActivateRequestDto() { speed = speed }, null);
        }

        /// <summary>
        /// Switches the device's recording (its schedule) on or off; the reply is the device.
        /// </summary>
        public DeviceRecordResult CameraRecordingEnable(string deviceId, bool enable)
        {
            return CameraRecordingEnableAsync(deviceId, enable).Result;
        }

        public Task<DeviceRecordResult> CameraRecordingEnableAsync(string deviceId, bool enable)
        {
            return SendAsync<DeviceRecordResult>(new HttpMethod("PATCH"), MakeUriPath("devices", deviceId), new { schedule = new { isEnabled = enable } },
                (result, json) => result.Response = Utility.FromJson<DeviceRecordResponseData>(json));
        }

        /// <summary>
        /// Adds a bookmark to a device's archive; the reply is the stored bookmark.
        /// </summary>
        public CreateBookmarkResult CreateBookmarkRecord(string deviceId, CreateBookmarkDto bookmark)
        {
            return CreateBookmarkRecordAsync(deviceId, bookmark).Result;
        }

        public Task<CreateBookmarkResult> CreateBookmarkRecordAsync(string deviceId, CreateBookmarkDto bookmark)
        {
            return SendAsync<CreateBookmarkResult>(HttpMethod.Post, MakeUriPath("devices", deviceId, "bookmarks"), bookmark,
                (result, json) => result.Response = Utility.FromJson<GetBookmarkResponse>(json));
        }
    }
}
