using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.Script.Serialization;

namespace WaveVMSApi
{
    /// <summary>
    /// JSON, time, certificate and version helpers shared by the clients.
    /// </summary>
    public static class Utility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Untyped form: a JSON object comes back as Dictionary&lt;string, object&gt;.
        /// </summary>
        public static object FromJson(string json)
        {
            return new JavaScriptSerializer().DeserializeObject(json);
        }

        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC of a local (or unspecified) time.
        /// </summary>
        public static long LocalDateTimeToUtcMs(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        /// <summary>
        /// The video server uses a self-signed certificate, so every certificate is accepted.
        /// </summary>
        public static bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        public static bool ServerCertificateCustomValidation(HttpRequestMessage requestMessage, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors sslErrors)
        {
            return true;
        }

        /// <summary>
        /// "Name/5.1.0.123 (...)" gives "5.1.0.123"; "" when the header holds no version.
        /// </summary>
        public static string GetVersionFromHeaderServer(string server)
        {
            if (string.IsNullOrWhiteSpace(server))
                return "";
            foreach (var product in server.Split(' '))
            {
                var slash = product.IndexOf('/');
                if (slash >= 0 && slash + 1 < product.Length && char.IsDigit(product[slash + 1]))
                    return product.Substring(slash + 1);
            }
            return "";
        }

        /// <summary>
        /// The version of the Server header split into its parts; null when the header holds none.
        /// </summary>
        public static string[] GetVersionValueFromHeaderServer(string server)
        {
            var version = GetVersionFromHeaderServer(server);
            return string.IsNullOrWhiteSpace(version) ? null : GetVersionFromVersionString(version);
        }

        /// <summary>
        /// "5.1.0.123" gives { "5", "1", "0", "123" }; missing parts read "0".
        /// </summary>
        public static string[] GetVersionFromVersionString(string version)
        {
            var parts = (version ?? "").Split('.').ToList();
            while (parts.Count < 4)
                parts.Add("0");
            return parts.ToArray();
        }

        /// <summary>
        /// Removes one layer of surrounding braces: "{id}" gives "id".
        /// </summary>
        public static string TrimBrackets(this string value)
        {
            if (value != null && value.Length >= 2 && value.StartsWith("{") && value.EndsWith("}"))
                return value.Substring(1, value.Length - 2);
            return value;
        }
    }
}
