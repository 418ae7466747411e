/*
 * Helpers for the licensing client: JSON conversion extensions over JavaScriptSerializer, an
 * expiry check on the license record for S2NetboxApp.ProductCode, and settings that the check and
 * callers read. Host addresses are kept as byte tables and decoded on each read through
 * SecureExtension.ConvertDecodeKey. A helper writes messages to Trace.
 */
using LicenseWebAPI.Local;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Script.Serialization;

namespace LicenseClientCS
{
    internal static class JsonExtension
    {
        /// <summary>
        /// Creates a new JavaScriptSerializer on every call, as ToJson does, and deserializes the
        /// string into T.
        /// </summary>
        public static T FromJson<T>(this string input)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            return json.Deserialize<T>(input);
        }

        public static string ToJson(this Object input)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            return json.Serialize(input);
        }
    }
    internal class LicenseClient
    {
        #region - Pages -
        public const string LicensePage_No_License = "No activated license";
        #endregion

        #region - IsExpired -
        /// <summary>
        /// Returns true when expired. With no licenses the record counts as a demo: it is valid if
        /// it was created on today's UTC date or if Created plus DemoMaxDays is still after now.
        /// With 30 days, a record created 10 days ago gives false and one created 31 days ago gives
        /// true. With licenses, it is expired only when every one is counted in Expired, so 3 of 3
        /// gives true and 2 of 3 gives false.
        /// </summary>
        public static bool IsExpired()
        {
            bool rtValue = true;
            LicenseWebAPI.Controllers.Models.LicenseEntireResource license = LicenseController.GetLicenses(S2NetboxApp.ProductCode);
            if (license.Licenses.Count == 0)
            {
                DateTime time = DateTime.UtcNow;
                // A record created today is valid without the day arithmetic below.
                if (license.Created.Date != time.Date)
                {
                    if (license.Created.AddDays(LicenseClientDefine.DemoMaxDays) > DateTime.UtcNow)
                    {
                        rtValue = false;
                    }
                }
                else
                {
                    rtValue = false;
                }
            }
            else if (license.Licenses.Count == license.Expired)
            {
                rtValue = true;
            }
            else
            {
                rtValue = false;
            }
            return rtValue;
        }
        #endregion
    }
    internal class LicenseClientDefine
    {
        #region - Define variables -

        /// <summary>
        /// This field is public and can be changed; IsExpired reads it on each call, so changing it
        /// moves the demo cutoff.
        /// </summary>
        public static int DemoMaxDays = 30;

        public static string PartnerCode = "ZALREDEX";

        #endregion

        #region - Private Variables -

        static byte[] btDataHostAddress = { 0x93, 0x96, 0x9C, 0x9A, 0x91, 0x8C, 0x9A, 0x89, 0x9A, 0x8D, 0x96, 0x99, 0x86, 0xD1, 0x88, 0x96, 0x8C, 0x9A, 0x91, 0x9A, 0x8B, 0x9B, 0x9A, 0x89, 0xD1, 0x9C, 0x90, 0x92 };
        static byte[] btQRActiveHostAddress = { 0x93, 0x96, 0x9C, 0x9A, 0x91, 0x8C, 0x9A, 0xD1, 0x97, 0x9E, 0x91, 0x88, 0x97, 0x9E, 0x8C, 0x9A, 0x9C, 0x8A, 0x8D, 0x96, 0x8B, 0x86, 0xD1, 0x9C, 0x90, 0x92 };


        /// <summary>
        /// Built on each read by passing the byte table to SecureExtension.ConvertDecodeKey, and
        /// nothing is cached.
        /// </summary>
        public static string DataHostAddress
        {
            get { return LicenseWebAPI.Local.SecureExtension.ConvertDecodeKey(btDataHostAddress); }
        }
        public static string QRActiveHostAddress
        {
            get { return LicenseWebAPI.Local.SecureExtension.ConvertDecodeKey(btQRActiveHostAddress); }
        }

        #endregion
    }

    internal class LicenseClientUtility
    {
        /// <summary>
        /// Writes "[method]txt" to Trace, so method IsExpired with txt start gives
        /// "[IsExpired]start".
        /// </summary>
        public static void DebugLog(string method, string txt)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("[{0}]{1}", method, txt));
        }
    }
}
