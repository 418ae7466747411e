// PLACEHOLDER, to be replaced by issues 6 and 7 ("NetBox requests..." and "Camera events reach
// NetBox..."): minimal declarations of the three classes that TorberiaService.ServiceStartUp
// creates, holding only the members TorberiaService.cs calls, with bodies that do nothing, so that
// the service compiles meanwhile. This file must never reach main.
using System;
using System.Net;
using System.Threading.Tasks;

namespace WaveTorberiaService
{
    class VideoServerEventHandler
    {
        static VideoServerEventHandler instance = new VideoServerEventHandler();

        public static VideoServerEventHandler Instance() { return instance; }

        public Task<IDisposable> Start() { return Task.FromResult<IDisposable>(null); }

        public void VideoServerEventRaise(object sender, EventArgs e) { }
    }

    public class WaveServerController : IDisposable
    {
        public WaveServerController(VideoServerAccess server) { }

        public event EventHandler VideoServerEvent;

        public void Start() { }

        public void Stop() { }

        public void Dispose() { }
    }
}
