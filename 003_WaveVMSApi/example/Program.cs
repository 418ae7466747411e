/*
 * Runs a short smoke test of the WaveVMSApi clients against one video server. It logs in, reads
 * sessions, the server, devices, bookmarks and one day of events, then logs out. Each call's
 * outcome is printed as one line through Print.
 */
using System;
using System.Linq;
using WaveVMSApi;

namespace WaveVMSApi.Example
{
    /// <summary>
    /// The library's example: logs in to a video server and runs one call of each job (sessions,
    /// the server, devices, bookmarks, events), printing what comes back.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Exactly three arguments are required. Any other count prints the usage line and
            // exits with 1 before anything is sent.
            if (args.Length != 3)
            {
                Console.WriteLine("usage: WaveVMSApi.Example.exe <host:port> <user> <password>");
                return 1;
            }
            string host = args[0], user = args[1], password = args[2];
            var rest = new WaveRESTClient(host, user, password);
            var system = new WaveSystemApiClient(host, user, password);

            var token = rest.GetAuthorizationParam();
            // Math.Min keeps Substring in range for short tokens: a 5-character token prints whole
            // plus "...". A null or empty token prints "no token" instead.
            Print("login (Bearer)", rest.getSessionClient(token), string.IsNullOrEmpty(token) ? "no token" : "token " + token.Substring(0, Math.Min(8, token.Length)) + "...");
            var sessions = rest.getSessions(user);
            // The text is built before Print checks the error. A null Response turns the count
            // into an empty string, so the line reads like " of admin".
            Print("sessions", sessions, sessions.Response?.Length + " of " + user);

            var info = rest.getReadServerInfo("this");
            Print("server", info, info.Response?.name + " " + info.Response?.version + " " + info.Response?.id);

            var devices = rest.getDeviceRecords();
            // Null Devices is swapped for an empty array, so an empty device list prints an empty
            // line rather than throwing.
            Print("devices", devices, string.Join(", ", (devices.Devices ?? new GetDeviceRecordResponse[0]).Select(x => x.name + " (" + x.status + ")")));

            // When Devices is null, deviceId is passed as null. At most 10 bookmarks are asked
            // for.
            var bookmarks = rest.getBookmarkRecords(new GetBookmarksRequest() { deviceId = devices.Devices?.Select(x => x.id).ToArray(), limit = 10 });
            Print("bookmarks", bookmarks, bookmarks.Bookmarks?.Length + " found");

            var events = system.getEvents(DateTime.Now.AddDays(-1), DateTime.Now);
            Print("events", events, events.Response?.reply?.Length + " in the last day");

            // Deletes the session of the token taken at login, so it runs last.
            Print("logout", rest.DeleteSessionClient(token), "session deleted");
            return 0;
        }

        static void Print(string job, IWaveResult result, string what)
        {
            // A zero Error prints the caller's text; any other value prints the code and
            // ErrorMessage in its place.
            Console.WriteLine("{0,-16} {1}", job, result.Error == 0 ? what : "error " + result.Error + ": " + result.ErrorMessage);
        }
    }
}
