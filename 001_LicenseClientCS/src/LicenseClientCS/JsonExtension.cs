/*
 * Adds extension methods that serialize any object to JSON text and parse JSON text into a chosen
 * type, creating a new JavaScriptSerializer on each call.
 */
using System.Web.Script.Serialization;

namespace LicenseClientCS
{
    static class JsonExtension
    {
        public static T FromJson<T>(this string input)
        {
            var json = new JavaScriptSerializer();
            return json.Deserialize<T>(input);
        }
        public static string ToJson(this object input)
        {
            var json = new JavaScriptSerializer();
            return json.Serialize(input);
        }
    }
}
