/*
 * Fetches the full system description from ec2/getFullInfo with format=json and returns it in a
 * getFullInfoResult, either blocking (getFullInfo) or as a task (getFullInfoAsync). Both build the
 * address from UriScheme and HostAddress and send an Authorization header made from
 * GetAuthScheme() and GetAuthorizationParam(). Failures met while the request runs are reported in
 * Error and ErrorMessage instead of being thrown. The blocking form starts the request on the
 * thread pool and parks the caller on a ManualResetEvent until the response callback or a timeout
 * watchdog has filled the shared result and signalled. The task form relies on HttpClient and its
 * Timeout, and maps exceptions to the same error fields.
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
        /// The method retrieves the full system details - all system objects.
        /// Including information on the cameras, storages (local and remote), servers,  users, user groups,  layouts, videowalls
        /// </summary>
        /// <returns>List of all system objects or error status</returns>
        public getFullInfoResult getFullInfo()
        {
            // One result object is shared with both callbacks below; they write into it from pool
            // threads, and the caller reads it only after allDone has been signalled.
            getFullInfoResult result = new getFullInfoResult();

            string method = "GET";
            string uriPath = "ec2/getFullInfo";
            string queryParams = "";

            var dicQuery = new System.Collections.Generic.Dictionary<string, string>();
            dicQuery.Add("format", "json");

            // With its single entry the query becomes "?format=json"; entries are joined with '&'
            // and not escaped, so keys and values must already be safe to place in a URL.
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

            // Certificate acceptance for this request is decided by
            // Utility.RemoteCertificateValidationCallback.
            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // Timeout governs only synchronous GetResponse calls, so the asynchronous
            // BeginGetResponse below needs the thread-pool watchdog; ReadWriteTimeout still limits
            // each read from the response stream inside the callback.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // The header value is the scheme and the parameter joined by one space, such as
            // "Bearer <token>", computed once before the request starts.
            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
            // Compressed replies are inflated before the StreamReader sees them, so the JSON
            // parser always receives plain text.
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            // Starts unsignalled and is set by whichever callback finishes first; a second Set
            // after an abort does no harm on a ManualResetEvent.
            var allDone = new ManualResetEvent(false);

            // BeginGetResponse returns at once; its AsyncWaitHandle is registered so the second
            // lambda runs exactly once (executeOnlyOnce is true), either when the response arrives
            // (timedOut false) or after ConnectionTimeout * 2 milliseconds, e.g. 10000 ms for a
            // ConnectionTimeout of 5000. The request is passed as state to both lambdas.
            var registeredWait = ThreadPool.RegisterWaitForSingleObject(
                        request.BeginGetResponse(asyncResult =>
                        {
                            // AsyncState is the request handed to BeginGetResponse as its state
                            // argument.
                            var r = (HttpWebRequest)asyncResult.AsyncState;
                            try
                            {
                                // EndGetResponse throws WebException both for HTTP error statuses
                                // and for a request aborted by the watchdog, which sends control
                                // to the catch blocks below.
                                using (HttpWebResponse resp = (HttpWebResponse)r.EndGetResponse(asyncResult))
                                {

                                    using (var stream = resp.GetResponseStream())
                                    {
                                        using (var reader = new System.IO.StreamReader(stream))
                                        {

                                            string json = reader.ReadToEnd();

                                            // The whole body is parsed into getFullInfoResponse;
                                            // anything thrown while parsing falls to the general
                                            // catch and is reported as UndefinedError.
                                            result.Response = Utility.FromJson<getFullInfoResponse>(json);
                                        }
                                    }
                                    resp.Close();
                                }
                            }
                            catch (WebException ex)
                            {
                                System.Diagnostics.Trace.WriteLine(ex);
                                // For an HTTP error status the numeric status code replaces the
                                // WebExceptionStatus value stored first, e.g. a 404 reply leaves
                                // Error = 404 with the exception text as ErrorMessage; closing
                                // ex.Response releases its connection.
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
                                    // Any other status, such as a failed name lookup or refused
                                    // connection, stores the numeric WebExceptionStatus value
                                    // itself.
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

                            // Reached on every path through the callback, including after an
                            // abort, so the caller is released even when the watchdog did not
                            // fire.
                            allDone.Set();
                        }, request).AsyncWaitHandle,
                        (object state, bool timedOut) =>
                        {
                            {
                                // timedOut is true only when the response handle has not signalled
                                // within the registered interval.
                                if (timedOut)
                                {
                                    HttpWebRequest my_req = state as HttpWebRequest;

                                    // The timeout values are written before Abort, so the
                                    // abort-driven callback, whose RequestCanceled branch leaves
                                    // Error untouched, cannot replace them.
                                    result.Error = (int)WaveApiResultError.Timeout;
                                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];

                                    if (my_req != null)
                                    {
                                        // Abort makes the pending BeginGetResponse complete with
                                        // WebExceptionStatus.RequestCanceled.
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


            // Blocks the calling thread; the wait ends because either the response callback or the
            // watchdog signals allDone.
            allDone.WaitOne(); // allow infinite waiting - based on https://learn.microsoft.com/ru-ru/dotnet/api/system.threading.waithandle.waitone?view=netframework-4.8, ConnectionTimeout is milliseconds
            // Removes the watchdog registration once the result is known; passing null means no
            // extra handle is signalled on removal.
            registeredWait.Unregister(null);
            request = null;

            return result;

        }

        /// <summary>
        /// The method retrieves the full system details - all system objects Asynchronously. 
        /// Including information on the cameras, storages (local and remote), servers,  users, user groups,  layouts, videowalls
        /// </summary>
        /// <returns>List of all system objects or error status</returns>
        public async Task<getFullInfoResult> getFullInfoAsync()
        {
            getFullInfoResult result = new getFullInfoResult();

            string uriPath = "ec2/getFullInfo";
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

            // A new handler and client are created for each call and disposed at the end;
            // UseDefaultCredentials offers the process identity to servers that ask for integrated
            // authentication, alongside the explicit Authorization header.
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

                // GetStringAsync throws HttpRequestException for any non-success status, so the
                // body is parsed only after a 2xx reply.
                var content = await client.GetStringAsync(uriBuilder.ToString());

                result.Response = Utility.FromJson<getFullInfoResponse>(content);

            }
            catch (HttpRequestException ex)
            {
                // Error starts as the exception's HResult, and the inner exception's text is
                // appended to the message so the scan below can see it too.
                Trace.WriteLine(ex);
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;

                    // An inner exception with exactly this HResult is reported as the library's
                    // Timeout code; every other inner exception keeps the outer HResult.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                    // all other result.Error stay what they were - exception's code
                }

                // Enum.GetValues lists members in ascending value order, and the first member
                // between 200 and 505 whose number appears anywhere in the combined message
                // becomes Error, e.g. a message containing "404" yields 404 if the enum defines
                // that value. A match here also overrides a Timeout set just above.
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
                // HttpClient reports an elapsed Timeout as TaskCanceledException, which is mapped
                // to the library's Timeout code and its standard message.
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

            // Reached after every catch because none rethrows; disposing the client also disposes
            // the handler it was given.
            client.Dispose();
            return result;
        }
    }
}
