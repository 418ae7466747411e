using System;
using System.Net;
using System.Text;
using System.Threading;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Diagnostics;

namespace WaveVMSApi
{
    public partial class WaveRESTClient : WaveClient
    {
        public WaveRESTClient(string host, string username, string password, string authType = "Bearer", string uriScheme = "https")
            : base(host, username, password, authType, uriScheme)
        {
        }

        /// <summary>
        /// Logs in with the client's username and password and returns the new session. The
        /// credentials travel in the body, so no Authorization header is sent.
        /// </summary>
        public CreateSessionResult postCreateSession(bool setCookie)
        {
            var result = new CreateSessionResult();

            string method = "POST";

            string urlpath = MakeUriPath("login/sessions", "", "", "", "");
            string reqBody = Utility.ToJson(new CreateSessionRequestDto() { username = Username, password = Password, setCookie = setCookie });

            Uri baseUri = new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress));
            Uri relativeUri = new Uri(urlpath, UriKind.Relative);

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

            ManualResetEvent allDone = new ManualResetEvent(false);

            ThreadPool.RegisterWaitForSingleObject(request.BeginGetRequestStream(asyncResult1 =>
            {
                var r = (HttpWebRequest)asyncResult1.AsyncState;
                try
                {
                    using (var stream = r.EndGetRequestStream(asyncResult1))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(reqBody);
                        stream.Write(bytes, 0, bytes.Length);
                    }

                    ThreadPool.RegisterWaitForSingleObject(r.BeginGetResponse(asyncResult2 =>
                    {
                        var tmprequest = (HttpWebRequest)asyncResult2.AsyncState;
                        try
                        {
                            var response = (HttpWebResponse)tmprequest.EndGetResponse(asyncResult2);
                            using (var stream = response.GetResponseStream())
                            {
                                result.Server = response.Headers["Server"];
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    result.Response = Utility.FromJson<UserSessionDto>(reader.ReadToEnd());
                                }
                            }
                            response.Close();
                        }
                        catch (WebException ex)
                        {
                            Trace.WriteLine(ex);
                            // A wrong password or a wrong version prefix comes back as 401 here.
                            if (ex.Status == WebExceptionStatus.ProtocolError)
                            {
                                result.Error = (int)ex.Status;
                                result.ErrorMessage = ex.Message;

                                if (ex.Response != null)
                                {
                                    var response = ex.Response as HttpWebResponse;
                                    result.Error = (int)response.StatusCode;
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

                    }, r).AsyncWaitHandle, (state, timedOut) =>
                    {
                        if (timedOut)
                        {
                            var timedOutRequest = state as HttpWebRequest;
                            if (timedOutRequest != null)
                            {
                                timedOutRequest.Abort();
                            }
                            result.Error = (int)WaveApiResultError.Timeout;
                            result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                            allDone.Set();
                        }
                    }, r, ConnectionTimeout, true);
                }
                catch (WebException ex)
                {
                    Trace.WriteLine(ex);
                    if (ex.Status != WebExceptionStatus.RequestCanceled)
                    {
                        result.Error = (int)ex.Status;
                        result.ErrorMessage = ex.Message;
                    }
                    allDone.Set();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    result.Error = (int)WaveApiResultError.Exception;
                    result.ErrorMessage = ex.Message;
                    allDone.Set();
                }
            }, request).AsyncWaitHandle, (state, timedOut) =>
            {
                if (timedOut)
                {
                    var timedOutRequest = state as HttpWebRequest;
                    if (timedOutRequest != null)
                    {
                        timedOutRequest.Abort();
                    }
                    result.Error = (int)WaveApiResultError.Timeout;
                    result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
                    allDone.Set();
                }
            }, request, ConnectionTimeout, true);

            //This blocks this method from exiting until allDone is set.
            allDone.WaitOne();

            request = null;

            return result;
        }

        /// <summary>
        /// HttpClient form of postCreateSession.
        /// </summary>
        public CreateSessionResult postCreateSessionClient(bool setCookie)
        {
            return postCreateSessionAsync(setCookie).Result;
        }

        /// <summary>
        /// Asynchronous form of postCreateSession.
        /// </summary>
        public Task<CreateSessionResult> postCreateSessionAsync(bool setCookie)
        {
            return SendAsync<CreateSessionResult>(HttpMethod.Post, MakeUriPath("login/sessions"), new CreateSessionRequestDto() { username = Username, password = Password, setCookie = setCookie },
                (result, json) => result.Response = Utility.FromJson<UserSessionDto>(json), false);
        }

        /// <summary>
        /// HttpClient form of getSession: reads one session by its token, without authorization.
        /// </summary>
        public getSessionResult getSessionClient(string token)
        {
            return getSessionAsync(token).Result;
        }

        /// <summary>
        /// Asynchronous form of getSession.
        /// </summary>
        public Task<getSessionResult> getSessionAsync(string token)
        {
            return SendAsync<getSessionResult>(HttpMethod.Get, MakeUriPath("login/sessions", token) + MakeQuery("_format", "JSON"), null,
                (result, json) => result.Response = Utility.FromJson<UserSessionDto>(json), false);
        }
    }
}
