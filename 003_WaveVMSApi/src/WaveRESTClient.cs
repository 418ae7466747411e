/*
 * Deletes a login session by token, lists login sessions with an optional username filter, and
 * fetches one session by token, all under the "login/sessions" path of the configured host. Each
 * operation is built in up to three transport styles: HttpWebRequest with a thread-pool timeout
 * wait, blocking HttpClient, and awaitable HttpClient. Every variant builds the URL the same way,
 * from UriScheme, HostAddress and MakeUriPath plus an optional query string. The request carries
 * the configured ConnectionTimeout and auth values. Failures are caught and turned into Error and
 * ErrorMessage on the returned result object, so callers check those fields instead of catching
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Net.Http.Headers;

namespace WaveVMSApi
{
    public partial class WaveRESTClient : WaveClient
    {

        /// <summary>
        /// Sends a DELETE for one session and blocks the calling thread until the response arrives
        /// or ConnectionTimeout expires. On success the raw body text lands in Response and the
        /// Server header in Server. On failure, Error holds an HTTP status code, a
        /// WebExceptionStatus value, or a WaveApiResultError code.
        /// </summary>
        public WaveStringResult DeleteSession(string token)
        {
            // The result is created before the request so both callbacks can fill it in. The
            // method returns this same instance after the wait ends.
            var result = new WaveStringResult();

            string method = "DELETE";

            // The token is passed as the second path argument, so the session to delete is named
            // in the path rather than in a query string or body.
            string urlpath = MakeUriPath("login/sessions", token, "", "", "");
            var parameter = "";
            var dictParam = new Dictionary<string, string>();
            // The dictionary is empty here, so this branch is skipped and the URL ends at the path
            // with no "?" appended.
            if (dictParam.Count() > 0)
            {
                parameter = parameter + "?" + string.Join("&", dictParam.Select(x => x.Key + "=" + x.Value));
            }

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri relativeUri = new Uri(urlpath + parameter, UriKind.Relative);

            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(new Uri(baseUri, relativeUri)).ToString());
            request.Method = method;
            // The request uses the default credentials of the running process in addition to the
            // explicit Authorization header added below.
            request.Credentials = CredentialCache.DefaultCredentials;
            // Certificate acceptance for this request is decided by the shared Utility callback
            // rather than only by the default platform checks.
            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // These properties take milliseconds. Timeout does not govern BeginGetResponse, which
            // is why the thread-pool wait below enforces ConnectionTimeout on the asynchronous
            // call.
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";

            // The header value is the scheme and parameter separated by one space, the standard
            // credentials form of the Authorization header.
            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());

            // The calling thread waits on this event. Either the response callback or the timeout
            // callback sets it, whichever finishes the request first.
            ManualResetEvent allDone = new ManualResetEvent(false);

            // BeginGetResponse starts the request and returns an IAsyncResult whose wait handle is
            // registered with the thread pool. If that handle is not signalled within
            // ConnectionTimeout, the second lambda runs with timedOut true. Passing true for
            // executeOnlyOnce means the wait callback fires at most once.
            ThreadPool.RegisterWaitForSingleObject(request.BeginGetResponse(asyncResult =>
            {
                // The request object travels as AsyncState, so the callback ends the same request
                // that was started.
                var tmprequest = (HttpWebRequest)asyncResult.AsyncState;
                try
                {
                    // EndGetResponse throws a WebException for non-success HTTP statuses, which
                    // sends 4xx and 5xx replies into the ProtocolError branch below.
                    var response = (HttpWebResponse)tmprequest.EndGetResponse(asyncResult);
                    using (var stream = response.GetResponseStream())
                    {
                        // The Server header is recorded before the body is read. It stays null if
                        // the server omits the header.
                        result.Server = response.Headers["Server"];
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var json = reader.ReadToEnd();
                            result.Response = json;
                        }
                    }
                    // Closing the response releases the connection so the kept-alive socket can
                    // return to the pool.
                    response.Close();

                }
                catch (WebException ex)
                {
                    Trace.WriteLine(ex);
                    // ProtocolError means the server did answer but with a failure status. Error
                    // first gets the enum value and is then replaced by the real HTTP status when
                    // a response object is available.
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        result.Error = (int)ex.Status;
                        result.ErrorMessage = ex.Message;

                        if (ex.Response != null)
                        {
                            var response = ex.Response as HttpWebResponse;

                            // For example, a 404 reply sets Error to 404. The response is closed
                            // afterwards to release its connection.
                            result.Error = (int)response.StatusCode;
                            ex.Response.Close();
                        }
                    }
                    else
                    {
                        // RequestCanceled is what EndGetResponse reports after the timeout
                        // callback has called Abort. Skipping it keeps the Timeout error and
                        // message that callback already wrote instead of overwriting them.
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
                    // Any non-web failure, such as a stream read error, is reported with the
                    // generic Exception code plus the exception's message.
                    result.Error = (int)WaveApiResultError.Exception;
                    result.ErrorMessage = ex.Message;
                }

                // This signal runs on every path through the callback, including the one that
                // follows an Abort. A second Set after a timeout leaves a ManualResetEvent
                // signalled and does no harm.
                allDone.Set();

            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                // When the response completes first, the wait is satisfied with timedOut false and
                // nothing is done here.
                if (timedOut)
                {
                    var timedOutRequest = state as HttpWebRequest;
                    // The timeout message is looked up from the shared error-text dictionary by
                    // the Timeout key.
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                    if (timedOutRequest != null)
                    {
                        // Aborting makes the pending BeginGetResponse complete with a
                        // RequestCanceled WebException, which the first callback then leaves
                        // unrecorded.
                        timedOutRequest.Abort();
                    }
                    // Setting the event here releases the caller right away instead of waiting for
                    // the aborted request's callback.
                    allDone.Set();
                }
            }, request, ConnectionTimeout, true);

            //This blocks this method from exiting until allDone is set.
            allDone.WaitOne();

            request = null;

            // The result may hold a body, an error, or, when neither callback wrote anything, only
            // its defaults.
            return result;
        }


        /// <summary>
        /// Delete User Session
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public WaveStringResult DeleteSessionClient(string token)
        {
            // Same DELETE as DeleteSession, but through a fresh HttpClient that is driven
            // synchronously. HttpClient's own Timeout replaces the thread-pool wait.
            var result = new WaveStringResult();

            string urlpath = MakeUriPath("login/sessions", token, "", "", "");
            var parameter = "";
            var dictParam = new Dictionary<string, string>();
            if (dictParam.Count() > 0)
            {
                parameter = parameter + "?" + string.Join("&", dictParam.Select(x => x.Key + "=" + x.Value));
            }

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(urlpath + parameter, UriKind.Relative);
            var baseUriBuilder = new UriBuilder(new Uri(baseUri, relativeUri));

            // The handler mirrors the HttpWebRequest setup: it uses default credentials and the
            // shared Utility certificate check.
            var httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            // The client owns the handler and is disposed at the end of the method after both
            // success and caught failures.
            var client = new HttpClient(httpClientHandler);

            try
            {
                // The user agent and auth header go into DefaultRequestHeaders, so they apply to
                // the single request this client sends.
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // ConnectionTimeout in milliseconds, as in the HttpWebRequest variant.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                // The call blocks on the task. EnsureSuccessStatusCode turns any non-2xx status
                // into an HttpRequestException, which the first catch handles.
                var response = client.DeleteAsync(baseUriBuilder.ToString()).GetAwaiter().GetResult().EnsureSuccessStatusCode();

                // The Server header may be absent, in which case result.Server keeps its default.
                var serverResult = response.Headers.Server;
                if (serverResult != null)
                {
                    result.Server = serverResult.ToString();
                }

                // The body is read as text and stored unparsed, since a DELETE result carries no
                // typed DTO here.
                var json = response.Content.ReadAsStringAsync().Result;
                result.Response = json;
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Error starts as the exception's HResult and can be replaced below by Timeout or
                // by a status code found in the message.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                // The inner message is appended on a new line so the text shows both the
                // HTTP-level and the transport-level cause.
                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                    // An inner exception with exactly this HResult is treated as a timeout.
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                }
                // The candidates are the WaveApiResultError values whose numbers lie between 200
                // and 505, in the order Enum.GetValues returns them, which is ascending for these
                // positive values.
                var codeList = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                for (int i = 0; i < codeList.Count; i++)
                {
                    var errorString = ((int)codeList[i]).ToString();
                    // The first candidate whose decimal digits appear anywhere in the message
                    // wins. For example, if the enum defines 404, a message ending "404 (Not
                    // Found)." sets Error to 404 and stops the scan. If no candidate appears,
                    // Error keeps its HResult or Timeout value.
                    if (result.ErrorMessage.Contains(errorString))
                    {
                        result.Error = (int)codeList[i];
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                Trace.WriteLine(ex);
                // HttpClient reports an expired Timeout as a TaskCanceledException, so this case
                // is mapped to the Timeout code and its dictionary message.
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // Anything else, such as a URI or header formatting error, falls back to the
                // generic Exception code.
                result.Error = (int)WaveApiResultError.Exception;
                result.ErrorMessage = ex.Message;
            }

            // The client and its handler are disposed after every path, because all exceptions are
            // caught above.
            client.Dispose();
            client = null;

            return result;
        }

        /// <summary>
        /// Awaitable form of DeleteSessionClient. It builds the URL, headers, timeout and error
        /// mapping the same way but awaits the network calls instead of blocking on them.
        /// </summary>
        public async Task<WaveStringResult> DeleteSessionAsync(string token)
        {
            var result = new WaveStringResult();

            string urlpath = MakeUriPath("login/sessions", token, "", "", "");
            var parameter = "";
            var dictParam = new Dictionary<string, string>();
            if (dictParam.Count() > 0)
            {
                parameter = parameter + "?" + string.Join("&", dictParam.Select(x => x.Key + "=" + x.Value));
            }

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(urlpath + parameter, UriKind.Relative);
            var baseUriBuilder = new UriBuilder(new Uri(baseUri, relativeUri));

            var httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            var client = new HttpClient(httpClientHandler);

            try
            {
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // Milliseconds, as in the synchronous variant.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                // The await yields the thread while the DELETE is in flight. A non-success status
                // still surfaces as HttpRequestException through EnsureSuccessStatusCode.
                var response = (await client.DeleteAsync(baseUriBuilder.ToString())).EnsureSuccessStatusCode();

                var serverResult = response.Headers.Server;
                if (serverResult != null)
                {
                    result.Server = serverResult.ToString();
                }

                // Reading the body is also awaited, so the whole success path runs without
                // blocking the caller.
                var json = await response.Content.ReadAsStringAsync();
                result.Response = json;
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                }
                var codeList = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                for (int i = 0; i < codeList.Count; i++)
                {
                    var errorString = ((int)codeList[i]).ToString();
                    if (result.ErrorMessage.Contains(errorString))
                    {
                        result.Error = (int)codeList[i];
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Exception;
                result.ErrorMessage = ex.Message;
            }

            // The client is disposed once the request and error mapping are done. The result is
            // returned as the task's value.
            client.Dispose();
            return result;
        }


        /// <summary>
        /// Get UserSessions
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public getSessionsResult getSessions(string username)
        {
            // Lists sessions through HttpWebRequest with the same thread-pool timeout pattern as
            // DeleteSession. On success the JSON body is parsed into an array of UserSessionDto.
            var result = new getSessionsResult();

            string method = "GET";

            string urlpath = MakeUriPath("login/sessions", "", "", "", "");
            var parameter = "";
            var dictParam = new Dictionary<string, string>();
            // Every call asks for JSON output, so the query string is always present in this
            // method.
            dictParam.Add("_format", "JSON");
            if (!string.IsNullOrWhiteSpace(username))
            {
                // The username is appended escaped, in insertion order after _format.
                dictParam.Add("username", Uri.EscapeDataString(username));
            }
            // With both keys present the query comes out in insertion order. For example, username
            // "a b" yields "?_format=JSON&username=a%20b".
            if (dictParam.Count() > 0)
            {
                // Keys and values are joined as given. Only the username value has been escaped;
                // the fixed "_format" pair needs no escaping.
                parameter = parameter + "?" + string.Join("&", dictParam.Select(x => x.Key + "=" + x.Value));
            }

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri relativeUri = new Uri(urlpath + parameter, UriKind.Relative);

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

            request.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());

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
                            var json = reader.ReadToEnd();
                            // The body is deserialized as an array of session DTOs. A parse
                            // failure throws inside the callback and is reported through the
                            // generic Exception branch.
                            result.Response = Utility.FromJson<UserSessionDto[]>(json);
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

                            // A failing status such as 401 is copied straight into Error, while
                            // ErrorMessage keeps the WebException text.
                            result.Error = (int)response.StatusCode;
                            ex.Response.Close();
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
                    result.Error = (int)WaveApiResultError.Exception;
                    result.ErrorMessage = ex.Message;
                }

                allDone.Set();

            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    var timedOutRequest = state as HttpWebRequest;
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                    if (timedOutRequest != null)
                    {
                        timedOutRequest.Abort();
                    }
                    allDone.Set();
                }
            }, request, ConnectionTimeout, true);

            //This blocks this method from exiting until allDone is set.
            allDone.WaitOne();

            request = null;

            return result;
        }
        /// <summary>
        /// Get UserSessions
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public getSessionsResult getSessionsClient(string username)
        {
            // Blocking HttpClient form of getSessions. Its query string and array parsing match
            // that method, and its error handling matches DeleteSessionClient.
            var result = new getSessionsResult();

            string urlpath = MakeUriPath("login/sessions", "", "", "", "");
            var parameter = "";
            var dictParam = new Dictionary<string, string>();
            dictParam.Add("_format", "JSON");
            if (!string.IsNullOrWhiteSpace(username))
            {
                // A null, empty or whitespace-only username adds nothing, so the server receives
                // only the format parameter.
                dictParam.Add("username", Uri.EscapeDataString(username));
            }
            if (dictParam.Count() > 0)
            {
                parameter = parameter + "?" + string.Join("&", dictParam.Select(x => x.Key + "=" + x.Value));
            }

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(urlpath + parameter, UriKind.Relative);
            var baseUriBuilder = new UriBuilder(new Uri(baseUri, relativeUri));

            var httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            var client = new HttpClient(httpClientHandler);

            try
            {
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // ConnectionTimeout in milliseconds.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                // GET is sent and awaited synchronously. Non-2xx replies become
                // HttpRequestException before any body is read.
                var response = client.GetAsync(baseUriBuilder.ToString()).GetAwaiter().GetResult().EnsureSuccessStatusCode();

                var serverResult = response.Headers.Server;
                if (serverResult != null)
                {
                    result.Server = serverResult.ToString();
                }

                var json = response.Content.ReadAsStringAsync().Result;
                // Parsing happens inside the try block, so malformed JSON ends up in the generic
                // Exception catch with the parser's message.
                result.Response = Utility.FromJson<UserSessionDto[]>(json);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                }
                var codeList = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                for (int i=0; i < codeList.Count; i ++)
                {
                    var errorString = ((int)codeList[i]).ToString();
                    // Same status-number scan as in the delete variants: the first enum value from
                    // 200 to 505 whose digits occur in the message replaces Error.
                    if (result.ErrorMessage.Contains(errorString))
                    {
                        result.Error = (int)codeList[i];
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Exception;
                result.ErrorMessage = ex.Message;
            }

            client.Dispose();
            client = null;

            return result;
        }
        /// <summary>
        /// Awaitable form of getSessionsClient. It builds the same query and applies the same
        /// HttpRequestException, cancellation and generic error mapping.
        /// </summary>
        public async Task<getSessionsResult> getSessionsAsync(string username)
        {
            var result = new getSessionsResult();

            string urlpath = MakeUriPath("login/sessions", "", "", "", "");
            var parameter = "";
            var dictParam = new Dictionary<string, string>();
            dictParam.Add("_format", "JSON");
            if (!string.IsNullOrWhiteSpace(username))
            {
                dictParam.Add("username", Uri.EscapeDataString(username));
            }
            if (dictParam.Count() > 0)
            {
                parameter = parameter + "?" + string.Join("&", dictParam.Select(x => x.Key + "=" + x.Value));
            }

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(urlpath + parameter, UriKind.Relative);
            var baseUriBuilder = new UriBuilder(new Uri(baseUri, relativeUri));

            var httpClientHandler = new HttpClientHandler();
            httpClientHandler.UseDefaultCredentials = true;
            httpClientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            var client = new HttpClient(httpClientHandler);

            try
            {
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                // Milliseconds, as in the other HttpClient variants.
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                // Only the send is awaited here. A non-2xx status still throws from
                // EnsureSuccessStatusCode into the HttpRequestException handler.
                var response = (await client.GetAsync(baseUriBuilder.ToString())).EnsureSuccessStatusCode();

                var serverResult = response.Headers.Server;
                if (serverResult != null)
                {
                    result.Server = serverResult.ToString();
                }

                // The body text is taken from the read task's Result, which waits for the content
                // to finish reading before parsing.
                var json = response.Content.ReadAsStringAsync().Result;
                result.Response = Utility.FromJson<UserSessionDto[]>(json);
            }
            catch (HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    result.ErrorMessage = result.ErrorMessage + Environment.NewLine + ex.InnerException.Message;
                    if (ex.InnerException.HResult == -2146233029)
                    {
                        result.Error = (int)WaveApiResultError.Timeout;
                    }
                }
                var codeList = Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList();
                for (int i = 0; i < codeList.Count; i++)
                {
                    var errorString = ((int)codeList[i]).ToString();
                    if (result.ErrorMessage.Contains(errorString))
                    {
                        result.Error = (int)codeList[i];
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Exception;
                result.ErrorMessage = ex.Message;
            }

            client.Dispose();
            return result;
        }

        /// <summary>
        /// Get UserSession
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public getSessionResult getSession(string token)
        {
            // Fetches one session by token through HttpWebRequest and parses the body as a single
            // UserSessionDto, using the same completion and timeout callbacks as getSessions.
            var result = new getSessionResult();

            string method = "GET";

            // As in DeleteSession, the token goes into the path, and the format parameter below is
            // the only query value.
            string urlpath = MakeUriPath("login/sessions", token, "", "", "");
            var parameter = "";
            var dictParam = new Dictionary<string, string>();
            // The dictionary always holds one entry here, so the query is always "?_format=JSON".
            dictParam.Add("_format", "JSON");
            if (dictParam.Count() > 0)
            {
                parameter = parameter + "?" + string.Join("&", dictParam.Select(x => x.Key + "=" + x.Value));
            }

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri relativeUri = new Uri(urlpath + parameter, UriKind.Relative);

            var request = (HttpWebRequest)WebRequest.Create(new UriBuilder(new Uri(baseUri, relativeUri)).ToString());
            request.Method = method;
            request.Credentials = CredentialCache.DefaultCredentials;
            request.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            request.Timeout = ConnectionTimeout;
            request.ContinueTimeout = ConnectionTimeout;
            request.ReadWriteTimeout = ConnectionTimeout;
            request.ContentType = "application/json";
            // Unlike the other HttpWebRequest methods, no User-Agent or Authorization header is
            // set after this point. The request carries only the default process credentials.
            request.KeepAlive = true;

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
                            var json = reader.ReadToEnd();
                            // A single object is expected here rather than the array that
                            // getSessions parses.
                            result.Response = Utility.FromJson<UserSessionDto>(json);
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
                            ex.Response.Close();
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
                    result.Error = (int)WaveApiResultError.Exception;
                    result.ErrorMessage = ex.Message;
                }

                allDone.Set();

            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    var timedOutRequest = state as HttpWebRequest;
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                    if (timedOutRequest != null)
                    {
                        timedOutRequest.Abort();
                    }
                    allDone.Set();
                }
            }, request, ConnectionTimeout, true);

            //This blocks this method from exiting until allDone is set.
            allDone.WaitOne();

            // Clearing the local variable does not cancel anything. The request has already
            // completed, or been aborted by the timeout callback, before the wait returned.
            request = null;

            return result;
        }
    }


}
