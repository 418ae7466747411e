/*
 * Builds a client by passing host, credentials, authorization scheme (Bearer by default) and URI
 * scheme (https by default) to WaveClient; the finalizer calls Dispose(false).
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace WaveVMSApi
{
    public partial class WaveSystemApiClient : WaveClient, IDisposable
    {
        public WaveSystemApiClient(string host, string username, string password, string authType = "Bearer", string uriScheme = "https")
            : base(host, username, password, authType, uriScheme)
        {
        }

        ~WaveSystemApiClient()
        {
            Dispose(false);
        }
    }
}
