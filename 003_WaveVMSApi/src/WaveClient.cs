/*
 * Talks to a Wave VMS server over REST for one host and user: it produces the Authorization header
 * value, builds versioned request paths and sends requests. Bearer sessions and the server version
 * learned from them are kept per host in the shared repository returned by
 * WaveConnectionRespository.Instance(), so clients for the same host see the same cached session.
 * Before a request, SendAsync asks GetAuthorizationParam for a token. That method checks the
 * cached token with the server, reuses it on a timeout, or creates a new session through
 * GetSessionTokenClient. The version array, refreshed from each session reply's Server header,
 * then decides whether MakeUriPath emits rest/v1, v2, v3 or v4, and SendAsync folds replies and
 * failures into a result's Error, ErrorMessage, Server and Response.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace WaveVMSApi
{
    public class WaveClient : IDisposable
    {
        /// <summary>
        /// Defaults to HTTPS, but the constructor overwrites it with its uriScheme argument;
        /// SendAsync places it before Uri.SchemeDelimiter and the host.
        /// </summary>
        private string _UriScheme = Uri.UriSchemeHttps;
        /// <summary>
        /// Four-part server version as strings, e.g. {"5","1","0","0"}; only elements 0 and 1 are
        /// read here, as major and minor, to choose the REST path.
        /// </summary>
        private string[] _Version;
        /// <summary>
        /// Request timeout in milliseconds applied to each HttpClient in SendAsync; being static,
        /// one value is shared by every WaveClient.
        /// </summary>
        static public int ConnectionTimeout
        {
            get
            {
                return _ConnectionTimeout;
            }
            set
            {
                _ConnectionTimeout = value;
            }
        }
        public WaveClient(string host, string username, string password, string authType = "Bearer", string uriScheme = "https")
        {
            _UriScheme = uriScheme;
            HostAddress = host;
            Username = username;
            Password = password;
            AuthType = authType;

            CancellationTokenSource = new CancellationTokenSource();
            _Version = new string[] { "5", "1", "0", "0" };

            WaveConnectionSession connection;
            if (WaveConnectionRespository.Instance().Connections.TryGetValue(host, out connection))
            {
                Version = connection.Version;
            }
        }
        /// <summary>
        /// Both the finalizer and Dispose() only cancel the token source; Dispose() does not
        /// suppress finalization, so the IsCancellationRequested check in Dispose(bool) stops the
        /// second call from cancelling again.
        /// </summary>
        ~WaveClient()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// The disposing flag does not change the work: a null source is skipped, and otherwise the
        /// source is cancelled but not disposed.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (CancellationTokenSource != null && CancellationTokenSource.IsCancellationRequested == false)
            {
                CancellationTokenSource.Cancel();
            }
        }
        public string UriScheme
        { get { return _UriScheme; } set { _UriScheme = value; } }

        /// <summary>
        /// Reads and writes go straight to the repository instead of a field, so the value is
        /// whatever was last stored for the host; reads are keyed by host and user, writes by host
        /// only.
        /// </summary>
        public UserSessionDto Session
        {
            get
            {
                return WaveConnectionRespository.Instance().GetSession(HostAddress,Username);
            }
            set
            {
                WaveConnectionRespository.Instance().SetSession(HostAddress, value);
            }
        }
        public int Id { get; private set; }
        public string CommandName { get; private set; }


        public string HostAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public CancellationTokenSource CancellationTokenSource { get; set; }
        public string AuthType { get; set; }

        /// <summary>
        /// Used as the scheme of the Authorization header in SendAsync, paired with the value from
        /// GetAuthorizationParam.
        /// </summary>
        public string GetAuthScheme()
        {
            return AuthType;
        }
        public string[] Version
        {
            get { return _Version; }
            set { _Version = value; }
        }
        /// <summary>
        /// Returns the credential half of the Authorization header. For Basic it is Base64 of ASCII
        /// "user:password", e.g. "a:b" gives "YTpi". Every other AuthType takes the token path:
        /// with no cached token a new session is created; otherwise the cached token is checked
        /// with the server and kept only if the check succeeds, has more than one second left and
        /// names this user.
        /// </summary>
        public string GetAuthorizationParam()
        {
            string param = "";
            if (AuthType == "Basic")
            {
                param = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Username + ":" + Password));
            }
            else
            {
                var token = WaveConnectionRespository.Instance().GetSession(HostAddress, Username);
                if (token == null || string.IsNullOrWhiteSpace(token.token))
                {
                    param = GetSessionTokenClient();
                }
                else
                {
                    // The host's connection supplies the version for the checking client, and
                    // after a successful check it receives the new AuthType, Server and session.
                    WaveConnectionSession connection;
                    WaveConnectionRespository.Instance().Connections.TryGetValue(HostAddress, out connection);

                    // The checking client is always built as Bearer over https, whatever AuthType
                    // and UriScheme this client holds.
                    var restClient = new WaveRESTClient(HostAddress, Username, Password, "Bearer", "https");
                    restClient.Version = connection.Version;
                    var sessionResult = restClient.getSessionClient(token.token);
                    // expiresInS - 1 > 0 requires at least 2 seconds left; a reply of 1 falls to
                    // the last else and creates a new session. The stored ExpireTime is also one
                    // second short, e.g. expiresInS 3600 gives now + 3599 s.
                    if (sessionResult.Error == 0 && (sessionResult.Response.expiresInS -1) > 0)
                    {
                        // A token that belongs to another user is not reused; a fresh session is
                        // created for this client's user instead.
                        if (sessionResult.Response.username == Username)
                        {
                            sessionResult.Response.ExpireTime = DateTime.Now.AddSeconds(sessionResult.Response.expiresInS -1 );
                            param = sessionResult.Response.token;


                            // The Server header of the check reply refreshes this client's
                            // version, which later MakeUriPath calls read.
                            Version = Utility.GetVersionValueFromHeaderServer(sessionResult.Server);
                            connection.AuthType = AuthType;
                            connection.Server = sessionResult.Server;

                            connection.SetSession(sessionResult.Response);

                        }
                        else
                        {
                            param = GetSessionTokenClient();
                        }
                    }
                    else if (sessionResult.Error == (int)WaveApiResultError.Timeout)
                    {
                        // When the check times out, the cached token is returned unchecked; any
                        // other error creates a new session.
                        param = token.token;
                    }
                    else
                        param = GetSessionTokenClient();
                }
            }

            return param;
        }

        /// <summary>
        /// Async twin of GetAuthorizationParam with two differences: only AuthType "Bearer" reaches
        /// the token path, so any type other than Basic and Bearer yields an empty string, and the
        /// checking client takes this client's Version, not the repository connection's.
        /// </summary>
        public async Task<String> GetAuthorizationParamAsync()
        {
            string param = "";
            if (AuthType == "Basic")
            {
                param = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(Username + ":" + Password));

            }
            else if (AuthType == "Bearer")
            {
                var session = WaveConnectionRespository.Instance().GetSession(HostAddress, Username);
                if (session == null || string.IsNullOrWhiteSpace(session.token))
                {
                    param = await GetSessionTokenAsync();
                }
                else
                {
                    WaveConnectionSession connection;
                    WaveConnectionRespository.Instance().Connections.TryGetValue(HostAddress, out connection);

                    var restClient = new WaveRESTClient(HostAddress, Username, Password, "Bearer", "https");
                    restClient.Version = Version;
                    var sessionResult = await restClient.getSessionAsync(session.token);
                    if (sessionResult.Error == 0 && sessionResult.Response.expiresInS -1  > 0)
                    {

                        if (sessionResult.Response.username == Username)
                        {
                            sessionResult.Response.ExpireTime = DateTime.Now.AddSeconds(sessionResult.Response.expiresInS - 1);
                            param = sessionResult.Response.token;

                            Version = Utility.GetVersionValueFromHeaderServer(sessionResult.Server);
                            connection.AuthType = AuthType;
                            connection.Server = sessionResult.Server;

                            connection.SetSession(sessionResult.Response);

                        }
                        else
                        {
                            param = await GetSessionTokenAsync();
                        }
                    }
                    else if (sessionResult.Error == (int)WaveApiResultError.Timeout)
                    {
                        param = session.token;
                    }
                    else
                        param = await GetSessionTokenAsync();
                }
            }

            return param;
        }
        /// <summary>
        /// Creates a new session with the server and stores it. If the first attempt is refused as
        /// Unauthorized, only element 1 of the version is flipped once between 0 and 1, and the
        /// request is retried; a minor other than 0 or 1 gets no retry.
        /// </summary>
        public async Task<string> GetSessionTokenAsync()
        {
            /* token authentication */
            var restClient = new WaveRESTClient(HostAddress, Username, Password, "Bearer", "https");
            restClient.Version = Version;

            var getSessionResult = await restClient.postCreateSessionAsync(true);
            if (getSessionResult.Error == (int)WaveApiResultError.Unauthorized)
            {
                if (restClient.Version[1] == "0")
                {
                    restClient.Version[1] = "1";  // 5.0 => 5.1, 6.0 => 6.1
                    getSessionResult = await restClient.postCreateSessionAsync(true);
                }
                else if (restClient.Version[1] == "1")
                {
                    restClient.Version[1] = "0"; // 5.1 => 5.0, 6.1 => 6.0
                    getSessionResult = await restClient.postCreateSessionAsync(true);
                }
            }

            // Success is judged only by a non-null Response, not by Error. The expiry here is the
            // full expiresInS, without the one-second cut used when a token is checked. The
            // connection and then the session are written to the repository before the token is
            // read back through Session.
            if (getSessionResult.Response != null)
            {
                Version = Utility.GetVersionValueFromHeaderServer(getSessionResult.Server);

                getSessionResult.Response.ExpireTime = DateTime.Now.AddSeconds(getSessionResult.Response.expiresInS);
                WaveConnectionRespository.Instance().SetConnection(HostAddress, AuthType, getSessionResult.Server);
                WaveConnectionRespository.Instance().SetSession(HostAddress, getSessionResult.Response);

                return Session.token;
            }

            // An empty string means neither attempt produced a session.
            return "";

        }
        /// <summary>
        /// Blocking form of GetSessionTokenAsync, with the same retry and storage steps, through
        /// postCreateSession.
        /// </summary>
        public string GetSessionToken()
        {
            /* token authentication */
            var restClient = new WaveRESTClient(HostAddress, Username, Password, "Bearer", "https");
            restClient.Version = Version;
            var getSessionResult = restClient.postCreateSession(true);
            if (getSessionResult.Error == (int)WaveApiResultError.Unauthorized)
            {
                if (restClient.Version[1] == "0")
                {
                    restClient.Version[1] = "1";  // 5.0 => 5.1, 6.0 => 6.1
                    getSessionResult = restClient.postCreateSession(true);
                }
                else if (restClient.Version[1] == "1")
                {
                    restClient.Version[1] = "0"; // 5.1 => 5.0, 6.1 => 6.0
                    getSessionResult = restClient.postCreateSession(true);
                }
            }

            if (getSessionResult.Response != null)
            {
                Version = Utility.GetVersionValueFromHeaderServer(getSessionResult.Server);

                getSessionResult.Response.ExpireTime = DateTime.Now.AddSeconds(getSessionResult.Response.expiresInS);
                WaveConnectionRespository.Instance().SetConnection(HostAddress, AuthType, getSessionResult.Server);
                WaveConnectionRespository.Instance().SetSession(HostAddress, getSessionResult.Response);

                return Session.token;
            }
            return "";
        }
        /// <summary>
        /// Same steps again through postCreateSessionClient; this is the variant
        /// GetAuthorizationParam calls, and so the one SendAsync relies on.
        /// </summary>
        public string GetSessionTokenClient()
        {
            /* token authentication */

            var restClient = new WaveRESTClient(HostAddress, Username, Password, "Bearer", "https");
            restClient.Version = Version;
            var getSessionResult = restClient.postCreateSessionClient(true);
            if (getSessionResult.Error == (int)WaveApiResultError.Unauthorized)
            {
                if (restClient.Version[1] == "0")
                {
                    restClient.Version[1] = "1";  // 5.0 => 5.1, 6.0 => 6.1
                    getSessionResult = restClient.postCreateSessionClient(true);
                }
                else if (restClient.Version[1] == "1")
                {
                    restClient.Version[1] = "0"; // 5.1 => 5.0, 6.1 => 6.0
                    getSessionResult = restClient.postCreateSessionClient(true);
                }
            }

            if (getSessionResult.Response != null)
            {
                Version = Utility.GetVersionValueFromHeaderServer(getSessionResult.Server);

                getSessionResult.Response.ExpireTime = DateTime.Now.AddSeconds(getSessionResult.Response.expiresInS);
                WaveConnectionRespository.Instance().SetConnection(HostAddress, AuthType, getSessionResult.Server);
                WaveConnectionRespository.Instance().SetSession(HostAddress, getSessionResult.Response);

                return Session.token;

            }
            return "";
        }
        /// <summary>
        /// Builds a one-off key from a fresh server nonce: HA1 = MD5(lowercased
        /// user:realm:password), HA2 = MD5(method + ":"), response = MD5(HA1:nonce:HA2), each as
        /// lowercase hex. It returns Base64 of UTF-8 "user:nonce:response" with the lowercased
        /// user, or an empty string when the nonce request fails or has no reply.
        /// </summary>
        public string CreateAuthKeyString(string httpMethod)
        {
            string authKeyString = "";
            var svr = new WaveServerAPIClient(HostAddress, Username, Password, "Bearer", "https");
            var nonceResult = svr.getNonce();
            if (nonceResult.Error == 0 && nonceResult.Response != null && nonceResult.Response.reply != null)
            {
                getNonceDto nonceReply = nonceResult.Response.reply;
                if (nonceReply != null)
                {
                    var hashA1 = CreateMD5Hash(Username.ToLower() + ":" + nonceReply.realm + ":" + Password);
                    // The part after the colon is empty, so only the HTTP method varies this hash.
                    var hash2 = CreateMD5Hash(httpMethod + ":");
                    var hashResp = CreateMD5Hash(hashA1 + ":" + nonceReply.nonce + ":" + hash2);
                    authKeyString = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Username.ToLower() + ":" + nonceReply.nonce + ":" + hashResp));
                }
            }
            return authKeyString;
        }
        /// <summary>
        /// Returns the 16-byte MD5 digest as 32 lowercase hex characters, two per byte via "x2",
        /// e.g. byte 0x0A becomes "0a".
        /// </summary>
        private string CreateMD5Hash(string input)
        {
            // Step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // Step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            md5.Clear();
            md5.Dispose();
            return sb.ToString();
        }
        /// <summary>
        /// Builds a path with no leading slash from cmd and up to four segments. Segments are taken
        /// in order up to the first null or blank one, and anything after it is dropped, so path1
        /// "" with path2 "x" gives just "rest/vN/cmd". Example: Version {"6","0",...}, cmd
        /// "cameras", path1 "12" gives "rest/v3/cameras/12".
        /// </summary>
        public string MakeUriPath(string cmd, string path1 = "", string path2 = "", string path3 = "", string path4 = "")
        {
            string uripath = @"/rest/v2";
            int minor = 1;
            int major = 5;
            // int.TryParse sets the out value to 0 when parsing fails, so a non-numeric major
            // becomes 0 and drops to the 5.1 default below, while a non-numeric minor becomes 0
            // and selects v1 or v3. A version array shorter than two keeps 5.1.
            if (_Version != null && _Version.Length >= 2)
            {
                int.TryParse(_Version[0], out major);
                int.TryParse(_Version[1], out minor);
            }
            // 5.0 maps to rest/v1, 5.1 to rest/v2, 6.0 to rest/v3 and 6.1 to rest/v4. Any other
            // first element takes the defaults, 5.1's rest/v2.
            if (major != 5 && major != 6)
            {
                major = 5;
                minor = 1;
            }
            // Any minor other than 0, e.g. "2", takes the v2 branch here, or v4 under major 6.
            if (major == 5)
            { 
                if (minor == 0)
                {
                    if (string.IsNullOrWhiteSpace(path1))
                    {
                        uripath = string.Format("rest/v1/{0}", cmd);
                    }
                    else if (string.IsNullOrWhiteSpace(path2))
                    {
                        uripath = string.Format("rest/v1/{0}/{1}", cmd, path1);
                    }
                    else if (string.IsNullOrWhiteSpace(path3))
                    {
                        uripath = string.Format("rest/v1/{0}/{1}/{2}", cmd, path1, path2);
                    }
                    else if (string.IsNullOrWhiteSpace(path4))
                    {
                        uripath = string.Format("rest/v1/{0}/{1}/{2}/{3}", cmd, path1, path2, path3);
                    }
                    else
                        uripath = string.Format("rest/v1/{0}/{1}/{2}/{3}/{4}", cmd, path1, path2, path3, path4);
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(path1))
                    {
                        uripath = string.Format("rest/v2/{0}", cmd);
                    }
                    else if (string.IsNullOrWhiteSpace(path2))
                    {
                        uripath = string.Format("rest/v2/{0}/{1}", cmd, path1);
                    }
                    else if (string.IsNullOrWhiteSpace(path3))
                    {
                        uripath = string.Format("rest/v2/{0}/{1}/{2}", cmd, path1, path2);
                    }
                    else if (string.IsNullOrWhiteSpace(path4))
                    {
                        uripath = string.Format("rest/v2/{0}/{1}/{2}/{3}", cmd, path1, path2, path3);
                    }
                    else
                        uripath = string.Format("rest/v2/{0}/{1}/{2}/{3}/{4}", cmd, path1, path2, path3, path4);
                }
            }
            else if (major == 6)
            {
                if (minor == 0)
                {
                    if (string.IsNullOrWhiteSpace(path1))
                    {
                        uripath = string.Format("rest/v3/{0}", cmd);
                    }
                    else if (string.IsNullOrWhiteSpace(path2))
                    {
                        uripath = string.Format("rest/v3/{0}/{1}", cmd, path1);
                    }
                    else if (string.IsNullOrWhiteSpace(path3))
                    {
                        uripath = string.Format("rest/v3/{0}/{1}/{2}", cmd, path1, path2);
                    }
                    else if (string.IsNullOrWhiteSpace(path4))
                    {
                        uripath = string.Format("rest/v3/{0}/{1}/{2}/{3}", cmd, path1, path2, path3);
                    }
                    else
                        uripath = string.Format("rest/v3/{0}/{1}/{2}/{3}/{4}", cmd, path1, path2, path3, path4);
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(path1))
                    {
                        uripath = string.Format("rest/v4/{0}", cmd);
                    }
                    else if (string.IsNullOrWhiteSpace(path2))
                    {
                        uripath = string.Format("rest/v4/{0}/{1}", cmd, path1);
                    }
                    else if (string.IsNullOrWhiteSpace(path3))
                    {
                        uripath = string.Format("rest/v4/{0}/{1}/{2}", cmd, path1, path2);
                    }
                    else if (string.IsNullOrWhiteSpace(path4))
                    {
                        uripath = string.Format("rest/v4/{0}/{1}/{2}/{3}", cmd, path1, path2, path3);
                    }
                    else
                        uripath = string.Format("rest/v4/{0}/{1}/{2}/{3}/{4}", cmd, path1, path2, path3, path4);
                }
            }
            return uripath;
        }
        /// <summary>
        /// Array form: returns a leading slash, the version prefix, cmd, then every element of
        /// paths joined by "/", keeping blank ones as empty segments such as "a//b". Example:
        /// Version {"5","0"}, cmd "cameras", paths {"a","b"} gives "/rest/v1/cameras/a/b"; null or
        /// empty paths give "/rest/v1/cameras".
        /// </summary>
        public string MakeUriPath(string cmd, string[] paths)
        {
            string uripath = "/rest/v2";
            string srest = "";
            int minor = 1;
            int major = 5;
            // Parsing follows the same rules as the other overload, so a non-numeric minor counts
            // as 0.
            if (_Version != null && _Version.Length >= 2)
            {
                int.TryParse(_Version[0], out major);
                int.TryParse(_Version[1], out minor);
            }
            if (major == 5)
            { 
                if (minor == 0)
                {
                    uripath = "/rest/v1";
                }
                else
                {
                    uripath = "/rest/v2";
                }
            }
            else if (major == 6)
            {
                if (minor == 0)
                {
                    uripath = "/rest/v3";
                }
                else
                {
                    uripath = "/rest/v4";
                }
            }
            if (paths != null && paths.Length > 0)
                srest = "/" + String.Join("/", paths);
            // Versions other than 5 or 6 keep "/rest/v2" and, as in the other overload, end with
            // "/" + cmd.
            return uripath + "/" + cmd + srest;
        }
        /// <summary>
        /// "?name=value&amp;..." of name and value pairs, each value URL-escaped; a pair whose value
        /// is null or empty is left out.
        /// </summary>
        protected static string MakeQuery(params string[] namesAndValues)
        {
            // Entries are read as name, value pairs; a trailing name with no value is ignored, and
            // names are not escaped. Example: ("q","a b","x","","n","5") gives "?q=a%20b&n=5"; no
            // usable pair gives an empty string.
            var parts = new List<string>();
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                if (!string.IsNullOrEmpty(namesAndValues[i + 1]))
                    parts.Add(namesAndValues[i] + "=" + Uri.EscapeDataString(namesAndValues[i + 1]));
            }
            return parts.Count > 0 ? "?" + string.Join("&", parts) : "";
        }

        /// <summary>
        /// Keeps the raw reply as the result's Response.
        /// </summary>
        protected static void ReadString(WaveStringResult result, string json)
        {
            result.Response = json;
        }

        /// <summary>
        /// Sends one request with HttpClient, the body (if any) as JSON, and fills the result as the
        /// "...Async" calls do: the Server header, the reply through read, a non-2xx status as
        /// Error, a timeout as Timeout.
        /// </summary>
        protected async Task<T> SendAsync<T>(HttpMethod method, string pathAndQuery, object body, Action<T, string> read, bool authorize = true) where T : IWaveResult, new()
        {
            // A new handler and HttpClient are created for each call, and the client is disposed
            // after the catches, so requests share no connection. The handler sends the process's
            // default credentials and leaves the certificate check to
            // Utility.ServerCertificateCustomValidation.
            var result = new T();
            var handler = new HttpClientHandler();
            handler.UseDefaultCredentials = true;
            handler.ServerCertificateCustomValidationCallback = Utility.ServerCertificateCustomValidation;
            var client = new HttpClient(handler);
            try
            {
                client.DefaultRequestHeaders.Add(RequestConstants.UserAgent, RequestConstants.UserAgentValue);
                // Filled by the synchronous GetAuthorizationParam, which may itself make blocking
                // calls to check or create a session before this request goes out; anything it
                // throws lands in the catches below. With authorize false, no Authorization header
                // is sent.
                if (authorize)
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(GetAuthScheme(), GetAuthorizationParam());
                client.Timeout = TimeSpan.FromMilliseconds(ConnectionTimeout);
                // The scheme and host form a base URI that pathAndQuery is resolved against, so
                // both a relative "rest/v2/x" from the first MakeUriPath overload and a rooted
                // "/rest/v2/x" from the second land at the host's root.
                var request = new HttpRequestMessage(method, new Uri(new Uri(string.Format("{0}{1}{2}", UriScheme, Uri.SchemeDelimiter, HostAddress)), pathAndQuery));
                if (body != null)
                    request.Content = new StringContent(Utility.ToJson(body), Encoding.UTF8, "application/json");
                // EnsureSuccessStatusCode turns any non-2xx reply into an HttpRequestException, so
                // Server and the body are recorded only for successful replies.
                var response = (await client.SendAsync(request).ConfigureAwait(false)).EnsureSuccessStatusCode();
                if (response.Headers.Server != null)
                    result.Server = response.Headers.Server.ToString();
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (read != null)
                    read(result, json);
            }
            catch (HttpRequestException ex)
            {
                // Error starts as the exception's HResult, and the inner exception's message is
                // appended; an inner HResult equal to the constant below is recorded as Timeout.
                Trace.WriteLine(ex);
                result.Error = ex.HResult;
                result.ErrorMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    result.ErrorMessage += Environment.NewLine + ex.InnerException.Message;
                    if (ex.InnerException.HResult == -2146233029) result.Error = (int)WaveApiResultError.Timeout;
                }
                // The status code is recovered from the message text: enum values from 200 to 505
                // are tried in ascending numeric order, as Enum.GetValues returns them, and the
                // first whose digits occur anywhere in the message wins. For example, a message
                // containing "404" sets Error to a member valued 404 if one exists.
                foreach (WaveApiResultError error in Enum.GetValues(typeof(WaveApiResultError)).Cast<WaveApiResultError>().Where(x => (int)x >= 200 && (int)x <= 505))
                {
                    if (result.ErrorMessage.Contains(((int)error).ToString()))
                    {
                        result.Error = (int)error;
                        break;
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports its Timeout by cancelling the task, which arrives here and is
                // recorded as Timeout with the message from the shared error dictionary.
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Timeout;
                result.ErrorMessage = WaveApiResultErrorDictionary.GetInstance()[WaveApiResultError.Timeout];
            }
            catch (Exception ex)
            {
                // Any other exception, such as a malformed host in the URI, becomes Other with the
                // exception's message.
                Trace.WriteLine(ex);
                result.Error = (int)WaveApiResultError.Other;
                result.ErrorMessage = ex.Message;
            }
            client.Dispose();
            return result;
        }
        /// <summary>
        /// Backing store for ConnectionTimeout, defaulting to 5000 ms; a change made through the
        /// static property applies to every later request from any instance.
        /// </summary>
        private static int _ConnectionTimeout = 5000;
    }
}
