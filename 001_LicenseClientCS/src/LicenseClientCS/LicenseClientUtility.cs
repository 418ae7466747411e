/*
 * Writes a trace line prefixed with the given method name in square brackets.
 */
using System.Diagnostics;

namespace LicenseClientCS
{
    class LicenseClientUtility
    {
        public static void DebugLog(string method, string txt)
        {
            Trace.WriteLine("[" + method + "]" + txt);
        }
    }
}
