/*
 * Fetches device and layout records from the VMS REST service as JSON and turns each reply into a
 * result object holding the parsed record or records, the Server header, and an error code with a
 * message. Every method builds the same kind of URL: a base made of UriScheme, "://" and
 * HostAddress, a path from MakeUriPath, and a query that always holds _format=JSON and, for the
 * device calls, an optional _with. Each lookup comes in HttpClient variants, either awaited or
 * blocking on the task, and in HttpWebRequest variants that block on a ManualResetEvent while a
 * thread-pool wait enforces ConnectionTimeout. Failures caught by each method's handlers are
 * reported through Error and ErrorMessage instead of being thrown, and each call creates and
 * releases its own client.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Threading;

namespace WaveVMSApi
{
    public partial class WaveRESTClient : WaveClient
    {
        /// <summary>
        /// Requests one device by id and parses the body into a single GetDeviceRecordResponse in
        /// Response. On a handled failure Response is not assigned, and Error and ErrorMessage
        /// describe the fault. A blank or whitespace _with is left out of the query.
        /// </summary>
        public async Task<GetDeviceRecordResult> getDeviceRecordAsync(string deviceId, string _with="")
        {
            GetDeviceRecordResult result = new GetDeviceRecordResult();
            string path = MakeUriPath("devices", deviceId);
            string queryString = "";
            var param = new Dictionary<string, string>();
            // _format is always added, so the Count check below always passes and the query is
            // never empty.
            param.Add("_format", "JSON");
            if (!string.IsNullOrWhiteSpace(_with))
            {
                param.Add("_with", _with);
            }

            if (param.Count() > 0)
            {
                // Keys and values are joined as given, with no escaping, so _with must already be
                // URL-safe. For example, _with "x" gives a query holding _format=JSON and _with=x
                // separated by "&".
                queryString += "?" + String.Join("&", param.Select(x => x.Key + "=" + x.Value));
            }
            // HostAddress is parsed as the authority, so a value with a port such as "host:8443"
            // keeps that port in the base.
            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(path + queryString, UriKind.Relative);
            // Standard relative resolution applies here, so a path that begins with "/" replaces
            // any path in the base instead of being appended to it.
            Uri uri = new Uri(baseUri, relativeUri);
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler clientHandler = new HttpClientHandler();
            
            // Default credentials let the handler answer an authentication challenge with the
            // identity of the running process, in addition to the explicit Authorization header
            // set below.
            clientHandler.UseDefaultCredentials = true;


            // Pass the handler to httpclient(from you are calling api)
            clientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            // A new client is built for each call. Disposing it after the catch blocks also
            // disposes this handler, because the handler is passed through the constructor that
            // owns it.
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(clientHandler);
            try
            {
                
                    // The headers go on this client's defaults, and since the client serves only
                    // this one request they affect nothing else.
                    client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                    // ConnectionTimeout in milliseconds, as in the HttpWebRequest methods.
                    client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                    var task = await client.GetAsync(uriBuilder.ToString());
                    // EnsureSuccessStatusCode throws HttpRequestException for any non-2xx status,
                    // so an HTTP error skips the parsing and goes to the first handler, where the
                    // status number is read back out of the message.
                    var message = task.EnsureSuccessStatusCode();
                    var headers = message.Headers.Server;
                    // Server is left unassigned when the reply has no Server header. Otherwise its
                    // product tokens are joined into one string.
                    if (headers != null)
                    {
                        result.Server = headers.ToString();
                    }
                    // Waiting on Result blocks until the whole body has been read, and only then
                    // is it parsed. A failure while reading or parsing ends up in one of the
                    // handlers below.
                    var content = message.Content.ReadAsStringAsync();
                    result.Response = Utility.FromJson<GetDeviceRecordResponse>(content.Result);


            }
            catch (System.Net.Http.HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                // Error starts as the exception's HResult and may be refined twice below.
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                    // Only an inner exception with this exact HResult turns the error into
                    // Timeout. Any other inner exception just adds its message on a new line.
                    if (ex.InnerException.HResult == -2146233029) result.Error = (int)WaveApiResultError.Timeout;
                }
                // Enum.GetValues returns the members sorted by value, and the filter keeps those
                // valued 200 to 505. The first one whose decimal text occurs anywhere in
                // ErrorMessage wins, even over the Timeout set just above. For example, a message
                // containing "404 (Not Found)" sets Error to a member valued 404, if one exists.
                foreach (WaveApiResultError error in Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList())
                {
                    string code = ((int)error).ToString();
                    // The test is a plain substring match, so the number may also be found inside
                    // longer digit runs in the message text.
                    if (result.ErrorMessage.Contains(code))
                    {
                        result.Error = (int)error;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports expiry of client.Timeout as TaskCanceledException, so this
                // becomes Timeout. Its message text is looked up from the shared error dictionary
                // instance.
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                // Any other exception, including one raised while reading or parsing the body, is
                // stored as Other with only its Message.
                result.Error = (int)WaveApiResultError.Other;
                result.ErrorMessage = ex.Message;
            }
            // The client is disposed after the handlers have finished, so it is released both on
            // success and on a handled failure.
            client.Dispose();
            
            return result;
        }

        /// <summary>
        /// Blocking HttpWebRequest version of the device list. BeginGetResponse starts the request,
        /// a thread-pool wait on its AsyncWaitHandle watches for ConnectionTimeout, and the caller
        /// blocks on allDone until either the response callback or the timeout callback signals it.
        /// The parsed array goes to Devices.
        /// </summary>
        public GetDeviceRecordsResult getDeviceRecords(string _with="")
        {
            GetDeviceRecordsResult result = new GetDeviceRecordsResult();
            string method = "GET";
            string path = MakeUriPath("devices");
            string queryString = "";
            var param = new Dictionary<string, string>();
            param.Add("_format", "JSON");
            if (!string.IsNullOrWhiteSpace(_with))
            {
                param.Add("_with", _with);
            }

            if (param.Count() > 0)
            {
                queryString += "?" + String.Join("&", param.Select(x => x.Key + "=" + x.Value));
            }
            // No UriKind is given here, but the formatted string is absolute, so the base is the
            // same as in the HttpClient variants.
            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri relativeUri = new Uri(path + queryString, UriKind.Relative);
            Uri uri = new Uri(baseUri, relativeUri);
            UriBuilder uriBuilder = new UriBuilder(uri);
#pragma warning disable SYSLIB0014
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
#pragma warning restore SYSLIB0014
            myHttpWebRequest.Method = method;
            // DefaultCredentials here plays the same role as UseDefaultCredentials in the
            // HttpClient variants.
            myHttpWebRequest.Credentials = CredentialCache.DefaultCredentials;
            // The certificate callback is added to this request only, not to a process-wide
            // setting.
            myHttpWebRequest.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // All three limits take ConnectionTimeout in milliseconds, as the HttpClient variants do.
            myHttpWebRequest.Timeout = ConnectionTimeout;
            // HttpWebRequest.Timeout applies to the synchronous GetResponse and not to
            // BeginGetResponse. For this asynchronous call, the limit on the whole exchange
            // therefore comes from the thread-pool wait below.
            myHttpWebRequest.ContinueTimeout = ConnectionTimeout;
            myHttpWebRequest.ReadWriteTimeout = ConnectionTimeout;
            myHttpWebRequest.ContentType = "application/json";
            myHttpWebRequest.KeepAlive = true;
            // This fixed browser-style User-Agent differs from the RequestConstants value that the
            // HttpClient variants send.
            myHttpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            // Scheme, a space, then the parameter: the same pair the HttpClient variants pass to
            // AuthenticationHeaderValue.
            myHttpWebRequest.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
            // allDone starts unsignaled. The final WaitOne returns only after one of the two
            // callbacks sets it.
            ManualResetEvent allDone = new ManualResetEvent(false);
            // The waited handle completes together with the request. The wait callback receives
            // the request as its state, uses WaveClient.ConnectionTimeout in milliseconds as its
            // limit, and runs at most once because executeOnlyOnce is true.
            ThreadPool.RegisterWaitForSingleObject(
                   myHttpWebRequest.BeginGetResponse(asyncResult =>
                   {
                       // AsyncState is the request object passed as the second argument to
                       // BeginGetResponse.
                       var request = (HttpWebRequest)asyncResult.AsyncState;
                       try
                       {
                           // EndGetResponse throws WebException both for an error status from the
                           // server and for transport failures or an abort, and each case is
                           // sorted below.
                           System.Net.HttpWebResponse httpWebResponse = (HttpWebResponse)request.EndGetResponse(asyncResult);
                           using (var responseStream = httpWebResponse.GetResponseStream())
                           {
                               // The Server header comes straight from the header collection and
                               // is null when the reply has none.
                               result.Server = httpWebResponse.Headers["Server"];
                               using (var reader = new StreamReader(responseStream))
                               {
                                   string responseString = reader.ReadToEnd();
                                   // The body is parsed as an array, so Devices holds one
                                   // GetDeviceRecordResponse per device in the reply.
                                   result.Devices = Utility.FromJson<GetDeviceRecordResponse[]>(responseString);
                               };
                           }
                           httpWebResponse.Close();
                       }
                       catch (WebException wex)
                       {
                           Trace.WriteLine(wex);
                           // ProtocolError means the server answered with an error status. Error
                           // first takes the WebExceptionStatus number and is then replaced by the
                           // HTTP status when a response is attached. For example, a 401 reply
                           // leaves Error at 401.
                           if (wex.Status == WebExceptionStatus.ProtocolError)
                           {
                               result.Error = (int)wex.Status;
                               result.ErrorMessage = wex.Message;
                               if (wex.Response != null)
                               {
                                   var response = wex.Response as HttpWebResponse;
                                   result.Error = (int)response.StatusCode;
                                   // Closing the attached error response releases its connection.
                                   wex.Response.Close();
                               }
                           }
                           else if (wex.Status != WebExceptionStatus.RequestCanceled)
                           {
                               // Reached for statuses other than ProtocolError and
                               // RequestCanceled. The skipped RequestCanceled case is what an
                               // Abort from the timeout callback produces, so the Timeout error
                               // set there is not overwritten.
                               result.Error = (int)wex.Status;
                               result.ErrorMessage = wex.Message;
                           }
                       }
                       catch (Exception ex)
                       {
                           // Failures outside WebException, such as one raised while parsing, are
                           // stored as Other.
                           Trace.WriteLine(ex);
                           result.Error = (int)WaveApiResultError.Other;
                           result.ErrorMessage = ex.Message;
                       }
                       // Set on every path of the response callback, including the one that
                       // follows an abort.
                       allDone.Set();
                   }, myHttpWebRequest).AsyncWaitHandle,
                   (state, timedOut) =>
                   {
                       // When timedOut is false the handle completed first, so nothing is done
                       // here and the response callback releases the caller.
                       if (timedOut)
                       {
                           HttpWebRequest request = state as HttpWebRequest;
                           result.Error = (int)WaveApiResultError.Timeout;
                           result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                           if (request != null)
                           {
                               // Abort ends the pending request, which makes EndGetResponse in the
                               // response callback throw with RequestCanceled.
                               request.Abort();
                           }
                           // Releases the waiting caller at once with the Timeout result.
                           allDone.Set();
                       }
                   },
                   myHttpWebRequest,
                   WaveClient.ConnectionTimeout,
                   true);
            // Blocks the calling thread until a callback signals, so this method must not be
            // called where blocking is not allowed.
            allDone.WaitOne();
            myHttpWebRequest = null;
            return result;
        }

        /// <summary>
        /// This is the blocking HttpClient variant of getDeviceRecords, and it waits on
        /// GetResult.
        /// </summary>
        public GetDeviceRecordsResult getDeviceRecordsClient(string _with = "")
        {
            // Same URL, headers and error mapping as getDeviceRecordAsync, but the reply is parsed
            // into Devices as an array.
            GetDeviceRecordsResult result = new GetDeviceRecordsResult();
            string path = MakeUriPath("devices");
            string queryString = "";
            var param = new Dictionary<string, string>();
            param.Add("_format", "JSON");
            if (!string.IsNullOrWhiteSpace(_with))
            {
                param.Add("_with", _with);
            }

            if (param.Count() > 0)
            {
                queryString += "?" + String.Join("&", param.Select(x => x.Key + "=" + x.Value));
            }
            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(path + queryString, UriKind.Relative);
            Uri uri = new Uri(baseUri, relativeUri);
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler handler = new HttpClientHandler();
            // Pass the handler to httpclient(from you are calling api)
            handler.UseDefaultCredentials = true;
            handler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            // As in the async variants, the client owns its handler and is disposed after the
            // catch blocks.
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(handler);
            try
            {
                
                    client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                    // ConnectionTimeout in milliseconds, the same as in getDeviceRecordAsync.
                    client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                    // The request starts here, and the call below blocks the current thread until
                    // it finishes.
                    var task = client.GetAsync(uriBuilder.ToString());
                    // GetResult throws failures unwrapped, so an HTTP error or a timeout reaches
                    // the two specific handlers below.
                    var message = task.GetAwaiter().GetResult().EnsureSuccessStatusCode();
                    var headers = message.Headers.Server;
                    if (headers != null)
                    {
                        // Server is left unassigned when the reply has no Server header.
                        result.Server = headers.ToString();
                    }
                    var content = message.Content.ReadAsStringAsync();
                    // Result blocks until the body has been read, and the array is then parsed
                    // into Devices.
                    result.Devices = Utility.FromJson<GetDeviceRecordResponse[]>(content.Result);

            }
            catch (System.Net.Http.HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                    // As in the other HttpClient methods, only this exact inner HResult maps to
                    // Timeout, and the scan below can still replace it with an HTTP code found in
                    // the message.
                    if (ex.InnerException.HResult == -2146233029) result.Error = (int)WaveApiResultError.Timeout;
                }
                // The first member valued 200 to 505, in ascending order, whose number appears in
                // the message text decides Error.
                foreach (WaveApiResultError error in Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList())
                {
                    string code = ((int)error).ToString();
                    if (result.ErrorMessage.Contains(code))
                    {
                        result.Error = (int)error;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // Expiry of client.Timeout arrives here as TaskCanceledException and is stored as
                // Timeout.
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Other;
                // Unlike the other methods, this stores the full ex.ToString(), so ErrorMessage
                // includes the exception type and stack trace.
                result.ErrorMessage = ex.ToString();
            }
            // Disposing here also disposes the handler the client owns.
            client.Dispose();
            client = null;
            return result;
        }

        /// <summary>
        /// Fully awaited version of the device list: both the response and the body read are
        /// awaited, so no thread is blocked while waiting. Error mapping is the same as in the
        /// other HttpClient methods.
        /// </summary>
        public async Task<GetDeviceRecordsResult> getDeviceRecordsAsync(string _with="")
        {
            GetDeviceRecordsResult result = new GetDeviceRecordsResult();

            string path = MakeUriPath("devices");
            string queryString = "";
            var param = new Dictionary<string, string>();
            param.Add("_format", "JSON");
            if (!string.IsNullOrWhiteSpace(_with))
            {
                param.Add("_with", _with);
            }
            // _format is always present, so a query is always appended.
            if (param.Count() > 0)
            {
                queryString += "?" + String.Join("&", param.Select(x => x.Key + "=" + x.Value));
            }
            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(path + queryString, UriKind.Relative);
            Uri uri = new Uri(baseUri, relativeUri);
            UriBuilder uriBuilder = new UriBuilder(uri);
            
            HttpClientHandler clientHandler = new HttpClientHandler();
            // Pass the handler to httpclient(from you are calling api)
            clientHandler.UseDefaultCredentials = true;
            clientHandler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            // One client per call, disposed after the catch blocks together with its handler.
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(clientHandler);
            
                try
                {
                    client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                    client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                    // ConnectionTimeout in milliseconds.
                    client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                    var task = await client.GetAsync(uriBuilder.ToString());
                    // A non-2xx status throws here and goes to the HttpRequestException handler.
                    var message = task.EnsureSuccessStatusCode();
                    var headers = message.Headers.Server;
                    if (headers != null)
                    {
                        result.Server = headers.ToString();
                    }
                    // The body read is awaited here, unlike the variants that wait on Result.
                    var content = await message.Content.ReadAsStringAsync();
                    result.Devices = Utility.FromJson<GetDeviceRecordResponse[]>(content);
                }
                catch (System.Net.Http.HttpRequestException ex)
                {
                    Trace.WriteLine(ex);
                    // Error starts as the HResult and may be replaced by Timeout or by a member
                    // valued 200 to 505 whose number appears in the message.
                    result.Error = ex.HResult;
                    result.ErrorMessage = ex.Message;
                    if (ex.InnerException != null)
                    {
                        result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                        if (ex.InnerException.HResult == -2146233029) result.Error = (int)WaveApiResultError.Timeout;
                    }
                    // Members are checked in ascending value order, and the first substring match
                    // wins.
                    foreach (WaveApiResultError error in Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList())
                    {
                        string code = ((int)error).ToString();
                        if (result.ErrorMessage.Contains(code))
                        {
                            result.Error = (int)error;
                            break;
                        }
                    }
                }
                catch (TaskCanceledException ex)
                {
                    Trace.WriteLine(ex);
                    // client.Timeout expiry comes through as TaskCanceledException.
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    result.Error = (int)WaveApiResultError.Other;
                    // Every remaining failure, including a JSON parsing error, becomes Other.
                    result.ErrorMessage = ex.Message;
                }
                client.Dispose();

            return result;
        }

        /// <summary>
        /// Blocking HttpWebRequest lookup of one layout by id, with the same callback and timeout
        /// flow as getDeviceRecords. The body is parsed into a single GetLayoutRecordResponse in
        /// Response.
        /// </summary>
        public GetLayoutRecordResult getLayoutRecord(string layoutId)
        {
            GetLayoutRecordResult result = new GetLayoutRecordResult();
            string method = "GET";
            string path = MakeUriPath("layouts", layoutId);
            string queryString = "";
            var param = new Dictionary<string, string>();
            // Layouts take no _with, so the query is always exactly "?_format=JSON".
            param.Add("_format", "JSON");

            if (param.Count() > 0)
            {
                queryString += "?" + String.Join("&", param.Select(x => x.Key + "=" + x.Value));
            }
            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri relativeUri = new Uri(path + queryString, UriKind.Relative);
            Uri uri = new Uri(baseUri, relativeUri);
            UriBuilder uriBuilder = new UriBuilder(uri);
#pragma warning disable SYSLIB0014
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
#pragma warning restore SYSLIB0014
            myHttpWebRequest.Method = method;
            myHttpWebRequest.Credentials = CredentialCache.DefaultCredentials;
            myHttpWebRequest.ServerCertificateValidationCallback += Utility.RemoteCertificateValidationCallback;
            // As in getDeviceRecords, these limits do not bound the asynchronous BeginGetResponse.
            // The registered wait below enforces ConnectionTimeout instead.
            myHttpWebRequest.Timeout = ConnectionTimeout;
            myHttpWebRequest.ContinueTimeout = ConnectionTimeout;
            myHttpWebRequest.ReadWriteTimeout = ConnectionTimeout;
            myHttpWebRequest.ContentType = "application/json";
            myHttpWebRequest.KeepAlive = true;
            // The same fixed User-Agent as getDeviceRecords, not the RequestConstants value.
            myHttpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
            myHttpWebRequest.Headers.Add("Authorization", GetAuthScheme() + " " + GetAuthorizationParam());
            // Signaled by whichever callback finishes first. WaitOne below blocks until then.
            ManualResetEvent allDone = new ManualResetEvent(false);
            // The wait has a ConnectionTimeout limit and runs once. If it times out first it
            // aborts the request, which the response callback sees as RequestCanceled.
            ThreadPool.RegisterWaitForSingleObject(
                   myHttpWebRequest.BeginGetResponse(asyncResult =>
                   {
                       var request = (HttpWebRequest)asyncResult.AsyncState;
                       try
                       {
                           // A non-2xx reply or a transport failure throws WebException here.
                           System.Net.HttpWebResponse httpWebResponse = (HttpWebResponse)request.EndGetResponse(asyncResult);
                           using (var responseStream = httpWebResponse.GetResponseStream())
                           {
                               result.Server = httpWebResponse.Headers["Server"];
                               using (var reader = new StreamReader(responseStream))
                               {
                                   string responseString = reader.ReadToEnd();
                                   // The body is parsed into a single GetLayoutRecordResponse.
                                   result.Response = Utility.FromJson<GetLayoutRecordResponse>(responseString);
                               };
                           }
                           httpWebResponse.Close();
                       }
                       catch (WebException wex)
                       {
                           Trace.WriteLine(wex);
                           // For ProtocolError, Error ends up as the HTTP status code when a
                           // response is attached; otherwise it keeps the WebExceptionStatus
                           // number.
                           if (wex.Status == WebExceptionStatus.ProtocolError)
                           {
                               result.Error = (int)wex.Status;
                               result.ErrorMessage = wex.Message;
                               if (wex.Response != null)
                               {
                                   var response = wex.Response as HttpWebResponse;
                                   result.Error = (int)response.StatusCode;
                                   wex.Response.Close();
                               }
                           }
                           else if (wex.Status != WebExceptionStatus.RequestCanceled)
                           {
                               // RequestCanceled is skipped so that a Timeout set after Abort
                               // stays in place.
                               result.Error = (int)wex.Status;
                               result.ErrorMessage = wex.Message;
                           }
                       }
                       catch (Exception ex)
                       {
                           Trace.WriteLine(ex);
                           result.Error = (int)WaveApiResultError.Other;
                           result.ErrorMessage = ex.Message;
                       }
                       // Releases the caller on every path through the response callback.
                       allDone.Set();
                   }, myHttpWebRequest).AsyncWaitHandle,
                   (state, timedOut) =>
                   {
                       // Only a real timeout acts. A completed request is handled entirely by the
                       // response callback.
                       if (timedOut)
                       {
                           HttpWebRequest request = state as HttpWebRequest;
                           result.Error = (int)WaveApiResultError.Timeout;
                           result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                           if (request != null)
                           {
                               // Aborting makes the pending EndGetResponse fail with
                               // RequestCanceled, which leaves this Timeout result unchanged.
                               request.Abort();
                           }
                           allDone.Set();
                       }
                   },
                   myHttpWebRequest,
                   WaveClient.ConnectionTimeout,
                   true);
            // Blocks the calling thread until one of the callbacks signals.
            allDone.WaitOne();
            myHttpWebRequest = null;
            return result;
        }

        /// <summary>
        /// This is the blocking HttpClient variant of getLayoutRecord.
        /// </summary>
        public GetLayoutRecordResult getLayoutRecordClient(string layoutId)
        {
            // Same URL as getLayoutRecord, with only _format in the query, but sent with
            // HttpClient and the same error mapping as the other HttpClient methods.
            GetLayoutRecordResult result = new GetLayoutRecordResult();
            string path = MakeUriPath("layouts", layoutId);
            string queryString = "";
            var param = new Dictionary<string, string>();
            param.Add("_format", "JSON");

            if (param.Count() > 0)
            {
                queryString += "?" + String.Join("&", param.Select(x => x.Key + "=" + x.Value));
            }
            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress), UriKind.Absolute);
            Uri relativeUri = new Uri(path + queryString, UriKind.Relative);
            Uri uri = new Uri(baseUri, relativeUri);
            UriBuilder uriBuilder = new UriBuilder(uri);

            HttpClientHandler handler = new HttpClientHandler();
            // Pass the handler to httpclient(from you are calling api)
            handler.UseDefaultCredentials = true;
            handler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            // The client owns the handler, and both are disposed after the catch blocks.
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(handler);
            try
            {

                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                // The request starts here, and the line below blocks on it.
                var task = client.GetAsync(uriBuilder.ToString());
                // EnsureSuccessStatusCode throws on non-2xx, and GetResult throws a transport
                // failure unwrapped, so the handlers below receive both.
                var message = task.GetAwaiter().GetResult().EnsureSuccessStatusCode();
                var headers = message.Headers.Server;
                if (headers != null)
                {
                    // Server is left unassigned when the header is absent.
                    result.Server = headers.ToString();
                }
                var content = message.Content.ReadAsStringAsync();
                // Result blocks until the body is read, then the single layout record is parsed.
                result.Response = Utility.FromJson<GetLayoutRecordResponse>(content.Result);

            }
            catch (System.Net.Http.HttpRequestException ex)
            {
                Trace.WriteLine(ex);
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                    // This exact inner HResult maps to Timeout. The scan below may still replace
                    // it with an HTTP status found in the message.
                    if (ex.InnerException.HResult == -2146233029) result.Error = (int)WaveApiResultError.Timeout;
                }
                // Members valued 200 to 505 are checked in ascending order. For example, a message
                // containing "403" picks a member valued 403, if there is one.
                foreach (WaveApiResultError error in Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505).ToList())
                {
                    string code = ((int)error).ToString();
                    if (result.ErrorMessage.Contains(code))
                    {
                        result.Error = (int)error;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                Trace.WriteLine(ex);
                // client.Timeout expiry arrives as TaskCanceledException.
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Other;
                // Any other failure is stored as Other with its Message.
                result.ErrorMessage = ex.Message;
            }
            // Disposing releases both the client and its handler.
            client.Dispose();
            client = null;
            return result;
        }
    }
}
