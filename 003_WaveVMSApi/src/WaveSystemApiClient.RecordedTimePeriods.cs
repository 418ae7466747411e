/*
 * Asks ec2/recordedTimePeriods for the archive intervals of one camera, optionally limited by
 * start time, end time and a filter, and returns the parsed getRecordedTimePeriodsResponse
 * together with the server's own error code and text. Here every query value is percent-escaped,
 * and null values become empty strings. getRecordedTimePeriods starts the request on the thread
 * pool and blocks until the response callback or a watchdog of twice ConnectionTimeout signals;
 * getRecordedTimePeriodsAsync awaits HttpClient. In both, a successful HTTP reply still copies
 * error and errorString from the body into the result, so callers must check Error even after a
 * 200.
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
            /// Get a list of the archive time periods for a camera.
            /// The time periods are calculated from all arm servers where the camera is recording.
            /// </summary>
            /// <param name="startTime">Earliest timestamp to get information for. If omitted, then from earliest record. If specified in UTC then the suffix ‘Z’ is required or use ‘format=json’ option</param>
            /// <param name="endTime">Latest timestamp to get information for. If omitted, then to latest record</param>
            /// <param name="cameraId">Unique identifier of camera resource - camera_id</param>
            /// <param name="filter">Filter:  POSIX extended regular expression (optional)</param>
            /// <returns>List of recorded time periods or error status</returns>
            public getRecordedTimePeriodsResult getRecordedTimePeriods(
                                           string cameraId,
                                    DateTime? startTime = null,
                                      DateTime? endTime = null,
                                           string filter = null
                                                 )
            {
                // Shared with the response callback and the watchdog, which write into it from
                // pool threads.
                getRecordedTimePeriodsResult result = new getRecordedTimePeriodsResult();

                string method = "GET";
                string uriPath = "ec2/recordedTimePeriods";
                string queryParams = "";

                var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
                // cameraId is always sent; a null id still produces the key, as "cameraId=",
                // because escaping turns null into an empty string.
                dicQuery.Add("cameraId", cameraId);
                if (startTime != null)
                {
                    // The "o" round-trip format keeps the DateTime Kind: UTC values end in Z,
                    // local values carry an offset such as +02:00, and Unspecified values carry
                    // neither, so the caller's Kind decides how the server reads the time.
                    dicQuery.Add("startTime", startTime.Value.ToString("o"));
                }
                if (endTime != null)
                {
                    dicQuery.Add("endTime", endTime.Value.ToString("o"));
                }

                // A null, empty or whitespace-only filter is left out rather than sent empty.
                if (!string.IsNullOrWhiteSpace(filter))
                {
                    // The regular expression is escaped with the other values below, so
                    // characters such as '&', '+' or '#' stay in it.
                    dicQuery.Add("filter", filter);
                }

                // format=json is always added, so the dictionary is never empty and the Count test
                // below always passes.
                dicQuery.Add("format", "json");

                if (dicQuery.Count() > 0)
                {
                    // EscapeDataString percent-encodes reserved characters, so ':' becomes %3A and
                    // the '+' of a local offset becomes %2B instead of being read as a space; with
                    // only a camera id "abc" the query is "?cameraId=abc&format=json".
                    queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + Uri.EscapeDataString(x.Value ?? "")); }));
                }

                // form URL
                Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));

                // The path has no leading slash, so it is appended after the last '/' of the base
                // address.
                Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
                Uri uri = new Uri(uriBase, uriAPI);

                // form request
                var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
                request.Method = method;
                request.Credentials = CredentialCache.DefaultCredentials;

                request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
                // Timeout does not limit BeginGetResponse; the registered wait below does.
                request.Timeout = ConnectionTimeout;
                request.ContinueTimeout = ConnectionTimeout;
                request.ReadWriteTimeout = ConnectionTimeout;
                request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
                request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                // Set by the response callback or by the watchdog; the caller waits on it without
                // limit.
                var allDone = new ManualResetEvent(false);

                // The watchdog waits ConnectionTimeout * 2 milliseconds, e.g. 6000 ms for a
                // ConnectionTimeout of 3000, before aborting the request.
                ThreadPool.RegisterWaitForSingleObject(
                            request.BeginGetResponse(asyncResult =>
                            {
                                var r = (HttpWebRequest)asyncResult.AsyncState;
                                try
                                {
                                    // HTTP error statuses and an abort both arrive here as
                                    // WebException from EndGetResponse.
                                    using (HttpWebResponse resp = (HttpWebResponse)r.EndGetResponse(asyncResult))
                                    {

                                        using (var stream = resp.GetResponseStream())
                                        {
                                            // Read before the body so that Server is kept even if
                                            // parsing fails.
                                            result.Server = resp.Headers["Server"];
                                            using (var reader = new System.IO.StreamReader(stream))
                                            {

                                                string json = reader.ReadToEnd();

                                            // The server's error and errorString overwrite Error
                                            // and ErrorMessage even on HTTP success; if parsing
                                            // yields null, dereferencing Response throws and the
                                            // general catch reports UndefinedError.
                                            result.Response = Utility.FromJson<getRecordedTimePeriodsResponse>(json);
                                            result.Error = result.Response.error;
                                            result.ErrorMessage = result.Response.errorString;
                                            }
                                        }
                                        resp.Close();
                                    }
                                }
                                catch (WebException ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex);
                                    // For an HTTP error reply the status code, e.g. 404, replaces
                                    // the WebExceptionStatus value stored first, and the error
                                    // response is closed.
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

                                // Every path through the callback ends here, so a completed or
                                // aborted request always releases the caller.
                                allDone.Set();
                            }, request).AsyncWaitHandle,
                            (object state, bool timedOut) =>
                            {
                            {
                                    // Fires only if the response handle stays unsignalled for the
                                    // whole registered interval.
                                    if (timedOut)
                                    {
                                        HttpWebRequest my_req = state as HttpWebRequest;

                                        // Written before Abort, so the RequestCanceled branch of
                                        // the callback leaves them in place.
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
                            request,
                            ConnectionTimeout * 2,
                            true);


                // Waits without limit; the watchdog guarantees a signal when the response does not
                // come.
                allDone.WaitOne();
                request = null;

                return result;
            }

        /// <summary>
        /// Get a list of the archive time periods for a camera A synchronously.
        /// The time periods are calculated from all arm servers where the camera is recording.
        /// </summary>
        /// <param name="startTime">Earliest timestamp to get information for. If omitted, then from earliest record. If specified in UTC then the suffix ‘Z’ is required or use ‘format=json’ option</param>
        /// <param name="endTime">Latest timestamp to get information for. If omitted, then to latest record</param>
        /// <param name="cameraId">Unique identifier of camera resource - camera_id</param>
        /// <param name="filter">Filter:  POSIX extended regular expression (optional)</param>
        /// <returns>List of recorded time periods or error status</returns>
        public async Task<getRecordedTimePeriodsResult> getRecordedTimePeriodsAsync(
                                                       string cameraId,
                                                DateTime? startTime = null,
                                                  DateTime? endTime = null,
                                                       string filter = null
                                                                    )
        {
            getRecordedTimePeriodsResult result = new getRecordedTimePeriodsResult();

            string uriPath = "ec2/recordedTimePeriods";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            dicQuery.Add("cameraId", cameraId);
            if (startTime != null)
            {
                // Same round-trip formatting as the blocking method, so the Kind of each DateTime
                // again decides whether Z or an offset is sent.
                dicQuery.Add("startTime", startTime.Value.ToString("o"));
            }
            if (endTime != null)
            {
                dicQuery.Add("endTime", endTime.Value.ToString("o"));
            }

            if (!string.IsNullOrWhiteSpace(filter))
            {
                // Escaping below keeps regular-expression characters intact, e.g. a filter "a|b"
                // is sent as a%7Cb.
                dicQuery.Add("filter", filter);
            }

            dicQuery.Add("format", "json");

            if (dicQuery.Count() > 0)
            {
                // Each value is escaped and a null becomes empty; e.g. a camera id with a space,
                // "cam 1", goes out as cam%201.
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + Uri.EscapeDataString(x.Value ?? "")); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            // Certificate acceptance is delegated to Utility.ServerCertificateCustomValidation for
            // this handler.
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
                // AggregateException and lands in the general catch as UndefinedError.
                var content = response.Content.ReadAsStringAsync().Result;

                // As in the blocking method, the body's error and errorString replace the status
                // even after an HTTP success; a null parse result throws here and is caught as
                // UndefinedError.
                result.Response = Utility.FromJson<getRecordedTimePeriodsResponse>(content);
                result.Error = result.Response.error;
                result.ErrorMessage = result.Response.errorString;
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Starts from the HResult; the inner exception and the scan below can refine it.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;

                    // Only this exact inner HResult is turned into the Timeout code.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                    // all other result.Error stay what they were - exception's code
                }

                // The first enum value between 200 and 505 whose digits appear in the combined
                // message becomes Error, which can also override a Timeout set just above.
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

            // Runs after every catch because none rethrows; the client also disposes its handler.
            client.Dispose();
            return result;
        }
    }
}
