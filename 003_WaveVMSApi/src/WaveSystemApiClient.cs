/*
 * Reads event rules from ec2/getEventRules, one rule when an id is given or all of them when it is
 * blank, and returns them as a getEventRuleDto array with the Server header. getEventRules starts
 * BeginGetResponse and blocks on a ManualResetEvent that the response callback or a thread-pool
 * watchdog of twice ConnectionTimeout signals, then removes the watchdog registration.
 * getEventRulesAsync uses a per-call HttpClient limited by ConnectionTimeout. Both report failures
 * in Error and ErrorMessage, preferring the HTTP status code when the server answered.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace WaveVMSApi
{
    public partial class WaveSystemApiClient
    {
        /// <summary>
        /// The method lets you get event rules by Id
        /// </summary>
        /// <param name="ruleId">Event rule id to return. If not specified returns all rules</param>
        /// <returns>List of rule or error status</returns>
        public getEventRulesResult getEventRules(string ruleId)
        {
            // Shared with the callbacks below and read by the caller after the wait.
            getEventRulesResult result = new getEventRulesResult();

            string method = "GET";
            string uriPath = "ec2/getEventRules";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            // A null, empty or whitespace id sends no query, giving the bare path; any other id
            // yields "?id=<ruleId>".
            if (!string.IsNullOrWhiteSpace(ruleId))
            {
                dicQuery.Add("id", ruleId);
            }

            if (dicQuery.Count() > 0)
            {
                // The id is inserted as given, with no percent-encoding.
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));

            // No leading slash, so the path is appended after the last '/' of the base address.
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // form request
            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;

            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // These timeouts do not bound BeginGetResponse; the registered wait does.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // Scheme and parameter are read once, before the request starts.
            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // Set by whichever callback finishes first; a second Set after an abort has no effect.
            var allDone = new ManualResetEvent(false);

            // The watchdog waits ConnectionTimeout * 2, e.g. 8000 ms for 4000, and runs once; the
            // returned registration is kept so it can be removed after the wait.
            var registeredWait = ThreadPool.RegisterWaitForSingleObject(
                        request.BeginGetResponse(asyncResult =>
                        {
                            // The request comes back through AsyncState.
                            var r = (HttpWebRequest)asyncResult.AsyncState;
                            try
                            {
                                // HTTP error statuses and an abort surface as WebException.
                                using (HttpWebResponse resp = (HttpWebResponse)r.EndGetResponse(asyncResult))
                                {

                                    using (var stream = resp.GetResponseStream())
                                    {
                                        // Taken before the body is read, so Server survives a
                                        // parse failure.
                                        result.Server = resp.Headers["Server"];
                                        using (var reader = new System.IO.StreamReader(stream))
                                        {

                                            string json = reader.ReadToEnd();

                                            // The reply must be a JSON array, even for a single
                                            // rule; a parse exception ends as UndefinedError.
                                            result.Response = Utility.FromJson<getEventRuleDto[]>(json);
                                        }
                                    }
                                    resp.Close();
                                }
                            }
                            catch (WebException ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex);
                                // An HTTP error reply stores its status code, e.g. 404, in place
                                // of the WebExceptionStatus value first stored.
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
                                    // Without an HTTP response the numeric WebExceptionStatus is
                                    // kept.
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

                            // Every path through the callback ends here, so the caller is released
                            // after success, error or abort.
                            allDone.Set();
                        }, request).AsyncWaitHandle,
                        (object state, bool timedOut) =>
                        {
                            {
                                // Fires only if the response handle stays unsignalled for the full
                                // doubled interval.
                                if (timedOut)
                                {
                                    HttpWebRequest my_req = state as HttpWebRequest;

                                    // Written before Abort so the callback's RequestCanceled
                                    // branch keeps them.
                                    result.Error = (int)WaveApiResultError.Timeout;
                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                    if (my_req != null)
                                    {
                                        // Abort completes the pending request with
                                        // RequestCanceled.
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
                        ConnectionTimeout * 2,
                        true);


            // Unbounded; the response callback or the watchdog always signals.
            allDone.WaitOne();
            // Removes the watchdog registration; null means no handle is signalled on removal.
            registeredWait.Unregister(null);
            request = null;

            return result;

        }

        /// <summary>
        /// The method lets you get event rules by Id Asynchronously
        /// </summary>
        /// <param name="ruleId">Event rule id to return. If not specified returns all rules</param>
        /// <returns>List of rule or error status</returns>
        public async Task<getEventRulesResult> getEventRulesAsync(string ruleId)
        {
            getEventRulesResult result = new getEventRulesResult();

            string uriPath = "ec2/getEventRules";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            // A blank id leaves the query out, so all rules are requested.
            if (!string.IsNullOrWhiteSpace(ruleId))
            {
                dicQuery.Add("id", ruleId);
            }

            if (dicQuery.Count() > 0)
            {
                // The id goes into the query without percent-encoding.
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            // Certificate acceptance is delegated to Utility.ServerCertificateCustomValidation.
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;


            // form request
            var client = new HttpClient(httpClientHandler);
            try
            {

                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // ConnectionTimeout in milliseconds.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);

                // EnsureSuccessStatusCode turns a non-2xx reply into HttpRequestException with the
                // status number in its message.
                HttpResponseMessage response = (await client.GetAsync(uriBuilder.ToString())).EnsureSuccessStatusCode();

                var server = response.Headers.Server;
                if (server != null)
                {
                    result.Server = server.ToString();
                }

                // .Result blocks on the body read; a failure there is wrapped in
                // AggregateException and lands in the general catch.
                var content = response.Content.ReadAsStringAsync().Result;

                // A parse exception falls to the general catch as UndefinedError.
                result.Response = Utility.FromJson<getEventRuleDto[]>(content);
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
