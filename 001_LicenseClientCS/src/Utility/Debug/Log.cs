/*
 * Writes timestamped lines to Trace and flushes after each one; the DebugLog overloads are empty,
 * so only DebugLogWrite and the TraceLog overloads produce output. Each line starts with the local
 * time, in hours down to ten-thousandths of a second, in brackets.
 */
using System;
using System.Diagnostics;

namespace Utility.Debug
{
    static class Log
    {
        private const string timeformat = "HH:mm:ss.ffff";

        public static void DebugLogWrite(string txt)
        {
            Trace.WriteLine("[" + DateTime.Now.ToString(timeformat) + "]" + txt);
            Trace.Flush();
        }

        public static void DebugLog(string txt)
        {
        }

        public static void DebugLog(string format, params object[] args)
        {
        }

        public static void TraceLog(string txt)
        {
            Trace.WriteLine("[" + DateTime.Now.ToString(timeformat) + "]" + txt);
            Trace.Flush();
        }

        public static void TraceLog(Object value)
        {
            // A null value prints just the timestamp.
            Trace.WriteLine("[" + DateTime.Now.ToString(timeformat) + "]" + value?.ToString());
            Trace.Flush();
        }

        public static void TraceLog(string format, params object[] args)
        {
            // Braces in the format select composite formatting; e.g. ("{0} ok", 5) prints the
            // bracketed time followed by "5 ok".
            if (format.Contains("{") && format.Contains("}"))
            {
                Trace.WriteLine("[" + DateTime.Now.ToString(timeformat) + "]" + String.Format(format, args));
            }
            else
            {
                // In this branch the args, joined by ", ", follow the bracketed time.
                Trace.WriteLine(String.Format("[{0}]{1}: ", DateTime.Now.ToString(timeformat), String.Join(", ", args)) + format);
            }
            Trace.Flush();
        }

    }
}
