using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Three video server stand-ins, one a version flavour, started together for the tests of the
    /// "stand-ins" collection.
    /// </summary>
    public sealed class VideoServerStandIns : IDisposable
    {
        public VideoServerStandIns()
        {
            Seed = JObject.Parse(File.ReadAllText(Path.Combine(StandInProcess.ProjectDirectory, "videoserver.json")));
            // The port is 17100 + 10 × index: 5.1 gets 17100, 6.1 gets 17110 and 4.2 gets 17120;
            // this array order also decides which result becomes Wave51, Wave61 and Wave42.
            var starts = new[] { "5.1.0.1", "6.1.0.1", "4.2.0.1" }.Select((version, i) => Task.Run(() => new StandInProcess(version, 17100 + 10 * i))).ToArray();
            try
            {
                Task.WaitAll(starts);
            }
            catch
            {
                // When any start fails, the servers that did start are disposed before rethrowing,
                // because a constructor that throws leaves no object whose Dispose could run.
                foreach (var started in starts.Where(x => x.Status == TaskStatus.RanToCompletion))
                    started.Result.Dispose();
                throw;
            }
            Wave51 = starts[0].Result;
            Wave61 = starts[1].Result;
            Wave42 = starts[2].Result;
            User = (string)Seed["user"];
            Password = (string)Seed["password"];
        }

        public StandInProcess Wave51 { get; }
        public StandInProcess Wave61 { get; }
        public StandInProcess Wave42 { get; }
        public JObject Seed { get; }
        public string User { get; }
        public string Password { get; }

        /// <summary>Id of the first seeded camera that matches.</summary>
        public string CameraId(Func<JToken, bool> match)
        {
            return (string)Seed["cameras"].First(match)["id"];
        }

        public JObject State(StandInProcess server)
        {
            return JObject.Parse(server.Send(HttpMethod.Get, "/standin/state"));
        }

        public JToken StateCamera(StandInProcess server, string id)
        {
            // First throws when the server's state holds no camera with this id.
            return State(server)["cameras"].First(x => (string)x["id"] == id);
        }

        public void Dispose()
        {
            Wave51.Dispose();
            Wave61.Dispose();
            Wave42.Dispose();
        }
    }

    [CollectionDefinition("stand-ins")]
    public class StandInsCollection : ICollectionFixture<VideoServerStandIns>
    {
    }
}
