/*
 * Defines saveCameraUserAttributesData, a set of optional camera settings held as strings, and
 * sends the non-blank ones to /ec2/saveCameraUserAttributes as a JSON POST; CameraRecordingEnable
 * and CameraRecordingEnableAsync call these methods with only cameraId and scheduleEnabled set.
 * saveCameraUserAttributes and saveCameraUserAttributesAsync put each non-blank field into a
 * key-to-JSON-text dictionary, quoting text fields with JsonConvert.ToString and inserting flag,
 * number and array fields unchanged. Each sets AuthType to Basic on the client before sending, and
 * that value remains for later calls. The blocking method uses the two-stage request-stream and
 * response pattern, each stage watched for ConnectionTimeout, and waits on a shared
 * ManualResetEvent; the async method posts through HttpClient.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WaveVMSApi
{
    /// <summary>
    /// Camera user attributes to save
    /// </summary>
    public class saveCameraUserAttributesData
    {
        /// <summary>
        /// Quoted and escaped when sent; a blank value leaves the key out, so the server then
        /// receives no camera id at all.
        /// </summary>
        public string cameraId { get; set; } // Unique identifier of camera resource - camera_id
        public string cameraName { get; set; }  // Camera name to set. Refresh Server Resources Tree on CMS
        public string userDefinedGroupName { get; set; } // Camera groupId to set. Refresh Server Resources Tree on CMS
        /// <summary>
        /// Copied into the body unquoted, so it must be the literal JSON text true or false;
        /// CameraRecordingEnable fills it that way from its bool.
        /// </summary>
        public string scheduleEnabled { get; set; }   // true/false
        public string motionType { get; set; }       // Camera motion  settings - MotionType. Refresh Server Resources Tree on CMS
        public string motionMask { get; set; }     // Camera motion mask. Refresh Server Resources Tree on CMS
        /// <summary>
        /// Inserted unquoted as raw JSON, so it must hold a complete JSON array.
        /// </summary>
        public string scheduleTasks { get; set; } // Camera schedule settings. Refresh Server Resources Tree on CMS
        /// <summary>
        /// Inserted unquoted, so "1" appears in the body as the number 1.
        /// </summary>
        public string audioEnabled { get; set; }             // Camera  audio setting 1 - enable/0 - disable. Refresh Server Resources Tree on CMS
        /// <summary>
        /// Inserted unquoted like audioEnabled, so it must be valid JSON literal text.
        /// </summary>
        public string disableDualStreaming { get; set; }     // Camera stream  setting 1 - disable/0 - enable. Refresh Server Resources Tree on CMS
        /// <summary>
        /// Also inserted unquoted; any text that is not a JSON literal makes the body unparseable.
        /// </summary>
        public string controlEnabled { get; set; }           // Enable/disable PTZ movement over camera preview didplay on CMS   Refresh Server Resources Tree on CMS
        /// <summary>
        /// Sent as a quoted JSON string, so JSON object text given here arrives escaped inside a
        /// string rather than as an object.
        /// </summary>
        public string dewarpingParams { get; set; }//  Camera 360 settings. Refresh Server Resources Tree on CMS
        /// <summary>
        /// Inserted unquoted, e.g. "30" becomes "minArchiveDays":30.
        /// </summary>
        public string minArchiveDays { get; set; }  // Camera min  archive storage time  settings.Refresh Server Resources Tree on CMS. 0, or not set by parameter - unlimited
        public string maxArchiveDays { get; set; } //  Camera max  archive storage time  settings.Refresh Server Resources Tree on CMS. 0, or not set by parameter  - unlimited
        public string preferredServerId { get; set; } // Unique Id of server which is preferred for camera record 
        public string failoverPriority { get; set; }     // Define is server going to be  default server for selected camera
        public string backupType { get; set; }           // Define how camera going to be continued working in case of lost connection to primary server
        public string logicalId { get; set; }        // Unique camera identifier offered by manufacturer
        /// <summary>
        /// Inserted unquoted, so it must be numeric text.
        /// </summary>
        public string recordBeforeMotionSec { get; set; }// Camera archive settings - - record preffered time before signal event. Refresh Server Resources Tree on CMS
        public string recordAfterMotionSec { get; set; } // Camera archive settings - - record preffered time after signal event. Refresh Server Resources Tree on CMS
    }

    public partial class WaveSystemApiClient
    {
        /// <summary>
        /// The method allows to user attributes. Expected http post method call.
        /// </summary>
        /// <param name="reqData">Request parameters</param>
        /// <returns>Execution result with error status</returns>
        public WaveResult saveCameraUserAttributes(saveCameraUserAttributesData reqData)
        {
            // Shared by both stages' callbacks and watchdogs.
            WaveResult result = new WaveResult();

            string method = "POST";
            // The leading slash makes the path absolute, so it always resolves to the root of the
            // host, whatever path HostAddress may contain.
            string uriPath = "/ec2/saveCameraUserAttributes";
            string queryParams = "";

            // Empty, so no query string is added.
            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            var dicBody = new System.Collections.Generic.Dictionary<string, string>();
            // reqData must not be null; its fields are read here outside any try block, so a null
            // argument throws to the caller.
            if (!string.IsNullOrWhiteSpace(reqData.cameraId))
            {
                // JsonConvert.ToString adds the quotes, e.g. "c1" becomes "cameraId":"c1".
                dicBody.Add("cameraId", JsonConvert.ToString(reqData.cameraId));
            }
            if (!string.IsNullOrWhiteSpace(reqData.cameraName))
            {
                dicBody.Add("cameraName", JsonConvert.ToString(reqData.cameraName));
            }
            if (!string.IsNullOrWhiteSpace(reqData.userDefinedGroupName))
            {
                dicBody.Add("userDefinedGroupName", JsonConvert.ToString(reqData.userDefinedGroupName));
            }
            if (!string.IsNullOrWhiteSpace(reqData.scheduleEnabled))
            {
                // string.Format("{0}", ...) copies the text unchanged, so scheduleEnabled lands
                // unquoted: "true" becomes "scheduleEnabled":true.
                dicBody.Add("scheduleEnabled", string.Format("{0}", reqData.scheduleEnabled));
            }
            if (!string.IsNullOrWhiteSpace(reqData.motionType))
            {
                dicBody.Add("motionType", JsonConvert.ToString(reqData.motionType));
            }
            if (!string.IsNullOrWhiteSpace(reqData.motionMask))
            {
                dicBody.Add("motionMask", JsonConvert.ToString(reqData.motionMask));
            }

            // scheduleTasks  "scheduleTasks": [{ "dayOfWeek": 2, "startTime": 34200, "endTime": 57600, "recordType": 1, "bitrateKbps": 1, "fps": 10, "motionType": "MT_DEFAULT"}]
            if (!string.IsNullOrWhiteSpace(reqData.scheduleTasks))
            {
                // The array text is placed verbatim into the body with no check before sending.
                dicBody.Add("scheduleTasks", string.Format("{0}", reqData.scheduleTasks));
            }
            if (!string.IsNullOrWhiteSpace(reqData.audioEnabled))
            {
                // Flags like this are added as given, so "1" becomes the JSON number 1.
                dicBody.Add("audioEnabled", reqData.audioEnabled);
            }
            if (!string.IsNullOrWhiteSpace(reqData.disableDualStreaming))
            {
                dicBody.Add("disableDualStreaming", reqData.disableDualStreaming);
            }
            if (!string.IsNullOrWhiteSpace(reqData.controlEnabled))
            {
                dicBody.Add("controlEnabled", reqData.controlEnabled);
            }
            if (!string.IsNullOrWhiteSpace(reqData.dewarpingParams))
            {
                // Quoted as a string, unlike scheduleTasks, which is inserted as raw JSON.
                dicBody.Add("dewarpingParams", JsonConvert.ToString(reqData.dewarpingParams));
            }
            if (!string.IsNullOrWhiteSpace(reqData.minArchiveDays))
            {
                // Numeric text inserted as given, e.g. "0".
                dicBody.Add("minArchiveDays", reqData.minArchiveDays);
            }
            if (!string.IsNullOrWhiteSpace(reqData.maxArchiveDays))
            {
                dicBody.Add("maxArchiveDays", reqData.maxArchiveDays);
            }

            if (!string.IsNullOrWhiteSpace(reqData.preferredServerId))
            {
                // Id fields such as this are quoted and escaped.
                dicBody.Add("preferredServerId", JsonConvert.ToString(reqData.preferredServerId));
            }
            if (!string.IsNullOrWhiteSpace(reqData.failoverPriority))
            {
                dicBody.Add("failoverPriority", JsonConvert.ToString(reqData.failoverPriority));
            }
            if (!string.IsNullOrWhiteSpace(reqData.backupType))
            {
                dicBody.Add("backupType", JsonConvert.ToString(reqData.backupType));
            }
            if (!string.IsNullOrWhiteSpace(reqData.logicalId))
            {
                dicBody.Add("logicalId", JsonConvert.ToString(reqData.logicalId));
            }
            if (!string.IsNullOrWhiteSpace(reqData.recordBeforeMotionSec))
            {
                // Seconds inserted as given, so "5" appears as the number 5.
                dicBody.Add("recordBeforeMotionSec", reqData.recordBeforeMotionSec);
            }
            if (!string.IsNullOrWhiteSpace(reqData.recordAfterMotionSec))
            {
                dicBody.Add("recordAfterMotionSec", reqData.recordAfterMotionSec);
            }

            // reqBody contains params to {}
            string reqBody = "";
            // With no non-blank field the body stays an empty string and is posted with zero
            // length; otherwise pairs are joined as "key":value, e.g. cameraId "c1" and
            // scheduleEnabled "true" give {"cameraId":"c1","scheduleEnabled":true}.
            if (dicBody.Count() > 0)
            {
                reqBody += "{" + string.Join(",", dicBody.Select(x => { return ("\"" + x.Key + "\":" + x.Value); })) + "}";
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // form request
            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;

            // Certificate acceptance for this request is decided by
            // Utility.RemoteCertificateValidationCallback.
            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // These values do not limit the asynchronous Begin calls; the registered waits do.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            // Tells the server to read the body as JSON.
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";

            // This assignment persists on the client, so later calls that read AuthType also see
            // Basic.
            AuthType = "Basic";             //  work WaveSystemApi only with "Basic"

            // Uses AuthType directly instead of GetAuthScheme(), so the header always starts with
            // "Basic ".
            request.Headers.Add("Authorization", AuthType + " " + GetAuthorizationParam());

            // Signalled by the response callback, a watchdog, or the stream stage when it fails.
            var allDone = new ManualResetEvent(false);


            ThreadPool.RegisterWaitForSingleObject(
                        request.BeginGetRequestStream((asyncResult1) =>
                        {
                            // The request comes back through AsyncState and is reused for the
                            // response stage.
                            var r = (HttpWebRequest)asyncResult1.AsyncState;
                            try
                            {
                                // Throws WebException with RequestCanceled if the outer watchdog
                                // aborted first; the filtered catch handles that.
                                using (var stream = r.EndGetRequestStream(asyncResult1))
                                {
                                    // Write request body to request stream
                                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqBody);
                                    // UTF-8 without a byte-order mark; a zero-length body writes
                                    // nothing.
                                    stream.Write(bytes, 0, bytes.Length);
                                    stream.Close();


                                    // Use another ThreadPool.RegisterWaitForSingleObject to wait for the response
                                    ThreadPool.RegisterWaitForSingleObject(
                                        r.BeginGetResponse(asyncResult2 =>
                                        {
                                            // The same request, passed as r to BeginGetResponse.
                                            var rr = (HttpWebRequest)asyncResult2.AsyncState;
                                            try
                                            {
                                                // HTTP error statuses and an abort surface as
                                                // WebException.
                                                using (HttpWebResponse resp = (HttpWebResponse)rr.EndGetResponse(asyncResult2))
                                                {

                                                    using (var repstream = resp.GetResponseStream())
                                                    {

                                                        // Read before the body so it is kept even if reading
                                                        // fails.
                                                        result.Server = resp.Headers["Server"];
                                                        using (var reader = new System.IO.StreamReader(repstream))
                                                        {

                                                            // The reply is drained and ignored; success is
                                                            // judged only by the absence of an exception.
                                                            string json = reader.ReadToEnd();

                                                            // saveCameraUserAttributes doesn't return any data 
                                                        }
                                                    }
                                                    resp.Close();
                                                }
                                            }
                                            catch (WebException ex)
                                            {
                                                System.Diagnostics.Trace.WriteLine(ex);
                                                // An HTTP error reply stores its status code, e.g.
                                                // 401 for rejected Basic credentials, in place of
                                                // the WebExceptionStatus value.
                                                if (ex.Status == WebExceptionStatus.ProtocolError)
                                                {
                                                    result.Error = (int)ex.Status;
                                                    result.ErrorMessage = ex.Message;

                                                    if (ex.Response != null)
                                                    {
                                                        HttpWebResponse response = ex.Response as HttpWebResponse;
                                                        if (response != null)
                                                        {

                                                            result.Error = (int)response.StatusCode;
                                                        }
                                                        ex.Response.Close();
                                                    }
                                                }
                                                else if (ex.Status == WebExceptionStatus.RequestCanceled)
                                                {
                                                    // The request was cancelled by Abort after the timeout
                                                }
                                                else
                                                {
                                                    // Without an HTTP response the numeric
                                                    // WebExceptionStatus is kept.
                                                    result.Error = (int)ex.Status;
                                                    result.ErrorMessage = ex.Message;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                System.Diagnostics.Trace.WriteLine(ex);

                                                result.Error = (int)WaveApiResultError.UndefinedError;
                                                result.ErrorMessage = ex.Message;
                                            }

                                            // Every path through the response callback ends here,
                                            // including after an abort.
                                            allDone.Set();
                                        }, r).AsyncWaitHandle,
                                        (object state, bool timedOut) =>
                                        {
                                        {
                                                // Starts counting once the body is written, so the
                                                // response gets its own ConnectionTimeout.
                                                if (timedOut)
                                                {
                                                    HttpWebRequest my_req = state as HttpWebRequest;

                                                    // Written before Abort so the callback's
                                                    // RequestCanceled branch keeps them.
                                                    result.Error = (int)WaveApiResultError.Timeout;
                                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                                    if (my_req != null)
                                                    {
                                                        my_req.Abort();
                                                    }
                                                    allDone.Set();
                                                }
                                                else
                                                {
                                                    // Do nothing!
                                                    // Operation successful and we do not need to repeat this call
                                                }
                                            }
                                        },
                                        r,
                                        ConnectionTimeout,
                                        true);

                                }
                            }
                            catch (WebException ex) when (ex.Status == WebExceptionStatus.RequestCanceled)
                            {
                                // The request was cancelled by Abort after the timeout
                                allDone.Set();
                            }
                            catch (Exception ex)
                            {
                                // Any other failure while getting or writing the stream becomes
                                // UndefinedError; this Set is the only release, since no response
                                // is pending.
                                System.Diagnostics.Trace.WriteLine(ex);

                                result.Error = (int)WaveApiResultError.UndefinedError;
                                result.ErrorMessage = ex.Message;

                                allDone.Set();
                            }
                        }, request).AsyncWaitHandle,
                        (object state, bool timedOut) =>
                        {
                            {
                                // timedOut is false as soon as the stream is granted, so this
                                // watchdog acts only when getting the stream exceeds
                                // ConnectionTimeout.
                                if (timedOut)
                                {
                                    HttpWebRequest my_req = state as HttpWebRequest;

                                    // Written before Abort so the stream callback, which only
                                    // signals on RequestCanceled, keeps them.
                                    result.Error = (int)WaveApiResultError.Timeout;
                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                    if (my_req != null)
                                    {
                                        // Abort makes EndGetRequestStream throw with
                                        // RequestCanceled in the stream callback.
                                        my_req.Abort();
                                    }
                                    allDone.Set();
                                }
                                else
                                {
                                    // Do nothing!
                                    // Operation successful and we do not need to repeat this call
                                }
                            }
                        },
                        request,
                        ConnectionTimeout,
                        true);


            // Unbounded wait; each stage's watchdog signals, or leads to a signal, when its stage
            // stalls.
            allDone.WaitOne();
            request = null;

            return result;
        }

        /// <summary>
        /// The method allows to user attributes. Expected http post method call. Asynchronously
        /// </summary>
        /// <param name="reqData">Request parameters</param>
        /// <returns>Execution result with error status</returns>
        public async Task<WaveResult> saveCameraUserAttributesAsync(saveCameraUserAttributesData reqData)
        {
            WaveResult result = new WaveResult();

            string uriPath = "/ec2/saveCameraUserAttributes";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            var dicBody = new System.Collections.Generic.Dictionary<string, string>();
            // A null reqData throws here, which faults the returned task with
            // NullReferenceException rather than producing an error result.
            if (!string.IsNullOrWhiteSpace(reqData.cameraId))
            {
                dicBody.Add("cameraId", JsonConvert.ToString(reqData.cameraId));
            }
            if (!string.IsNullOrWhiteSpace(reqData.cameraName))
            {
                dicBody.Add("cameraName", JsonConvert.ToString(reqData.cameraName));
            }
            if (!string.IsNullOrWhiteSpace(reqData.userDefinedGroupName))
            {
                dicBody.Add("userDefinedGroupName", JsonConvert.ToString(reqData.userDefinedGroupName));
            }
            if (!string.IsNullOrWhiteSpace(reqData.scheduleEnabled))
            {
                dicBody.Add("scheduleEnabled", string.Format("{0}", reqData.scheduleEnabled));
            }
            if (!string.IsNullOrWhiteSpace(reqData.motionType))
            {
                dicBody.Add("motionType", JsonConvert.ToString(reqData.motionType));
            }
            if (!string.IsNullOrWhiteSpace(reqData.motionMask))
            {
                dicBody.Add("motionMask", JsonConvert.ToString(reqData.motionMask));
            }
            if (!string.IsNullOrWhiteSpace(reqData.scheduleTasks))      // "scheduleTasks": [{ "dayOfWeek": 2, "startTime": 34200, "endTime": 57600, "recordType": 1, "bitrateKbps": 1, "fps": 10, "motionType": "MT_DEFAULT"}]
            {
                dicBody.Add("scheduleTasks", string.Format("{0}", reqData.scheduleTasks));
            }
            if (!string.IsNullOrWhiteSpace(reqData.audioEnabled))
            {
                dicBody.Add("audioEnabled", reqData.audioEnabled);
            }
            if (!string.IsNullOrWhiteSpace(reqData.disableDualStreaming))
            {
                dicBody.Add("disableDualStreaming", reqData.disableDualStreaming);
            }
            if (!string.IsNullOrWhiteSpace(reqData.controlEnabled))
            {
                dicBody.Add("controlEnabled", reqData.controlEnabled);
            }
            if (!string.IsNullOrWhiteSpace(reqData.dewarpingParams))
            {
                dicBody.Add("dewarpingParams", JsonConvert.ToString(reqData.dewarpingParams));
            }
            if (!string.IsNullOrWhiteSpace(reqData.minArchiveDays))
            {
                dicBody.Add("minArchiveDays", reqData.minArchiveDays);
            }
            if (!string.IsNullOrWhiteSpace(reqData.maxArchiveDays))
            {
                dicBody.Add("maxArchiveDays", reqData.maxArchiveDays);
            }

            if (!string.IsNullOrWhiteSpace(reqData.preferredServerId))
            {
                dicBody.Add("preferredServerId", JsonConvert.ToString(reqData.preferredServerId));
            }
            if (!string.IsNullOrWhiteSpace(reqData.failoverPriority))
            {
                dicBody.Add("failoverPriority", JsonConvert.ToString(reqData.failoverPriority));
            }
            if (!string.IsNullOrWhiteSpace(reqData.backupType))
            {
                dicBody.Add("backupType", JsonConvert.ToString(reqData.backupType));
            }
            if (!string.IsNullOrWhiteSpace(reqData.logicalId))
            {
                dicBody.Add("logicalId", JsonConvert.ToString(reqData.logicalId));
            }
            if (!string.IsNullOrWhiteSpace(reqData.recordBeforeMotionSec))
            {
                dicBody.Add("recordBeforeMotionSec", reqData.recordBeforeMotionSec);
            }
            if (!string.IsNullOrWhiteSpace(reqData.recordAfterMotionSec))
            {
                dicBody.Add("recordAfterMotionSec", reqData.recordAfterMotionSec);
            }

            string reqBody = "";
            if (dicBody.Count() > 0)
            {
                // Same assembly as the blocking method; an empty dictionary leaves reqBody empty,
                // and StringContent then posts a zero-length JSON body.
                reqBody += "{" + string.Join(",", dicBody.Select(x => { return ("\"" + x.Key + "\":" + x.Value); })) + "}";
            }

            // form URL, Query ?
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);

            Uri uri = new Uri(uriBase, uriAPI);
            // The absolute path resolves to the host root, as in the blocking method.
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            // Certificate acceptance is delegated to Utility.ServerCertificateCustomValidation.
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;

            // Set before the header is built below, and it stays on the client afterwards, as in
            // the blocking method.
            AuthType = "Basic";             //  work WaveSystemApi only with "Basic"


            // form request
            var client = new HttpClient(httpClientHandler);
            try
            {

                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                // The authorization parameter comes from GetAuthorizationParamAsync here, while
                // the other async calls in this client use GetAuthorizationParam.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), await GetAuthorizationParamAsync());
                // ConnectionTimeout in milliseconds.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);

                // StringContent with UTF-8 sends "application/json; charset=utf-8".
                StringContent content = new StringContent(reqBody, Encoding.UTF8, "application/json");
                // EnsureSuccessStatusCode turns a non-2xx reply into HttpRequestException with the
                // status number in its message.
                HttpResponseMessage response = (await client.PostAsync(uriBuilder.ToString(), content)).EnsureSuccessStatusCode();

                var server = response.Headers.Server;
                if (server != null)
                {
                    result.Server = server.ToString();
                }

                // Awaiting the read drains the reply before the client is disposed; its text is
                // not used.
                await response.Content.ReadAsStringAsync();
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Starting value; the inner exception and the scan below may replace it.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;

                    // Only this exact inner HResult becomes the Timeout code.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                    // all other result.Error stay what they were - exception's code
                }

                // The first enum value between 200 and 505 whose digits appear in the combined
                // message becomes Error, e.g. a 401 reply yields 401 if the enum defines it.
                foreach (var err in Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => ((int)x >= 200 && ((int)x <= 505))).ToList())
                {
                    string strErrCode = ((int)err).ToString();

                    if (result.ErrorMessage.Contains(strErrCode))
                    {
                        result.Error = (int)err;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // An elapsed HttpClient.Timeout arrives as TaskCanceledException and is reported
                // as Timeout.
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.UndefinedError;
                result.ErrorMessage = ex.Message;
            }

            // Runs after every catch, since none rethrows; the handler is disposed with the
            // client.
            client.Dispose();
            return result;
        }
    }
}
