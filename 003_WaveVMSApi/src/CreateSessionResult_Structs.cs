using System;

namespace WaveVMSApi
{
    /// <summary>
    ///POST /rest/v4/login/sessions
    /// Basic: Authorization
    /// auth data also allowed as parameters
    /// </summary>

    public class CreateSessionRequestDto
    {
        public String username { get; set; }
        public String password { get; set; }
        /// <summary>
        /// Asks the server to also return the session as a cookie header.
        /// </summary>
        public  Boolean setCookie { get; set; } // att ett response header ligger tillda
    }

    /// <summary>
    /// Starts as success with Error 0 and "OK" so only failures need setting.
    /// </summary>
    public class CreateSessionResult : IWaveResult
    {
        public CreateSessionResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public UserSessionDto Response { get; set; } //data will be nested in field "result", which is a object.    
    }

    /// <summary>
    /// ExpireTime starts at construction time, so a session with no expiresInS counts as already
    /// expired.
    /// </summary>
    public class UserSessionDto
    {
        public UserSessionDto()
        {
            _ExpireTime = DateTime.Now;
        }

        private Int32 _expiresInS;
        private DateTime _ExpireTime;

        public String username { get; set; }
        public String token { get; set; }
        public Int32 ageS { get; set; }
        public Int32 expiresInS 
        { 
            get { return _expiresInS; }
            // Expiry is fixed at the moment of assignment: 3600 set at 10:00 gives 11:00, whatever
            // ageS says.
            set { _expiresInS = value; _ExpireTime = DateTime.Now.AddSeconds(value); } 
        }
        public DateTime ExpireTime
        {
            get { return _ExpireTime; }
            // Setting ExpireTime directly overrides the value derived from expiresInS.
            set { _ExpireTime = value; }
        }               
    }
}
