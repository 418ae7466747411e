using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace WaveVMSApi
{
    /// <summary>
    /// Client of the server's legacy "api/..." calls.
    /// </summary>
    public partial class WaveServerAPIClient : WaveClient
    {
        public WaveServerAPIClient(string host, string username, string password, string authType = "Bearer", string uriScheme = "https")
            : base(host, username, password, authType, uriScheme)
        {
        }

        /// <summary>
        /// Reads the realm and a fresh nonce, from which CreateAuthKeyString builds its key. The
        /// call needs no authorization.
        /// </summary>
        public getNonceResult getNonce()
        {
            return SendAsync<getNonceResult>(HttpMethod.Get, "api/getNonce", null,
                (result, json) => result.Response = Utility.FromJson<getNonceResponse>(json), false).Result;
        }

        /// <summary>
        /// Every PTZ preset of a camera, in the reply's "reply" list.
        /// </summary>
        public GetPresetsPtzResult GetPresetsPtz(string cameraId)
        {
            return GetPresetsPtzAsync(cameraId).Result;
        }

        public Task<GetPresetsPtzResult> GetPresetsPtzAsync(string cameraId)
        {
            return SendAsync<GetPresetsPtzResult>(HttpMethod.Get, "api/ptz" + MakeQuery("command", "GetPresetsPtzCommand", "cameraId", cameraId), null,
                (result, json) => result.Response = Utility.FromJson<GetPresetsPtzResponse>(json));
        }

        /// <summary>
        /// Stores the camera's current position as a preset.
        /// </summary>
        public WaveStringResult CreatePresetPtz(string cameraId, string presetId, string presetName)
        {
            return CreatePresetPtzAsync(cameraId, presetId, presetName).Result;
        }

        public Task<WaveStringResult> CreatePresetPtzAsync(string cameraId, string presetId, string presetName)
        {
            return SendAsync<WaveStringResult>(HttpMethod.Get, "api/ptz" + MakeQuery("command", "CreatePresetPtzCommand", "cameraId", cameraId, "presetId", presetId, "presetName", presetName), null, ReadString);
        }

        /// <summary>
        /// Moves the camera to one of its presets, the command in the query.
        /// </summary>
        public WaveStringResult ActivatePresetPtz(string cameraId, string presetId, double speed)
        {
            return ActivatePresetPtzAsync(cameraId, presetId, speed).Result;
        }

        public Task<WaveStringResult> ActivatePresetPtzAsync(string cameraId, string presetId, double speed)
        {
            return SendAsync<WaveStringResult>(HttpMethod.Get, "api/ptz" + MakeQuery("command", "ActivatePresetPtzCommand", "cameraId", cameraId, "presetId", presetId, "speed", speed.ToString(CultureInfo.InvariantCulture)), null, ReadString);
        }

        /// <summary>
        /// Moves the camera to one of its presets, the command in a JSON body.
        /// </summary>
        public WaveStringResult postActivatePresetPtz(string cameraId, string presetId, double speed)
        {
            return postActivatePresetPtzAsync(cameraId, presetId, speed).Result;
        }

        public Task<WaveStringResult> postActivatePresetPtzAsync(string cameraId, string presetId, double speed)
        {
            return SendAsync<WaveStringResult>(HttpMethod.Post, "api/ptz", new { command = "ActivatePresetPtzCommand", cameraId = cameraId, presetId = presetId, speed = speed }, ReadString);
        }

        /// <summary>
        /// Raises a generic event, its fields in the query.
        /// </summary>
        public WaveStringResult getCreateEvent(CreateEventRequest request)
        {
            return getCreateEventAsync(request).Result;
        }

        public Task<WaveStringResult> getCreateEventAsync(CreateEventRequest request)
        {
            return SendAsync<WaveStringResult>(HttpMethod.Get, "api/createEvent" + MakeQuery("timestamp", request.timestamp, "caption", request.caption, "description", request.description, "metadata", request.metadata, "state", request.state), null, ReadString);
        }

        /// <summary>
        /// Raises a generic event, its fields in a JSON body.
        /// </summary>
        public WaveStringResult postCreateEvent(CreateEventRequest request)
        {
            return postCreateEventAsync(request).Result;
        }

        public Task<WaveStringResult> postCreateEventAsync(CreateEventRequest request)
        {
            return SendAsync<WaveStringResult>(HttpMethod.Post, "api/createEvent", request, ReadString);
        }

        /// <summary>
        /// The camera (every camera when cameraId is empty) with its user attributes.
        /// </summary>
        public getCamerasExResult getCamerasEx(string cameraId)
        {
            return SendAsync<getCamerasExResult>(HttpMethod.Get, "ec2/getCamerasEx" + MakeQuery("id", cameraId), null,
                (result, json) => result.Cameras = Utility.FromJson<getCamerasExDto[]>(json)).Result;
        }
    }
}
