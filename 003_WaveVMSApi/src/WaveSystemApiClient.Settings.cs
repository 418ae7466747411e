/*
 * Reads the system settings from ec2/getSettings?format=json as a getSettingDto array in four
 * ways: getSettings with BeginGetResponse and a thread-pool watchdog, getSettingsRequest with a
 * synchronous GetResponse, getSettingsClient with a blocking HttpClient call, and getSettingsAsync
 * with an awaited HttpClient call. Each wraps its request in the same retry loop: when an attempt
 * ends with the Unauthorized error code, it flips the client's AuthType between Basic and Bearer
 * and tries once more, and any other outcome, success included, ends the loop. The flipped
 * AuthType stays on the client after the method returns, whether or not the retry succeeded. Error
 * and ErrorMessage are reset to 0 and "OK" before each attempt.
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
        /// Get all base system settings
        /// </summary>
        /// <returns>Base system settings or error status</returns>
        public getSettingsResult getSettings()
        {
            // Reused across attempts; each attempt resets its status fields before sending.
            getSettingsResult result = new getSettingsResult();

            string method = "GET";
            string uriPath = "ec2/getSettings";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            dicQuery.Add("format", "json");

            if (dicQuery.Count() > 0)
            {
                // The single entry gives the query "?format=json".
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));

            // No leading slash, so the path is appended after the last '/' of the base address.
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // Built once outside the loop; each attempt creates a fresh request from it, because
            // an HttpWebRequest can be sent only once.
            UriBuilder uriBuilder = new UriBuilder(uri);

            // form request
            for (int nErrorCount = 0; nErrorCount < 3; nErrorCount++)
            {
                // This reset makes success visible as Error 0, and since 0 is not Unauthorized,
                // success is what ends the loop through the final else.
                result.Error = 0;
                result.ErrorMessage = "OK";
                var request = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
                request.Method = method;
                request.Credentials = CredentialCache.DefaultCredentials;

                request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
                // These timeouts do not bound BeginGetResponse; the registered wait below does.
                request.Timeout = ConnectionTimeout;
                request.ContinueTimeout = ConnectionTimeout;
                request.ReadWriteTimeout = ConnectionTimeout;
                request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
                // Asks the server for a JSON reply.
                request.Accept = "application/json";
                // GetAuthScheme() is called again on each attempt, so a retry uses whatever scheme
                // it returns after AuthType has been flipped.
                request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                // A new event per attempt, so a signal from an earlier attempt cannot release this
                // one.
                var allDone = new ManualResetEvent(false);

                // The watchdog waits ConnectionTimeout, e.g. 5000 ms, before aborting the
                // attempt's request.
                ThreadPool.RegisterWaitForSingleObject(
                            request.BeginGetResponse(asyncResult =>
                            {
                                // The attempt's request comes back through AsyncState.
                                var r = (HttpWebRequest)asyncResult.AsyncState;
                                try
                                {
                                    // HTTP error statuses and an abort surface here as
                                    // WebException.
                                    using (HttpWebResponse resp = (HttpWebResponse)r.EndGetResponse(asyncResult))
                                    {

                                        using (var stream = resp.GetResponseStream())
                                        {
                                            // Taken before the body so Server survives a parse
                                            // failure.
                                            result.Server = resp.Headers["Server"];
                                            using (var reader = new System.IO.StreamReader(stream))
                                            {

                                                string json = reader.ReadToEnd();

                                                // The reply must be a JSON array of settings; a
                                                // parse exception ends as UndefinedError.
                                                result.Response = Utility.FromJson<getSettingDto[]>(json);
                                            }
                                        }
                                        resp.Close();
                                    }
                                }
                                catch (WebException ex)
                                {
                                    System.Diagnostics.Trace.WriteLine(ex);
                                    // A rejected reply with status 401 stores 401 in Error; that
                                    // value is what the Unauthorized test after the wait compares
                                    // against.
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
                                        // WebExceptionStatus and end the loop.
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

                                // Every path through the callback signals, including after an
                                // abort.
                                allDone.Set();
                            }, request).AsyncWaitHandle,
                            (object state, bool timedOut) =>
                            {
                                {
                                    // Fires only when the response handle stays unsignalled for
                                    // ConnectionTimeout.
                                    if (timedOut)
                                    {
                                        HttpWebRequest my_req = state as HttpWebRequest;

                                        // Written before Abort so the aborted callback's
                                        // RequestCanceled branch keeps them; a timeout then ends
                                        // the loop without a retry.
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
                            ConnectionTimeout,
                            true);


                // Unbounded; the response callback or the watchdog always signals this attempt's
                // event.
                allDone.WaitOne();
                request = null;

                // For a client starting with Bearer: attempt 0 ends Unauthorized, AuthType becomes
                // Basic and attempt 1 runs; success there leaves Error 0 and the else breaks,
                // while another Unauthorized breaks at once, so at most two requests go out. With
                // an AuthType other than Basic or Bearer neither branch runs, and an Unauthorized
                // result repeats the same request until the three iterations are used.
                if (result.Error == (int)WaveApiResultError.Unauthorized)
                {
                    // Retry A LOOP with Another authorization
                    // in that case we can request server as many times as wanted, 
                    // but for first time can define Authorization with Basic to increase speed
                    // Just swap authorization keys to work under both users -----

                    if (AuthType == "Basic")
                    {
                        // Only the first attempt may switch; a second Unauthorized means neither
                        // scheme was accepted.
                        if (nErrorCount == 0)
                        {
                            AuthType = "Bearer";    // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (AuthType == "Bearer")
                    {
                        if (nErrorCount == 0)
                        {
                            AuthType = "Basic";   // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                else
                {
                    // if we have another error - Internal, Timeout, etc, - no sense to repeat?
                    break;
                }
            }

            // Holds the outcome of the last attempt made.
            return result;

        }

        /// <summary>
        /// Get all base system settings
        /// </summary>
        /// <returns>Base system settings or error status</returns>
        public getSettingsResult getSettingsRequest()
        {
            getSettingsResult result = new getSettingsResult();

            // WebRequestMethods.Http.Get is the constant "GET".
            string method = WebRequestMethods.Http.Get;
            string uriPath = "ec2/getSettings";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            dicQuery.Add("format", "json");

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));

            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // Shared by all attempts; each one creates its own request from it.
            UriBuilder uriBuilder = new UriBuilder(uri);

            // form request
            for (int nErrorCount = 0; nErrorCount < 3; nErrorCount++)
            {
                // Same per-attempt reset as getSettings, so a clean retry reports 0 and "OK".
                result.Error = 0;
                result.ErrorMessage = "OK";
                // A fresh request per attempt, since an HttpWebRequest cannot be sent twice.
                var request = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
                request.Method = method;
                request.Credentials = CredentialCache.DefaultCredentials;

                request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
                // Here Timeout applies directly, because GetResponse below is synchronous; no
                // watchdog or event is needed.
                request.Timeout = ConnectionTimeout;
                request.ContinueTimeout = ConnectionTimeout;
                request.ReadWriteTimeout = ConnectionTimeout;
                request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
                request.Accept = "application/json";
                // Built anew on each attempt from the current scheme and parameter.
                request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                try
                {
                    // Blocks the calling thread; an HTTP error status or a timeout arrives as
                    // WebException.
                    HttpWebResponse resp = (HttpWebResponse)request.GetResponse();
                    using (var stream = resp.GetResponseStream())
                    {
                        // Read before the body so it is kept if parsing fails.
                        result.Server = resp.Headers["Server"];
                        using (var reader = new System.IO.StreamReader(stream))
                        {

                            string json = reader.ReadToEnd();

                            // The reply must be a JSON array; a parse exception becomes
                            // UndefinedError.
                            result.Response = Utility.FromJson<getSettingDto[]>(json);
                        }
                    }
                    resp.Close();
                }
                catch (WebException ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                    // A 401 reply stores 401, which the Unauthorized test below uses to decide on
                    // a retry.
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
                        // The request was cancelled by Abort
                    }
                    else
                    {
                        // A synchronous timeout lands here and stores the numeric
                        // WebExceptionStatus rather than WaveApiResultError.Timeout.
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

                request = null;

                // Same switch rule as getSettings: one scheme flip after a first Unauthorized,
                // then stop on any further result.
                if (result.Error == (int)WaveApiResultError.Unauthorized)
                {
                    // Retry A LOOP with Another authorization
                    // in that case we can request server as many times as wanted, 
                    // but for first time can define Authorization with Basic to increase speed
                    // Just swap authorization keys to work under both users -----

                    if (AuthType == "Basic")
                    {
                        if (nErrorCount == 0)
                        {
                            AuthType = "Bearer";    // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (AuthType == "Bearer")
                    {
                        if (nErrorCount == 0)
                        {
                            AuthType = "Basic";   // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                else
                {
                    // if we have another error - Internal, Timeout, etc, - no sense to repeat?
                    break;
                }
            }



            // Returns the last attempt's outcome.
            return result;

        }




        /// <summary>
        /// Get all base system settings
        /// </summary>
        /// <returns>Base system settings or error status</returns>
        public getSettingsResult getSettingsClient()
        {
            getSettingsResult result = new getSettingsResult();

            string uriPath = "ec2/getSettings";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            dicQuery.Add("format", "json");

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);
            Uri uri = new Uri(uriBase, uriAPI);

            // Shared by the attempts; each builds its own client.
            UriBuilder uriBuilder = new UriBuilder(uri);

            // form request
            for (int nErrorCount = 0; nErrorCount < 3; nErrorCount++)
            {
                result.Error = 0;
                result.ErrorMessage = "OK";
                // Handler and client are created per attempt and disposed at its end, so a retry
                // starts with fresh default headers.
                HttpClientHandler httpClientHandler = new HttpClientHandler();
                httpClientHandler.UseDefaultCredentials = true;
                httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;

                var client = new HttpClient(httpClientHandler);
                try
                {

                    // Asks for a JSON reply.
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                    // Rebuilt each attempt, so a flipped AuthType can take effect on the retry.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                    // ConnectionTimeout in milliseconds.
                    client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);

                    // GetResult throws a failure unwrapped, so it reaches the HttpRequestException
                    // or TaskCanceledException branch.
                    Task<HttpResponseMessage> allDone = client.GetAsync(uriBuilder.ToString());

                    // Blocks the calling thread until the response headers arrive;
                    // EnsureSuccessStatusCode then throws HttpRequestException for a non-2xx
                    // reply.
                    HttpResponseMessage response = allDone.GetAwaiter().GetResult().EnsureSuccessStatusCode();


                    var server = response.Headers.Server;
                    if (server != null)
                    {
                        // ToString() rebuilds the Server header text.
                        result.Server = server.ToString();
                    }

                    // .Result blocks on the body read; a failure there is wrapped in
                    // AggregateException and reaches the general catch as UndefinedError.
                    var content = response.Content.ReadAsStringAsync().Result;

                    result.Response = Utility.FromJson<getSettingDto[]>(content);
                    // Disposes the response message, which is the same object that
                    // EnsureSuccessStatusCode returned as response.
                    allDone.Result.Dispose();
                }
                catch (HttpRequestException ex)
                {
                    Trace.WriteLine(ex);
                    // The HResult is a starting value; the inner exception and the scan below may
                    // replace it.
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


                    // This scan is what lets a rejected reply reach the Unauthorized retry below,
                    // because the status number has to appear in the exception message and match
                    // an enum value between 200 and 505.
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
                    // An elapsed HttpClient.Timeout arrives as TaskCanceledException; Timeout is
                    // not Unauthorized, so it ends the loop.
                    Trace.WriteLine(ex);
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                }
                catch (Exception ex)
                {
                    // Any other failure becomes UndefinedError and ends the loop.
                    Trace.WriteLine(ex);
                    result.Error = (int)WaveApiResultError.UndefinedError;
                    result.ErrorMessage = ex.Message;
                }

                // Disposed on every path before the retry decision, since no catch rethrows.
                client.Dispose();
                client = null;

                // Same one-flip retry rule as getSettings.
                if (result.Error == (int)WaveApiResultError.Unauthorized)
                {
                    // Retry A LOOP with Another authorization
                    // in that case we can request server as many times as wanted, 
                    // but for first time can define Authorization with Basic to increase speed
                    // Just swap authorization keys to work under both users -----

                    if (AuthType == "Basic")
                    {
                        if (nErrorCount == 0)
                        {
                            AuthType = "Bearer";    // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (AuthType == "Bearer")
                    {
                        if (nErrorCount == 0)
                        {
                            AuthType = "Basic";   // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                else
                {
                    // if we have another error - Internal, Timeout, etc, - no sense to repeat?
                    break;
                }
            }

            return result;

        }
        /// <summary>
        /// Get all base system settings Asynchronously
        /// </summary>
        /// <returns>Base system settings or error status</returns>
        public async Task<getSettingsResult> getSettingsAsync()
        {
            getSettingsResult result = new getSettingsResult();

            string uriPath = "ec2/getSettings";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            dicQuery.Add("format", "json");

            if (dicQuery.Count() > 0)
            {
                queryParams += "?" + string.Join("&", dicQuery.Select(x => { return (x.Key + "=" + x.Value); }));
            }

            // form URL
            Uri uriBase = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri uriAPI = new Uri(uriPath + queryParams, UriKind.Relative);

            Uri uri = new Uri(uriBase, uriAPI);
            UriBuilder uriBuilder = new UriBuilder(uri);


            // form request
            int nErrorCount = 0;
            // A while loop with the increment at the bottom; every break skips the increment,
            // which does no harm because the loop ends there.
            while (nErrorCount < 3)     // must be 0 to 2
            {
                result.Error = 0;
                result.ErrorMessage = "OK";
                // Handler and client are per attempt, disposed before the retry decision.
                HttpClientHandler httpClientHandler = new HttpClientHandler();
                httpClientHandler.UseDefaultCredentials = true;
                httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;

                var client = new HttpClient(httpClientHandler);
                try
                {

                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                    // Rebuilt on each attempt so a switched scheme is used on the retry.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                    // ConnectionTimeout in milliseconds.
                    client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);

                    // Awaited, so the calling thread is free meanwhile; EnsureSuccessStatusCode
                    // turns a non-2xx reply into HttpRequestException.
                    HttpResponseMessage response = (await client.GetAsync(uriBuilder.ToString())).EnsureSuccessStatusCode();

                    var server = response.Headers.Server;
                    if (server != null)
                    {
                        result.Server = server.ToString();
                    }

                    // .Result blocks on the body read; a failure there arrives wrapped in
                    // AggregateException and lands in the general catch.
                    var content = response.Content.ReadAsStringAsync().Result;

                    result.Response = Utility.FromJson<getSettingDto[]>(content);
                }
                catch (HttpRequestException ex)
                {
                    Trace.WriteLine(ex);
                    // Starting value; the inner exception and the status scan can replace it.
                    result.Error = ex.HResult;
                    result.ErrorMessage = ex.Message;

                    if (ex.InnerException != null)
                    {
                        result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;

                        if (ex.InnerException.HResult == -2146233029)
                        {
                            result.Error = (int)WaveApiResultError.Timeout;
                        }
                        // all other result.Error stay what they were - exception's code
                    }


                    // A rejected reply becomes the Unauthorized code only through this scan, when
                    // its status number appears in the message.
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
                    // A timeout is not Unauthorized, so it ends the loop without a retry.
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

                client.Dispose();
                client = null;

                // Same one-flip retry rule as getSettings.
                if (result.Error == (int)WaveApiResultError.Unauthorized)
                {
                    // Retry A LOOP with Another authorization
                    // in that case we can request server as many times as wanted, 
                    // but for first time can define Authorization with Basic to increase speed
                    // Just swap authorization keys to work under both users -----

                    if (AuthType == "Basic")
                    {
                        if (nErrorCount == 0)
                        {
                            AuthType = "Bearer";    // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (AuthType == "Bearer")
                    {
                        if (nErrorCount == 0)
                        {
                            AuthType = "Basic";   // try opposite
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                else
                {
                    // if we have another error - Internal, Timeout, etc, - no sense to repeat?
                    break;
                }

                // Reached only after an Unauthorized attempt that switched the scheme, or when
                // AuthType is neither Basic nor Bearer.
                ++nErrorCount;
            }

            // Returns the last attempt's outcome.
            return result;
        }

    }
}
