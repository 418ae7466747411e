/*
 * Queries ec2/getlicenses for channel usage and limits and returns the parsed GetLicensesData
 * array together with the Server response header. getLicenses blocks on a ManualResetEvent while a
 * thread-pool watchdog, bounded by ConnectionTimeout, either sees the response callback finish or
 * aborts the request and records a timeout; getLicensesAsync awaits HttpClient instead. No query
 * parameters are sent, so the path goes out bare. Both versions report failures through Error and
 * ErrorMessage, and the HTTP status code takes priority whenever the server answered.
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
        /// The method returns information about currently enabled/used channels and channels limitations for particular system or application, too.
        /// </summary>
        /// <returns>Information about currently enabled/used channels and channels limitations or error status</returns>
        public GetLicensesResult getLicenses()
        {
            // Shared with the callbacks below, which fill it on pool threads before the caller
            // reads it.
            GetLicensesResult result = new GetLicensesResult();

            string method = "GET";
            string uriPath = "ec2/getlicenses";
            string queryParams = "";

            // Left empty, so the Count test is false, no '?' is added, and the address is simply
            // "<scheme>://<host>/ec2/getlicenses".
            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));

            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // form request
            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(uri).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;

            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // This Timeout does not bound the asynchronous BeginGetResponse used below; the
            // registered wait provides that limit.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // The scheme and parameter are read once here, before the request starts.
            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());

            // Captured by both lambdas together with result; the caller reads result only after
            // WaitOne returns.
            var allDone = new ManualResetEvent(false);

            // to wait for this many milliseconds for the call to complete.
            ThreadPool.RegisterWaitForSingleObject(
                        request.BeginGetResponse(asyncResult =>
                        {
                            // The request comes back through AsyncState because it was passed as
                            // the state argument of BeginGetResponse.
                            var r = (HttpWebRequest)asyncResult.AsyncState;
                            try
                            {
                                // EndGetResponse rethrows an HTTP error status or an abort as
                                // WebException.
                                using (HttpWebResponse resp = (HttpWebResponse)r.EndGetResponse(asyncResult))
                                {

                                    using (var stream = resp.GetResponseStream())
                                    {
                                        // Taken before the body is read, so Server is filled even
                                        // when parsing fails afterwards.
                                        result.Server = resp.Headers["Server"];
                                        using (var reader = new System.IO.StreamReader(stream))
                                        {

                                            string json = reader.ReadToEnd();
                                            // The body must be a JSON array; anything
                                            // Utility.FromJson throws ends in the general catch as
                                            // UndefinedError.
                                            result.Licenses = Utility.FromJson<GetLicensesData[]>(json);
                                        }
                                    }
                                    resp.Close();
                                }
                            }
                            catch (WebException ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex);
                                // A rejected reply, e.g. status 401, first stores the
                                // WebExceptionStatus value and then overwrites it with 401 when
                                // the response is an HttpWebResponse.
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
                                    // kept, e.g. for a connection failure.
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

                            // Every path through the callback reaches this Set, so a completed or
                            // aborted request always releases the caller.
                            allDone.Set();
                        }, request).AsyncWaitHandle,
                        (object state, bool timedOut) =>
                        {
                            {
                                // Here the wait equals ConnectionTimeout itself, e.g. 5000 ms, so
                                // the overall limit matches the per-request timeout values set
                                // above.
                                if (timedOut)
                                {
                                    HttpWebRequest my_req = state as HttpWebRequest;

                                    // Written before the abort, so the callback that the abort
                                    // triggers leaves these values in place.
                                    result.Error = (int)WaveApiResultError.Timeout;
                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                    if (my_req != null)
                                    {
                                        // Causes the response callback to take the RequestCanceled
                                        // path, keeping the timeout values set above.
                                        my_req.Abort();
                                    }
                                    // Signals immediately so the caller does not depend on the
                                    // aborted callback; its later Set has no further effect.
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


            // No limit on this wait: the watchdog either observes the completed response or aborts
            // and signals, so one of the two always sets allDone.
            allDone.WaitOne();
            request = null;

            return result;
        }

        /// <summary>
        /// The method returns information about currently enabled/used channels and channels limitations for particular system or application, too A synchronously.
        /// </summary>
        /// <returns>Information about currently enabled/used channels and channels limitations or error status</returns>
        public async Task<GetLicensesResult> getLicensesAsync()
        {
            GetLicensesResult result = new GetLicensesResult();

            string uriPath = "ec2/getlicenses";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);

            // Handler and client live only for this call and are disposed before returning.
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

                // EnsureSuccessStatusCode turns any non-2xx reply into HttpRequestException whose
                // message carries the status number, which the scan in the catch block matches.
                HttpResponseMessage response = (await client.GetAsync(uriBuilder.ToString())).EnsureSuccessStatusCode();

                // Server is a header collection; ToString() joins its entries back into header
                // text.
                var server = response.Headers.Server;
                if (server != null)
                {
                    result.Server = server.ToString();
                }

                // .Result blocks until the body is read, and a failure there arrives wrapped in
                // AggregateException, which only the general catch handles, giving UndefinedError.
                var content = response.Content.ReadAsStringAsync().Result;

                result.Licenses = Utility.FromJson<GetLicensesData[]>(content);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // The HResult is only a starting value; the inner exception and the status-number
                // scan below may replace it.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;

                    // Only an inner exception with exactly this HResult is turned into the Timeout
                    // code.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                    // all other result.Error stay what they were - exception's code
                }

                // First member between 200 and 505, in ascending order, whose number occurs in the
                // message wins; e.g. "Response status code does not indicate success: 403" maps to
                // 403 if the enum defines it.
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
                // An elapsed HttpClient.Timeout surfaces as TaskCanceledException and is reported
                // with the library's Timeout code and message.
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

            // Reached after every catch, since none rethrows.
            client.Dispose();
            return result;
        }
    }
}
