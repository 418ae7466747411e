using System;

namespace WaveVMSApi
{
    /// <summary>
    /// Every session of the server, or of one user.
    /// </summary>
    public class getSessionsResult : IWaveResult
    {
        public getSessionsResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public UserSessionDto[] Response { get; set; }
    }

    /// <summary>
    /// One session read back by its token; the same shape as the login result.
    /// </summary>
    public class getSessionResult : CreateSessionResult
    {
    }

    /// <summary>
    /// Realm and nonce of api/getNonce, nested in "reply".
    /// </summary>
    public class getNonceResult : IWaveResult
    {
        public getNonceResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public getNonceResponse Response { get; set; }
    }

    public class getNonceResponse
    {
        public getNonceDto reply { get; set; }
    }

    public class getNonceDto
    {
        public String realm { get; set; }
        public String nonce { get; set; }
    }
}
