using System;
using System.Net.Http;
using System.Threading.Tasks;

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
            return postCreateSessionAsync(setCookie).Result;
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
