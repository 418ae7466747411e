/*
 * Fetches server records, bookmark records and single device records from a REST host with
 * authenticated HTTP GET requests. Each method returns a result object that holds one of two
 * things: the parsed JSON and the response's Server header, or an error code and message; failures
 * are not thrown. Every method puts its query parameters in a dictionary, joins them into a query
 * string, and resolves path and query against a base URI built from UriScheme and HostAddress. Two
 * transports are used. With HttpClient, the call is either awaited or blocked on, and
 * HttpRequestException text is mapped onto WaveApiResultError codes. With HttpWebRequest and
 * BeginGetResponse, the calling thread blocks on a ManualResetEvent until the completion callback
 * sets it, or until a thread-pool timer aborts the request after ConnectionTimeout milliseconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WaveVMSApi
{
    using static Utility;
    public partial class WaveRESTClient : WaveClient
    {
        /// <summary>
        /// Returns the server list from the "servers" endpoint. Servers is only filled on success,
        /// so callers must check Error and ErrorMessage before using it.
        /// </summary>
        public async Task<GetServerRecordsResult> getServerRecordsAsync()
        {
            // Created before the try so that every catch block writes its error fields into the
            // same object that is returned.
            GetServerRecordsResult result = new GetServerRecordsResult();
            //Form and REST query and send
            string partialUriPath = MakeUriPath("servers");
            string partialUriQuery = "";
            // Only _format is sent here, so the assembled query is always "?_format=JSON".
            Dictionary<string, string> queryParts = new Dictionary<string, string>();
            queryParts.Add("_format", "JSON");
            //assemble query for uri
            if (queryParts.Count() > 0)
                partialUriQuery += "?" + String.Join("&",
                    queryParts.Select(x => x.Key + "=" + x.Value));

            // The Uri(base, relative) constructor resolves the path and query against the
            // scheme-and-host base. UriBuilder is then used only for its ToString when the request
            // is sent.
            Uri baseUri = new Uri($"{UriScheme}{Uri.SchemeDelimiter}{HostAddress}", UriKind.Absolute);
            Uri relativeUri = new Uri($"{partialUriPath}{partialUriQuery}", UriKind.Relative);
            UriBuilder fullUri = new UriBuilder(new Uri(baseUri, relativeUri));

            //Set cert accept call back and setup timeout.
            HttpClientHandler httpClientHandler = new HttpClientHandler()
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation
            };

            // A new handler and client are made for each call. The handler sends the process's
            // default credentials and uses Utility's certificate callback. Disposing the client
            // after the try/catch also disposes this handler.
            HttpClient client = new HttpClient(httpClientHandler);

            try
            {
                //make a http call
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent,
                    RequestConstants.UserAgentValue);
                // The typed header value makes HttpClient send "scheme parameter" as the
                // Authorization header, built from GetAuthScheme and GetAuthorizationParam.
                client.DefaultRequestHeaders.Authorization = new
                    AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // ConnectionTimeout is read as milliseconds. When this time passes, HttpClient
                // cancels the request with a TaskCanceledException, which the second catch reports
                // as a timeout.
                client.Timeout =
                    TimeSpan.FromMilliseconds(ConnectionTimeout);
                // EnsureSuccessStatusCode turns any non-2xx status into an HttpRequestException.
                // Its message includes the numeric status, and the first catch scans that message
                // for the code.
                HttpResponseMessage response = (await client.GetAsync(fullUri.ToString()))
                    .EnsureSuccessStatusCode();

                // The Server Header sometimes contains the software revision, a security issue.
                var serverString = response.Headers.Server;
                // The Server header is optional; result.Server stays unset when the response has
                // none.
                if (serverString != null)
                {
                    // ToString joins the header's product tokens back into one string.
                    result.Server = serverString.ToString();
                }
                // The body is read by blocking on .Result after the awaited GET. The whole payload
                // is held as one string before it is parsed.
                string strData = response.Content.ReadAsStringAsync().Result;
                // The body is parsed as an array of server records. If FromJson throws, the
                // general catch records InternalError.
                result.Servers = Utility.FromJson<GetServerRecordResponse[]>(strData);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Error starts as the exception's HResult. The steps below may replace it with a
                // more specific code.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)  // for 400, 401, 403, 404
                {
                    // The inner message is added on a new line, so both texts are kept and both
                    // are searched by the scan below.
                    result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                    // When this HResult matches, Error is set to the Timeout code. The status scan
                    // that follows can still replace it if the message contains a status number.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        // Task was cancelled //probably timeout not user initated.
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                }

                // can the error reslt be determined by the message?
                List<WaveApiResultError> errRes = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().
                  Where(x => (int)x >= 200 && ((int)x <= 505)).ToList();
                // Scans the WaveApiResultError members valued 200 to 505, in the ascending order
                // Enum.GetValues gives, and takes the first whose decimal text appears in the
                // message. For example, a message containing "404 (Not Found)" sets Error to 404,
                // provided 404 is a member. With no match, Error keeps the value set above.
                foreach (WaveApiResultError errNumberD in errRes)
                {
                    string errNumber = ((int)errNumberD).ToString();
                    // Contains is a plain substring test on the combined outer and inner message.
                    if (result.ErrorMessage.Contains(errNumber))
                    {
                        result.Error = (int)errNumberD;
                        // The break keeps the first, lowest-valued match.
                        break;
                    }
                }
                // possible error codes for network error raised by .Net framework
                // System.Net.HttpStatusCode.BadRequest,
                // System.Net.HttpStatusCode.Unauthorized, 
                // System.Net.HttpStatusCode.Forbidden,
                // System.Net.HttpStatusCode.NotFound
            }
            catch (TaskCanceledException ex) //timeout probably
            {
                Trace.WriteLine(ex);
                // The Timeout code and the shared dictionary's text for it replace whatever
                // message came with the cancellation.
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // Any other exception, including one thrown by FromJson or by blocking on the body
                // read, becomes InternalError with the exception's own message.
                result.Error = (int)WaveApiResultError.InternalError;
                result.ErrorMessage = ex.Message;
            }
            // Reached on every path, because the last catch takes any Exception.
            client.Dispose();
            return result;
        }


        // This API method should work the same as JRESTClient.java
        // listening on OutputStream for data and unraveling it
        // one reason for going with this method is that gets streaming responses
        // to handle large responses
        public GetBookmarksResult getBookmarkRecords(GetBookmarksRequest reqQuery = null)
        {
            // Synchronous bookmark query over HttpWebRequest. It starts BeginGetResponse and
            // registers a one-shot thread-pool wait on the operation's handle, limited to
            // ConnectionTimeout. The caller then blocks on allDone until either the completion
            // callback or the timeout callback sets it.
            GetBookmarksResult result = new GetBookmarksResult();
            //FORM QUERY
            //Form and REST query and send
            string method = "GET";
            // The path segments are devices, *, bookmarks. Narrowing to particular devices is done
            // only through deviceId query values.
            string partialUriPath = MakeUriPath("devices", "*", "bookmarks");
            string partialUriQuery = "";
            // When a request object is given, only the fields that are set are sent, and _format
            // gets no default. So a request with every field empty produces no query string at
            // all. When no request object is given, only _format=JSON is sent.
            Dictionary<string, string> queryParts = new Dictionary<string, string>();

            //query props
            if (reqQuery != null)
            {
                if (!String.IsNullOrWhiteSpace(reqQuery._format))
                    queryParts.Add("_format", reqQuery._format);
                if (reqQuery.deviceId != null && reqQuery.deviceId.Length > 0)
                {
                    // The dictionary holds one value per key, so repeated deviceId parameters are
                    // packed into that single value. For example, ids "a", " ", "b" give the value
                    // "a&deviceId=b", which joins into "?deviceId=a&deviceId=b". Blank ids are
                    // skipped.
                    foreach (string d in reqQuery.deviceId)
                        if (!String.IsNullOrWhiteSpace(d))
                            queryParts["deviceId"] = queryParts.ContainsKey("deviceId") ? queryParts["deviceId"] + "&deviceId=" + d : d;
                }
                // Zero or negative start, end and limit values count as unset and are left out of
                // the query.
                if (reqQuery.startTimeMs > 0)
                    queryParts.Add("startTimeMs", reqQuery.startTimeMs.ToString());
                if (reqQuery.endTimeMs > 0)
                    queryParts.Add("endTimeMs", reqQuery.endTimeMs.ToString());
                // Only the free text is passed through EscapeDataString. Format, ids, times and
                // limit are inserted as given.
                if (!String.IsNullOrWhiteSpace(reqQuery.Text))
                    queryParts.Add("text", Uri.EscapeDataString(reqQuery.Text));
                if (reqQuery.limit > 0)
                    queryParts.Add("limit", reqQuery.limit.ToString());
            }
            else
            {
                //NOTE: queryParts will always have format as JSON 
                queryParts.Add("_format", "JSON");
            }

            //assemble query for uri
            if (queryParts.Count() > 0)
                partialUriQuery += "?" + String.Join("&",
                    queryParts.Select(x => x.Key + "=" + x.Value));

            // The string contains a scheme, so it parses as an absolute URI even though no UriKind
            // is given. It is then resolved the same way as in the HttpClient methods.
            Uri baseUri = new Uri($"{UriScheme}{Uri.SchemeDelimiter}{HostAddress}");
            Uri relativeUri = new Uri($"{partialUriPath}{partialUriQuery}", UriKind.Relative);
            UriBuilder fullUri = new UriBuilder(new Uri(baseUri, relativeUri));

            //END QUERY FORM

            HttpWebRequest restRequest = (HttpWebRequest)WebRequest.Create(fullUri.ToString());
            restRequest.Method = method;
            restRequest.Credentials = CredentialCache.DefaultCredentials;
            restRequest.ServerCertificateValidationCallback += RemoteCertificateValidationCallback;
            // Timeout only governs synchronous GetResponse, so the asynchronous call below is
            // bounded by the separate thread-pool wait instead. ReadWriteTimeout still limits the
            // synchronous stream reads inside the callback.
            restRequest.Timeout = ConnectionTimeout;
            restRequest.ContinueTimeout = ConnectionTimeout;
            restRequest.ReadWriteTimeout = ConnectionTimeout;
            restRequest.ContentType = "application/json";
            restRequest.KeepAlive = true;
            // This below is a well known user agent
            restRequest.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // The Authorization header is written as raw text, "scheme parameter", rather than
            // through a typed header value.
            restRequest.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());

            //Declare a local response for use only within this method
            HttpWebResponse restResponse;

            //Assync call used to invoke callback paradigm to handle changing streaming data.
            //with expected periodic requests
            ManualResetEvent allDone = new ManualResetEvent(false); //(initial state, Mode Manual or Thread Auto)

            // Start an asychronous request to be consumed by the delegated callback.
            var asyncHandle = ThreadPool.RegisterWaitForSingleObject(
                restRequest.BeginGetResponse(
                    new AsyncCallback(
                        (IAsyncResult asyncResult) =>
                        {
                            // AsyncState is the restRequest passed as the second argument to
                            // BeginGetResponse.
                            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;

                            // The callback runs on a thread-pool thread and writes into the
                            // captured result. The caller reads result only after allDone is set.
                            try
                            {
                                //Get the HttpWebResponse from the request.
                                restResponse = (HttpWebResponse)request.EndGetResponse(asyncResult);

                                // Use http or https
                                using (Stream strm = restResponse.GetResponseStream())
                                {
                                    // Read as soon as the response arrives; null when the server
                                    // sends no Server header.
                                    result.Server = restResponse.Headers["Server"];
                                    using (StreamReader objReader = new StreamReader(strm))
                                    {
                                        //Extract string from stream... can convert from UTF8 or ASCII as well..could expand here
                                        string strData = objReader.ReadToEnd();
                                        // The whole body is read into memory first, then parsed as
                                        // an array of bookmark records.
                                        result.Bookmarks = Utility.FromJson<GetBookmarkResponse[]>(strData);
                                    } //object reader
                                } //using stream as
                                // Close releases the connection; the using blocks have already
                                // closed the stream and reader.
                                restResponse.Close();
                            }
                            catch (WebException ex)
                            {
                                Trace.WriteLine(ex);
                                // ProtocolError means the server answered with a non-success
                                // status. Error first takes the WebExceptionStatus value, then the
                                // HTTP status code when a response object is attached; for
                                // example, a rejected login leaves 401.
                                if (ex.Status == WebExceptionStatus.ProtocolError)
                                {
                                    result.Error = (int)ex.Status;
                                    result.ErrorMessage = ex.Message;

                                    if (ex.Response != null)
                                    {
                                        HttpWebResponse response = ex.Response as HttpWebResponse;
                                        result.Error = (int)response.StatusCode;
                                        // Closing the error response frees its connection.
                                        ex.Response.Close();
                                    }
                                }
                                else if (ex.Status != WebExceptionStatus.RequestCanceled)
                                {
                                    // RequestCanceled is left out of this branch. The timeout
                                    // callback aborts the request, which makes EndGetResponse
                                    // throw with that status, and skipping it keeps the Timeout
                                    // error already written. Other statuses, such as connect or
                                    // name resolution failures, store the WebExceptionStatus value
                                    // as Error.
                                    result.Error = (int)ex.Status;
                                    result.ErrorMessage = ex.Message;
                                }
                            }
                            catch (Exception ex)
                            { //we should never get here at this level of the implementation
                                Trace.WriteLine(ex);
                                // Anything else, such as a FromJson failure, becomes InternalError
                                // with the exception's message.
                                result.Error = (int)WaveApiResultError.InternalError;
                                result.ErrorMessage = ex.Message;
                            }
                            //Set the event
                            allDone.Set();
                        }
                    ), restRequest
                ).AsyncWaitHandle,
                new WaitOrTimerCallback(
                    (object state, bool timedOut) =>
                    {
                        // Runs once, because the last argument makes the wait one-shot. It gets
                        // timedOut false when the operation's handle is signalled first, which
                        // needs no action here. It gets timedOut true after ConnectionTimeout
                        // milliseconds with no completion.
                        if (timedOut)
                        {
                            // state is restRequest, passed as the wait's state argument.
                            HttpWebRequest request = state as HttpWebRequest;
                            //Set the Result error
                            result.Error = (int)WaveApiResultError.Timeout;
                            result.ErrorMessage = WaveApiResultErrorDictionary.
                            GetInstance()[WaveApiResultError.Timeout];
                            if (request != null)
                            {
                                // Abort makes the pending EndGetResponse throw WebException with
                                // RequestCanceled, which the completion callback leaves
                                // unreported.
                                request.Abort();
                            }

                            // Releases the caller right away, without waiting for the completion
                            // callback to run.
                            allDone.Set();
                        }
                    }
                ), restRequest, ConnectionTimeout, true
              );
            // This wait has no limit of its own. The caller is released by whichever callback sets
            // allDone first: the completion callback or the timeout callback.
            allDone.WaitOne();
            restRequest = null;
            return result;
        }


        /// <summary>
        /// Blocking HttpClient version of the bookmark query. It builds the same query and maps
        /// errors the same way as getBookmarkRecordsAsync, but waits on the current thread with
        /// GetAwaiter().GetResult() and .Result.
        /// </summary>
        public GetBookmarksResult getBookmarkRecordsClient(GetBookmarksRequest reqQuery = null)
        {
            GetBookmarksResult result = new GetBookmarksResult();
            string partialUriPath = MakeUriPath("devices", "*", "bookmarks");
            string partialUriQuery = "";
            // Without a request object, only _format=JSON is sent. With one, each field is added
            // only when set.
            Dictionary<string, string> queryParts = new Dictionary<string, string>();
            //query props
            if (reqQuery != null)
            {
                if (!String.IsNullOrWhiteSpace(reqQuery._format))
                    queryParts.Add("_format", reqQuery._format);
                if (reqQuery.deviceId != null && reqQuery.deviceId.Length > 0)
                {
                    foreach (string d in reqQuery.deviceId)
                        if (!String.IsNullOrWhiteSpace(d))
                            queryParts["deviceId"] = queryParts.ContainsKey("deviceId") ? queryParts["deviceId"] + "&deviceId=" + d : d;
                }
                // Zero or negative times and limit are left out.
                if (reqQuery.startTimeMs > 0)
                    queryParts.Add("startTimeMs", reqQuery.startTimeMs.ToString());
                if (reqQuery.endTimeMs > 0)
                    queryParts.Add("endTimeMs", reqQuery.endTimeMs.ToString());
                if (!String.IsNullOrWhiteSpace(reqQuery.Text))
                    queryParts.Add("text", Uri.EscapeDataString(reqQuery.Text));
                if (reqQuery.limit > 0)
                    queryParts.Add("limit", reqQuery.limit.ToString());
            }
            else
            {
                //NOTE: queryParts will always have format as JSON 
                queryParts.Add("_format", "JSON");
            }

            //assemble query for uri
            if (queryParts.Count() > 0)
                partialUriQuery += "?" + String.Join("&",
                    queryParts.Select(x => x.Key + "=" + x.Value));

            // Path and query are resolved against the absolute scheme-and-host base.
            Uri baseUri = new Uri($"{UriScheme}{Uri.SchemeDelimiter}{HostAddress}", UriKind.Absolute);
            Uri relativeUri = new Uri($"{partialUriPath}{partialUriQuery}", UriKind.Relative);
            UriBuilder fullUri = new UriBuilder(new Uri(baseUri, relativeUri));

            //Set cert accept call back and setup timeout.
            HttpClientHandler httpClientHandler = new HttpClientHandler()
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation
            };

            // A client and handler are made for each call and disposed before returning. The brace
            // block below only scopes the try and adds no disposal of its own.
            HttpClient client = new HttpClient(httpClientHandler);
            {
                try
                {
                    //make a http call
                    client.DefaultRequestHeaders.Add(RequestConstants.UserAgent,
                        RequestConstants.UserAgentValue);
                    client.DefaultRequestHeaders.Authorization = new
                        AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                    // ConnectionTimeout is in milliseconds; when it passes, a
                    // TaskCanceledException reaches the second catch.
                    client.Timeout =
                        TimeSpan.FromMilliseconds(ConnectionTimeout);
                    // GetResult rethrows the original exception rather than an AggregateException,
                    // so the catches below see HttpRequestException and TaskCanceledException
                    // directly.
                    HttpResponseMessage response = client.GetAsync(fullUri.ToString()).GetAwaiter().GetResult()
                        .EnsureSuccessStatusCode();

                    // The Server Header sometimes contains the software revision, a security issue.
                    var serverString = response.Headers.Server;
                    if (serverString != null)
                    {
                        result.Server = serverString.ToString();
                    }
                    // Blocking with .Result wraps a read failure in an AggregateException, so such
                    // a failure lands in the general catch as InternalError.
                    string strData = response.Content.ReadAsStringAsync().Result;
                    // Parsed as an array of bookmark records; this is filled only on success.
                    result.Bookmarks = Utility.FromJson<GetBookmarkResponse[]>(strData);
                }
                catch (HttpRequestException ex)
                {
                    Trace.WriteLine(ex);
                    // Error starts as the HResult and may be replaced below, first by the timeout
                    // check and then by the status-number scan.
                    result.Error = ex.HResult;
                    result.ErrorMessage = ex.Message;

                    if (ex.InnerException != null)  // for 400, 401, 403, 404
                    {
                        result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;

                        // A matching inner HResult sets the Timeout code; the status scan can
                        // still replace it.
                        if (ex.InnerException.HResult == -2146233029)
                        {
                            // Task was cancelled //probably timeout not user initated.
                            result.Error = (int)WaveApiResultError.Timeout;
                        }
                    }

                    // can the error reslt be determined by the message?
                    List<WaveApiResultError> errRes = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().
                      Where(x => (int)x >= 200 && ((int)x <= 505)).ToList();
                    // Same scan as in getServerRecordsAsync: the first member valued 200 to 505
                    // whose number appears in the message becomes Error.
                    foreach (WaveApiResultError errNumberD in errRes)
                    {
                        string errNumber = ((int)errNumberD).ToString();
                        if (result.ErrorMessage.Contains(errNumber))
                        {
                            result.Error = (int)errNumberD;
                            break;
                        }
                    }
                    // possible error codes for network error raised by .Net framework
                    // System.Net.HttpStatusCode.BadRequest,
                    // System.Net.HttpStatusCode.Unauthorized, 
                    // System.Net.HttpStatusCode.Forbidden,
                    // System.Net.HttpStatusCode.NotFound
                }
                catch (TaskCanceledException ex) //timeout probably
                {
                    Trace.WriteLine(ex);
                    // The Timeout code and its dictionary text replace the cancellation's own
                    // message.
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.
                    GetInstance()[WaveApiResultError.Timeout];
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    // Any other exception becomes InternalError.
                    result.Error = (int)WaveApiResultError.InternalError;
                    result.ErrorMessage = ex.Message;
                }
                // Dispose and return come after the catches, so they run on every path, and
                // disposing the client also disposes its handler.
                client.Dispose();
                client = null;
                return result;
            }
        }
        /// <summary>
        /// Awaited HttpClient form of the bookmark query. Unlike getServerRecordsAsync, it also
        /// awaits the body read, so a read failure reaches the catches as its own exception type
        /// and not as an AggregateException.
        /// </summary>
        public async Task<GetBookmarksResult> getBookmarkRecordsAsync(GetBookmarksRequest reqQuery = null)
        {
            GetBookmarksResult result = new GetBookmarksResult();
            string partialUriPath = MakeUriPath("devices", "*", "bookmarks");
            string partialUriQuery = "";
            // Filled the same way as in the other bookmark methods. An empty request object leaves
            // the dictionary empty and the URI without a query.
            Dictionary<string, string> queryParts = new Dictionary<string, string>();
            //query props
            if (reqQuery != null)
            {
                if (!String.IsNullOrWhiteSpace(reqQuery._format))
                    queryParts.Add("_format", reqQuery._format);
                if (reqQuery.deviceId != null && reqQuery.deviceId.Length > 0)
                {
                    // Repeated ids are packed into one value with "&deviceId=" between them, so
                    // "a" and "b" become "deviceId=a&deviceId=b".
                    foreach (string d in reqQuery.deviceId)
                        if (!String.IsNullOrWhiteSpace(d))
                            queryParts["deviceId"] = queryParts.ContainsKey("deviceId") ? queryParts["deviceId"] + "&deviceId=" + d : d;
                }
                // Zero or negative times and limit count as unset.
                if (reqQuery.startTimeMs > 0)
                    queryParts.Add("startTimeMs", reqQuery.startTimeMs.ToString());
                if (reqQuery.endTimeMs > 0)
                    queryParts.Add("endTimeMs", reqQuery.endTimeMs.ToString());
                // Only the text is escaped before it is inserted.
                if (!String.IsNullOrWhiteSpace(reqQuery.Text))
                    queryParts.Add("text", Uri.EscapeDataString(reqQuery.Text));
                if (reqQuery.limit > 0)
                    queryParts.Add("limit", reqQuery.limit.ToString());
            }
            else
            {
                //NOTE: queryParts will always have format as JSON 
                queryParts.Add("_format", "JSON");
            }

            //assemble query for uri
            if (queryParts.Count() > 0)
                partialUriQuery += "?" + String.Join("&",
                    queryParts.Select(x => x.Key + "=" + x.Value));

            Uri baseUri = new Uri($"{UriScheme}{Uri.SchemeDelimiter}{HostAddress}", UriKind.Absolute);
            Uri relativeUri = new Uri($"{partialUriPath}{partialUriQuery}", UriKind.Relative);
            UriBuilder fullUri = new UriBuilder(new Uri(baseUri, relativeUri));

            //Set cert accept call back and setup timeout.
            HttpClientHandler httpClientHandler = new HttpClientHandler()
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation
            };

            // Disposed after the try/catch; the handler goes with it.
            HttpClient client = new HttpClient(httpClientHandler);

            try
            {
                //make a http call
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent,
                    RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new
                    AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                client.Timeout =
                    TimeSpan.FromMilliseconds(ConnectionTimeout);
                // A non-2xx status throws HttpRequestException with the code in its message, which
                // the first catch scans.
                HttpResponseMessage response = (await client.GetAsync(fullUri.ToString()))
                    .EnsureSuccessStatusCode();

                // The Server Header sometimes contains the software revision, a security issue.
                var serverString = response.Headers.Server;
                if (serverString != null)
                {
                    result.Server = serverString.ToString();
                }
                // The body is awaited, so an HttpRequestException raised while reading is also
                // mapped by the first catch.
                string strData = await response.Content.ReadAsStringAsync();
                // Parsed as an array of bookmark records; this is left unset on failure.
                result.Bookmarks = Utility.FromJson<GetBookmarkResponse[]>(strData);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Error starts as the HResult and may be replaced below.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)  // for 400, 401, 403, 404
                {
                    result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                    // A matching inner HResult sets the Timeout code before the status scan runs.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        // Task was cancelled //probably timeout not user initated.
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                }

                // can the error reslt be determined by the message?
                List<WaveApiResultError> errRes = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().
                  Where(x => (int)x >= 200 && ((int)x <= 505)).ToList();
                // The first member valued 200 to 505 whose decimal text appears in the combined
                // message becomes Error; with no match, Error keeps its earlier value.
                foreach (WaveApiResultError errNumberD in errRes)
                {
                    string errNumber = ((int)errNumberD).ToString();
                    if (result.ErrorMessage.Contains(errNumber))
                    {
                        result.Error = (int)errNumberD;
                        break;
                    }
                }
                // possible error codes for network error raised by .Net framework
                // System.Net.HttpStatusCode.BadRequest,
                // System.Net.HttpStatusCode.Unauthorized, 
                // System.Net.HttpStatusCode.Forbidden,
                // System.Net.HttpStatusCode.NotFound
            }
            catch (TaskCanceledException ex) //timeout probably
            {
                Trace.WriteLine(ex);
                // Reached when the HttpClient timeout cancels the request.
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.
                  GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // Any other exception, such as a FromJson failure, becomes InternalError.
                result.Error = (int)WaveApiResultError.InternalError;
                result.ErrorMessage = ex.Message;
            }
            // Reached on every path, because the last catch takes any Exception.
            client.Dispose();
            return result;
        }

        //This API method is not well tested // This API method should work the same as JRESTClient.java //listening on OutputStream for data and unraveling it // one reason for going with this method is that gets streaming responses //to handle large responses
        public GetDeviceRecordResult getDeviceRecord(string deviceId, string _with = "")
        {
            // Fetches one device's record using the same BeginGetResponse, thread-pool timeout and
            // ManualResetEvent pattern as getBookmarkRecords, but parses a single object instead
            // of an array.
            GetDeviceRecordResult result = new GetDeviceRecordResult();

            string method = "GET";

            // MakeUriPath places deviceId as a path segment. _format is always JSON, and _with is
            // added, unescaped, only when it is not blank.
            string partialUriPath = MakeUriPath("devices", deviceId);
            string partialUriQuery = "";
            Dictionary<string, string> queryParts = new Dictionary<string, string>();
            queryParts.Add("_format", "JSON");
            if (!String.IsNullOrWhiteSpace(_with))
                queryParts.Add("_with", _with);
            //assemble query for uri
            if (queryParts.Count() > 0)
                partialUriQuery += "?" + String.Join("&",
                    queryParts.Select(x => x.Key + "=" + x.Value));

            // The string contains a scheme and parses as absolute; path and query are then
            // resolved against it.
            Uri baseUri = new Uri($"{UriScheme}{Uri.SchemeDelimiter}{HostAddress}");
            Uri relativeUri = new Uri($"{partialUriPath}{partialUriQuery}", UriKind.Relative);
            UriBuilder fullUri = new UriBuilder(new Uri(baseUri, relativeUri));

            //***** HttpWebRequest Method *****

            HttpWebRequest restRequest = (HttpWebRequest)WebRequest.Create(fullUri.ToString());
            restRequest.Method = method;
            restRequest.Credentials = CredentialCache.DefaultCredentials;
            restRequest.ServerCertificateValidationCallback += RemoteCertificateValidationCallback;
            // Timeout does not bound the asynchronous call below; the registered wait with
            // ConnectionTimeout does. ReadWriteTimeout limits the stream reads in the callback.
            restRequest.Timeout = ConnectionTimeout;
            restRequest.ContinueTimeout = ConnectionTimeout;
            restRequest.ReadWriteTimeout = ConnectionTimeout;
            restRequest.ContentType = "application/json";
            restRequest.KeepAlive = true;
            // This below is a well known user agent
            restRequest.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // The Authorization header is written as raw "scheme parameter" text.
            restRequest.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());

            //Declare a local response for use only within this method
            HttpWebResponse restResponse;

            //NOTE: BeginGetResponse() is Async call we use this since the
            //      response is expected to take some time

            //Async call to invoke callback paradigm to handle streaming data response.

            ManualResetEvent allDone = new ManualResetEvent(false); //(initial state, Mode Manual or Thread Auto)

            // Start an asychronous request to be consumed by the delegated callback.
            var asyncHandle = ThreadPool.RegisterWaitForSingleObject(
                restRequest.BeginGetResponse(
                    new AsyncCallback(
                        (IAsyncResult asyncResult) =>
                        {
                            // AsyncState is the restRequest passed to BeginGetResponse.
                            HttpWebRequest request = (HttpWebRequest)asyncResult.AsyncState;

                            try
                            {
                                //Get the HttpWebResponse from the Async Request AsyncResult
                                restResponse = (HttpWebResponse)request.EndGetResponse(asyncResult);

                                // Use http or https
                                using (Stream strm = restResponse.GetResponseStream())
                                {
                                    // The Server header is copied before the body is read; it is
                                    // null when absent.
                                    result.Server = restResponse.Headers["Server"];
                                    using (StreamReader objReader = new StreamReader(strm))
                                    {
                                        //Extract string from stream... can convert from UTF8 or ASCII as well..could expand here
                                        string strData = objReader.ReadToEnd();
                                        // The body is parsed as one device record object.
                                        result.Response = Utility.FromJson<GetDeviceRecordResponse>(strData);
                                    }
                                }
                                // Releases the connection after the using blocks have closed the
                                // stream.
                                restResponse.Close();
                            }
                            catch (WebException ex)
                            {
                                Trace.WriteLine(ex);
                                // For a non-success HTTP status, Error ends up as the status code,
                                // such as 404, when a response is attached. Otherwise it stays as
                                // the WebExceptionStatus value.
                                if (ex.Status == WebExceptionStatus.ProtocolError)
                                {
                                    result.Error = (int)ex.Status;
                                    result.ErrorMessage = ex.Message;

                                    if (ex.Response != null)
                                    {
                                        HttpWebResponse response = ex.Response as HttpWebResponse;
                                        result.Error = (int)response.StatusCode;
                                        // Closing the error response frees its connection.
                                        ex.Response.Close();
                                    }
                                }
                                else if (ex.Status != WebExceptionStatus.RequestCanceled)
                                {
                                    // RequestCanceled comes from the Abort in the timeout
                                    // callback, so it is skipped to keep the Timeout error. Other
                                    // transport failures store their WebExceptionStatus value.
                                    result.Error = (int)ex.Status;
                                    result.ErrorMessage = ex.Message;
                                }
                            }
                            catch (Exception ex)
                            { //we should never get here at this level of the implementation
                                Trace.WriteLine(ex);
                                // Unexpected exceptions, such as a FromJson failure, become
                                // InternalError.
                                result.Error = (int)WaveApiResultError.InternalError;
                                result.ErrorMessage = ex.Message;
                            }
                            //Set the event
                            allDone.Set();
                        }
                    ), restRequest
                ).AsyncWaitHandle,
                new WaitOrTimerCallback(
                    (object state, bool timedOut) =>
                    {
                        // Fires once. It does nothing when the request finished first (timedOut
                        // false). It writes the timeout and releases the caller when
                        // ConnectionTimeout passes first.
                        if (timedOut)
                        {
                            // state is the restRequest handed to RegisterWaitForSingleObject.
                            HttpWebRequest request = state as HttpWebRequest;
                            //Set the Result error
                            result.Error = (int)WaveApiResultError.Timeout;
                            result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                            if (request != null)
                            {
                                // Abort makes EndGetResponse throw RequestCanceled, which the
                                // completion callback does not report.
                                request.Abort();
                            }
                            // Releases the waiting caller without waiting for the completion
                            // callback.
                            allDone.Set();
                        }
                    }
                ), restRequest,
                ConnectionTimeout, //probably more appropriate this way
                true
            );
            //Wait on the all done flag.
            allDone.WaitOne();
            // Only drops this method's reference to the request.
            restRequest = null;
            return result;
        }

        public GetDeviceRecordResult getDeviceRecordClient(string deviceId, string _with = "")
        {
            // Blocking HttpClient version of getDeviceRecord. It uses the same query, and its
            // error mapping matches the other HttpClient methods except in the general catch.
            GetDeviceRecordResult result = new GetDeviceRecordResult();

            // Using Http Client method
            string partialUriPath = MakeUriPath("devices", deviceId);
            string partialUriQuery = "";
            Dictionary<string, string> queryParts = new Dictionary<string, string>();
            // _format is always JSON; _with is appended unescaped only when it is not blank.
            queryParts.Add("_format", "JSON");
            if (!String.IsNullOrWhiteSpace(_with))
                queryParts.Add("_with", _with);
            //assemble query for uri
            if (queryParts.Count() > 0)
                partialUriQuery += "?" + String.Join("&",
                    queryParts.Select(x => x.Key + "=" + x.Value));

            Uri baseUri = new Uri($"{UriScheme}{Uri.SchemeDelimiter}{HostAddress}", UriKind.Absolute);
            Uri relativeUri = new Uri($"{partialUriPath}{partialUriQuery}", UriKind.Relative);
            UriBuilder fullUri = new UriBuilder(new Uri(baseUri, relativeUri));

            //Set cert accept call back and setup timeout.
            HttpClientHandler httpClientHandler = new HttpClientHandler()
            {
                UseDefaultCredentials = true,
                ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation
            };
            //HttClient overloads are pretty specific for this usage to work properly 
            //https://stackoverflow.com/questions/23791668/httpclient-is-not-setting-basic-authentication-header-properly
            HttpClient client = new HttpClient(httpClientHandler);
            // Every failure below is written into result and none is rethrown.
            try
            {
                //make a http call
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent,
                    RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new
                    AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // ConnectionTimeout is in milliseconds; when it passes, a TaskCanceledException
                // reaches the second catch.
                client.Timeout =
                    TimeSpan.FromMilliseconds(ConnectionTimeout);
                // GetResult rethrows the original exception type, so the catches below see
                // HttpRequestException and TaskCanceledException directly.
                HttpResponseMessage response = client.GetAsync(fullUri.ToString()).GetAwaiter().GetResult()
                    .EnsureSuccessStatusCode();

                // The Server Header sometimes contains the software revision, a security issue.
                var serverString = response.Headers.Server;
                if (serverString != null)
                {
                    result.Server = serverString.ToString();
                }
                // Blocking with .Result wraps a read failure in an AggregateException, which lands
                // in the general catch.
                string strData = response.Content.ReadAsStringAsync().Result;
                // Parsed as one device record object; this is left unset on failure.
                result.Response = Utility.FromJson<GetDeviceRecordResponse>(strData);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Error starts as the HResult and may be replaced below.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;

                if (ex.InnerException != null)  // for 400, 401, 403, 404
                {
                    result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                    // A matching inner HResult sets the Timeout code; the status scan can still
                    // replace it.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        // Task was cancelled //probably timeout not user initated.
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                }

                // can the error reslt be determined by the message?
                List<WaveApiResultError> errRes = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().
                  Where(x => (int)x >= 200 && ((int)x <= 505)).ToList();
                // The first member valued 200 to 505 whose number appears in the message becomes
                // Error; for example, "401" in the text gives 401 when that value is a member.
                foreach (WaveApiResultError errNumberD in errRes)
                {
                    string errNumber = ((int)errNumberD).ToString();
                    if (result.ErrorMessage.Contains(errNumber))
                    {
                        result.Error = (int)errNumberD;
                        break;
                    }
                }
                // possible error codes for network error raised by .Net framework
                // System.Net.HttpStatusCode.BadRequest,
                // System.Net.HttpStatusCode.Unauthorized, 
                // System.Net.HttpStatusCode.Forbidden,
                // System.Net.HttpStatusCode.NotFound
            }
            catch (TaskCanceledException ex) //timeout probably
            {
                Trace.WriteLine(ex);
                // The Timeout code and its dictionary text replace the cancellation's message.
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // Unlike the other methods, this general catch keeps the exception's HResult as
                // Error instead of InternalError.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
            }
            // Reached on every path; disposing the client also disposes its handler.
            client.Dispose();
            client = null;
            return result;
        }
    } //cClass
}
