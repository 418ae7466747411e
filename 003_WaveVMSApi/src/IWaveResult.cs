/*
 * Contract for a server reply: a numeric error code, its message and the server it came from.
 */
namespace WaveVMSApi
{
    using Newtonsoft.Json;

    public interface IWaveResult
    {
        int Error { get; set; }

        string ErrorMessage { get; set; }

        string Server { get; set; }
    }
}
