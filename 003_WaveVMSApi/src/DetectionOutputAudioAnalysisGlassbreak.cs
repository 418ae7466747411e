/*
 * Same members as the previous audio record; Scope34 matches Scope33's two properties but is a
 * separate type.
 */
namespace WaveVMSApi
{
    public class NxElmebexAudioanalyticsGlassbreak
    {
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope34[] scopes { get; set; }
    }

    public class Scope34
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
