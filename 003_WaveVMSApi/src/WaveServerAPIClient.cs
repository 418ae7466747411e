using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.IO;
using System.Diagnostics;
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
            var result = new getNonceResult();

            string method = "GET";
            string urlpath = "api/getNonce";

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri relativeUri = new Uri(urlpath, UriKind.Relative);

            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(new Uri(baseUri, relativeUri)).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";

            ManualResetEvent allDone = new ManualResetEvent(false);

            ThreadPool.RegisterWaitForSingleObject(request.BeginGetResponse(asyncResult =>
            {
                var tmprequest = (HttpWebRequest)asyncResult.AsyncState;
                try
                {
                    var response = (HttpWebResponse)tmprequest.EndGetResponse(asyncResult);
                    using (var stream = response.GetResponseStream())
                    {
                        result.Server = response.Headers["Server"];
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            result.Response = Utility.FromJson<getNonceResponse>(reader.ReadToEnd());
                        }
                    }
                    response.Close();
                }
                catch (WebException ex)
                {
                    Trace.WriteLine(ex);
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        result.Error = (int)ex.Status;
                        result.ErrorMessage = ex.Message;

                        if (ex.Response != null)
                        {
                            var response = ex.Response as HttpWebResponse;
                            result.Error = (int)response.StatusCode;
                        }
                    }
                    else
                    {
                        if (ex.Status != WebExceptionStatus.RequestCanceled)
                        {
                            result.Error = (int)ex.Status;
                            result.ErrorMessage = ex.Message;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    result.Error = (int)WaveApiResultError.UndefinedError;
                    result.ErrorMessage = ex.Message;
                }

                allDone.Set();

            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    var timedOutRequest = state as HttpWebRequest;
                    if (timedOutRequest != null)
                    {
                        timedOutRequest.Abort();
                    }
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                    allDone.Set();
                }
            }, request, ConnectionTimeout, true);

            //This blocks this method from exiting until allDone is set.
            allDone.WaitOne();

            request = null;

            return result;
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
