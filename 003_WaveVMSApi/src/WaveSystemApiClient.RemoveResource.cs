/*
 * Removes a resource by id through a POST of {"id": ...} to ec2/removeResource and reports only
 * success or failure plus the Server header in a WaveResult; the reply body is read and discarded.
 * removeResource follows the two-stage pattern: one thread-pool wait guards getting the request
 * stream, and after the UTF-8 body is written a second wait guards the response, each limited by
 * ConnectionTimeout. The caller blocks on a shared ManualResetEvent that the response callback,
 * the outer watchdog or a failing stream stage signals. removeResourceAsync sends the same POST
 * through a per-call HttpClient.
 */
using Newtonsoft.Json;
using System;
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
    public partial class WaveSystemApiClient
    {
        /// <summary>
        /// The method allows to remove server from the Servers list. server_id can be obtained by using gets/EC2/getFullInfo
        /// Remove the specified Resource
        /// </summary>
        /// <param name="resourceId">Unique identifier of Resource to remove - resource_id</param>
        /// <returns>Execution result with error status</returns>
        public WaveResult removeResource(string resourceId)
        {
            // Shared by all callbacks of both stages; the caller reads it after allDone is
            // signalled.
            WaveResult result = new WaveResult();

            string method = "POST";
            string uriPath = "ec2/removeResource";
            string queryParams = "";

            // Empty, so the URI carries no query string.
            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            string reqBody = string.Empty;

            reqBody = "";

            // JsonConvert.ToString quotes and escapes the id, giving {"id":"abc"} for "abc" once
            // wrapped in braces.
            reqBody = string.Format("\"id\":{0}", JsonConvert.ToString(resourceId));

            // reqBody contains params to {}
            reqBody = "{" + reqBody + "}";

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));

            // The path lacks a leading slash, so it is appended after the last '/' of the base
            // address.
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // form request
            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;

            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // These timeouts do not bound the asynchronous Begin calls; the two registered waits
            // do.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.ContentType = "application/json";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // The scheme and parameter are read once, before either stage starts.
            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // Set by the response callback, the outer watchdog, or the stream stage when it fails.
            var allDone = new ManualResetEvent(false);

            ThreadPool.RegisterWaitForSingleObject(
                        request.BeginGetRequestStream((asyncResult1) =>
                        {
                            // The request returns through AsyncState and is reused for the
                            // response stage.
                            var r = (HttpWebRequest)asyncResult1.AsyncState;
                            try
                            {
                                // Throws WebException with RequestCanceled when the outer watchdog
                                // aborted first; the filtered catch handles that case.
                                using (var stream = r.EndGetRequestStream(asyncResult1))
                                {
                                    // Write request body to request stream
                                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqBody);
                                    // The UTF-8 bytes carry no byte-order mark, so the server sees
                                    // the JSON from its first byte.
                                    stream.Write(bytes, 0, bytes.Length);
                                    // The body must be finished before the response is requested
                                    // in the next call.
                                    stream.Close();


                                    // Use another ThreadPool.RegisterWaitForSingleObject to wait for the response
                                    ThreadPool.RegisterWaitForSingleObject(
                                        r.BeginGetResponse(asyncResult2 =>
                                        {
                                            // The same request object again, handed over as r to
                                            // BeginGetResponse.
                                            var rr = (HttpWebRequest)asyncResult2.AsyncState;
                                            try
                                            {
                                                // HTTP error statuses and an abort both surface here
                                                // as WebException.
                                                using (HttpWebResponse resp = (HttpWebResponse)rr.EndGetResponse(asyncResult2))
                                                {

                                                    using (var repstream = resp.GetResponseStream())
                                                    {

                                                        // Read before the body so it is kept even if reading
                                                        // fails.
                                                        result.Server = resp.Headers["Server"];
                                                        using (var reader = new System.IO.StreamReader(repstream))
                                                        {

                                                            // Reading to the end drains the reply before the
                                                            // response is closed; its content is not used.
                                                            string json = reader.ReadToEnd();

                                                            // no need response - in this case it id just id
                                                        }
                                                    }
                                                    resp.Close();
                                                }
                                            }
                                            catch (WebException ex)
                                            {
                                                System.Diagnostics.Trace.WriteLine(ex);
                                                // An HTTP error reply stores its status code, e.g.
                                                // 404 for an unknown id, in place of the
                                                // WebExceptionStatus value.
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
                                            // including the RequestCanceled path after an abort.
                                            allDone.Set();
                                        }, r).AsyncWaitHandle,
                                        (object state, bool timedOut) =>
                                        {
                                            // This response watchdog does not signal allDone
                                            // itself: Abort makes the pending response callback
                                            // end through its RequestCanceled branch, and that
                                            // callback's final Set releases the caller, leaving
                                            // the timeout values written here in place.
                                            if (timedOut)
                                            {
                                                HttpWebRequest my_req = state as HttpWebRequest;

                                                result.Error = (int)WaveApiResultError.Timeout;
                                                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                                if (my_req != null)
                                                {
                                                    my_req.Abort();
                                                }
                                            }
                                            else
                                            {
                                                // Do nothing!
                                                // Opration successful and we do not need to repeat this call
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
                                // The outer wait sees timedOut false once the stream is granted,
                                // so it acts only when getting the stream exceeds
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
                                        // Aborting makes EndGetRequestStream throw with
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


            // Unbounded wait; each stage's watchdog aborts and leads to a signal when its stage
            // stalls.
            allDone.WaitOne();
            request = null;

            return result;
        }

        /// <summary>
        /// Remove the specified Resource Asynchronously
        /// </summary>
        /// <param name="resourceId">Unique identifier of Resource to remove - resource_id</param>
        /// <returns>Execution result with error status</returns>
        public async Task<WaveResult> removeResourceAsync(string resourceId)
        {
            WaveResult result = new WaveResult();

            string uriPath = "ec2/removeResource";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            string reqBody = string.Empty;

            reqBody = "";

            reqBody = "";

            // Same body as the blocking method, e.g. {"id":"abc"}.
            reqBody = string.Format("\"id\":{0}", JsonConvert.ToString(resourceId));

            // reqBody contains params to {}
            reqBody = "{" + reqBody + "}";

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);

            // Handler and client serve this call only and are disposed before returning.
            HttpClientHandler httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;


            // form request
            var client = new HttpClient(httpClientHandler);
            try
            {

                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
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
                    // ToString() rebuilds the Server header text from its parsed entries.
                    result.Server = server.ToString();
                }

                // Awaiting the read drains the reply before the client is disposed; the text
                // itself is not needed.
                await response.Content.ReadAsStringAsync();
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Starting value only; the inner exception and the scan below may replace it.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;

                    // Only this exact inner HResult is reported as the Timeout code.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                    // all other result.Error stay what they were - exception's code
                }

                // The first enum value between 200 and 505 whose digits appear in the combined
                // message becomes Error.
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
                // Traces the full exception text, including its stack trace.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                result.Error = (int)WaveApiResultError.UndefinedError;
                result.ErrorMessage = ex.Message;
            }

            // Runs after every catch, since none rethrows; the handler goes with the client.
            client.Dispose();
            return result;
        }
    }
}
