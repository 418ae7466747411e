namespace WaveVMSApi
{
    public static class RequestConstants
    {
        /// <summary>
        /// Names the header key used for the user agent, and UserAgentValue supplies the text sent
        /// with it.
        /// </summary>
        public const string UserAgent = "User-Agent";
        public const  string UserAgentValue = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";

    }

}
