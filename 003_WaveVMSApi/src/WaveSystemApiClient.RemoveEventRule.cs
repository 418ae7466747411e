/*
 * Deletes one event rule by POSTing {"id": ...} to ec2/removeEventRule and returns the server's
 * EventRuleIdParam reply and Server header in an EventRulesResult. The blocking removeEventRule
 * runs in two watched stages: a thread-pool wait guards BeginGetRequestStream, and once the body
 * is written a second wait guards BeginGetResponse, each limited to ConnectionTimeout, so the
 * caller can wait up to about twice that. Both stages share one result and one ManualResetEvent,
 * and the caller's WaitOne returns when a response callback, a watchdog or a failing stage signals
 * it. removeEventRuleAsync sends the same POST through HttpClient.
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
        /// Remove the specified Event Rule
        /// </summary>
        /// <param name="resourceId">Unique identifier of Event Rule to remove - event_rule_id</param>
        /// <returns>Execution result with error status</returns>
        public EventRulesResult removeEventRule(string resourceId)
        {
            // Shared by the stream callback, the response callback and both watchdogs.
            EventRulesResult result = new EventRulesResult();

            string method = "POST";
            string uriPath = "ec2/removeEventRule";
            string queryParams = "";

            // Empty, so no query string is added to the path.
            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            string reqBody = string.Empty;

            reqBody = "";

            // JsonConvert.ToString quotes and escapes the id, so "abc" becomes {"id":"abc"} after
            // the braces are added, and quotes or backslashes inside an id cannot break the JSON.
            reqBody += string.Format("\"id\":{0}", JsonConvert.ToString(resourceId));

            // reqBody contains params to {}
            reqBody = "{" + reqBody + "}";

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            // Without a leading slash the path is appended after the last '/' of the base address.
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // form request
            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;
            // Certificate acceptance for this request is decided by
            // Utility.RemoteCertificateValidationCallback.
            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            // Tells the server to read the body, written later in the request-stream callback, as
            // JSON.
            request.ContentType = "application/json";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // Set by the response callback, the response watchdog, the outer watchdog on a stalled
            // stream, or the stream stage when it fails.
            var allDone = new ManualResetEvent(false);


            ThreadPool.RegisterWaitForSingleObject(
                        request.BeginGetRequestStream((asyncResult1) =>
                        {
                            // AsyncState is the request passed to BeginGetRequestStream; the same
                            // object is then used for BeginGetResponse.
                            var r = (HttpWebRequest)asyncResult1.AsyncState;
                            try
                            {
                                // If the outer watchdog has already aborted, EndGetRequestStream
                                // throws WebException with RequestCanceled, which the filtered
                                // catch below handles.
                                using (var stream = r.EndGetRequestStream(asyncResult1))
                                {
                                    // Write request body to request stream
                                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reqBody);
                                    // Encoding.UTF8.GetBytes emits no byte-order mark, so the body
                                    // starts directly with '{'.
                                    stream.Write(bytes, 0, bytes.Length);
                                    // The body is complete and the stream closed before the
                                    // response is requested by the next call.
                                    stream.Close();


                                    // Use another ThreadPool.RegisterWaitForSingleObject to wait for the response
                                    ThreadPool.RegisterWaitForSingleObject(
                                        r.BeginGetResponse(asyncResult2 =>
                                        {
                                            // The request again comes back through AsyncState,
                                            // passed as r to BeginGetResponse.
                                            var rr = (HttpWebRequest)asyncResult2.AsyncState;
                                            try
                                            {
                                                // HTTP error statuses and an abort by the response
                                                // watchdog surface here as WebException.
                                                using (HttpWebResponse resp = (HttpWebResponse)rr.EndGetResponse(asyncResult2))
                                                {

                                                    using (var repstream = resp.GetResponseStream())
                                                    {

                                                        // Taken before the body is read, so Server survives
                                                        // a later parse failure.
                                                        result.Server = resp.Headers["Server"];
                                                        using (var reader = new System.IO.StreamReader(repstream))
                                                        {

                                                            string json = reader.ReadToEnd();

                                                            // The reply is parsed as EventRuleIdParam; a parse
                                                            // exception ends in the general catch as
                                                            // UndefinedError.
                                                            result.Response = Utility.FromJson<EventRuleIdParam>(json);
                                                        }
                                                    }
                                                    resp.Close();
                                                }
                                            }
                                            catch (WebException ex)
                                            {
                                                System.Diagnostics.Trace.WriteLine(ex);
                                                // For an HTTP error reply, e.g. 404 for an unknown
                                                // id, the status code replaces the
                                                // WebExceptionStatus value first stored.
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
                                                    // Failures without an HTTP response keep the numeric
                                                    // WebExceptionStatus.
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

                                            // Every path through the response callback ends with
                                            // this Set, which releases the caller on success, on
                                            // error and after an abort.
                                            allDone.Set();
                                        }, r).AsyncWaitHandle,
                                        (object state, bool timedOut) =>
                                        {
                                            {
                                                // This second watchdog starts counting only after
                                                // the body has been written, so the response gets a
                                                // fresh ConnectionTimeout, e.g. up to 5000 ms after
                                                // up to 5000 ms spent getting the stream.
                                                if (timedOut)
                                                {
                                                    HttpWebRequest my_req = state as HttpWebRequest;

                                                    // Stored before Abort so the aborted callback's
                                                    // RequestCanceled branch keeps them.
                                                    result.Error = (int)WaveApiResultError.Timeout;
                                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                                    if (my_req != null)
                                                    {
                                                        my_req.Abort();
                                                    }
                                                    // Signals at once instead of waiting for the aborted
                                                    // callback to finish.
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
                                // Any other failure in this stage, such as a write error, becomes
                                // UndefinedError; since no response is pending, this Set is what
                                // releases the caller.
                                System.Diagnostics.Trace.WriteLine(ex);

                                result.Error = (int)WaveApiResultError.UndefinedError;
                                result.ErrorMessage = ex.Message;

                                allDone.Set();
                            }
                        }, request).AsyncWaitHandle,
                        (object state, bool timedOut) =>
                        {
                            {
                                // The outer registration sees timedOut false as soon as the
                                // request stream is granted, so it only acts when getting the
                                // stream takes longer than ConnectionTimeout.
                                if (timedOut)
                                {
                                    HttpWebRequest my_req = state as HttpWebRequest;

                                    // Written before Abort so that the stream callback, which only
                                    // signals on RequestCanceled, leaves them unchanged.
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

            // No limit on this wait; each stage has its own watchdog that signals on timeout.
            allDone.WaitOne();
            request = null;

            return result;
        }

        /// <summary>
        /// Remove the specified Event Rule Asynchronously
        /// </summary>
        /// <param name="resourceId">Unique identifier of Event Rule to remove - event_rule_id</param>
        /// <returns>Execution result with error status</returns>
        public async Task<EventRulesResult> removeEventRuleAsync(string resourceId)
        {
            EventRulesResult result = new EventRulesResult();

            string uriPath = "ec2/removeEventRule";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // the object  for request body
            string strReqData = "";
            strReqData = "";
            strReqData = string.Format("\"id\":{0}", JsonConvert.ToString(resourceId));
            // Produces the same body as the blocking method, e.g. {"id":"abc"}.
            strReqData = "{" + strReqData + "}";

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);

            // Handler and client are created for this call only and disposed before returning.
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

                // StringContent with UTF-8 sends the header "application/json; charset=utf-8".
                StringContent content = new StringContent(strReqData, Encoding.UTF8, "application/json");
                // EnsureSuccessStatusCode turns a non-2xx reply into HttpRequestException carrying
                // the status number in its message.
                HttpResponseMessage response = (await client.PostAsync(uriBuilder.ToString(), content)).EnsureSuccessStatusCode();

                // Server is a header collection; ToString() rebuilds its text.
                var server = response.Headers.Server;
                if (server != null)
                {
                    result.Server = server.ToString();
                }

                // Awaited, so a read failure arrives as its own exception type rather than wrapped
                // in AggregateException.
                var json = await response.Content.ReadAsStringAsync();

                // A parse exception falls to the general catch as UndefinedError.
                result.Response = Utility.FromJson<EventRuleIdParam>(json);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // The HResult is a starting value that the inner exception and the scan below may
                // replace.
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

                // The first enum value between 200 and 505 whose digits occur in the message
                // becomes Error, e.g. "404" in the text gives 404 if the enum defines it.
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
                // An elapsed HttpClient.Timeout shows up as TaskCanceledException and is reported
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

            // Reached after every catch, since none rethrows; the handler is disposed with the
            // client.
            client.Dispose();
            return result;
        }
    }
}
