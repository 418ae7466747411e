using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace WaveVMSApi
{
    public partial class WaveSystemApiClient
    {
        /// <summary>
        /// The method enabling[/disabling] camera archive (recording) - wrapper for  saveCameraUserAttributes (regular camera recording)
        /// </summary>
        /// <param name="deviceId">Unique identifier of camera resource - camera_id</param>
        /// <param name="enable">Enable/disable camera archive (recording)</param>
        /// <returns>Execution result with error status</returns>
        public WaveResult CameraRecordingEnable(string deviceId, bool enable)
        {
            // Wrapper that sends only cameraId and scheduleEnabled, so every other attribute is
            // left out of the body.
            saveCameraUserAttributesData bodyParams = new saveCameraUserAttributesData();
            bodyParams.cameraId = deviceId;
            // Sent unquoted by saveCameraUserAttributes, so the server receives a JSON boolean.
            bodyParams.scheduleEnabled = enable ? "true" : "false";

            // Note that saveCameraUserAttributes also sets AuthType to "Basic" on this client.
            return saveCameraUserAttributes(bodyParams);
        }

        /// <summary>
        /// The method enabling[/disabling] camera archive (recording) - wrapper for  saveCameraUserAttributes (regular camera recording) Asynchronously
        /// </summary>
        /// <param name="deviceId">Unique identifier of camera resource - camera_id</param>
        /// <param name="enable">Enable/disable camera archive (recording)</param>
        /// <returns>Execution result with error status</returns>
        public async Task<WaveResult> CameraRecordingEnableAsync(string deviceId, bool enable)
        {
            saveCameraUserAttributesData bodyParams = new saveCameraUserAttributesData();
            bodyParams.cameraId = deviceId;
            // Becomes the JSON literal true or false in the body.
            bodyParams.scheduleEnabled = enable ? "true" : "false";

            // The async save also sets AuthType to "Basic" on this client.
            return await saveCameraUserAttributesAsync(bodyParams);
        }
    }
}
