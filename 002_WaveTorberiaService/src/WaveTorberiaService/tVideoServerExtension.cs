/*
 * Pairs a server id string with a tVideoServer value in two settable properties.
 */
using schema.selbevia.com._2008.TORBERIASchema;

namespace WaveTorberiaService
{
    public class tVideoServerExtension
    {
        public string serverid { get; set; }
        public tVideoServer Server { get; set; }
    }
}
