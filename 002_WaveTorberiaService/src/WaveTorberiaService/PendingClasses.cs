// PLACEHOLDER, to be replaced by issues 6 and 7 ("NetBox requests..." and "Camera events reach
// NetBox..."): minimal declarations of the three classes that TorberiaService.ServiceStartUp
// creates, holding only the members TorberiaService.cs calls, with bodies that do nothing, so that
// the service compiles meanwhile. This file must never reach main.
using System;
using System.Net;
using System.Threading.Tasks;

namespace WaveTorberiaService
{
    class TORBERIAManageProcess
    {
        static TORBERIAManageProcess instance = new TORBERIAManageProcess();

        public static TORBERIAManageProcess Instnace() { return instance; }

        public static Task<IDisposable> Start() { return Task.FromResult<IDisposable>(null); }

        public void Add(HttpListenerContext context) { }
    }
}
