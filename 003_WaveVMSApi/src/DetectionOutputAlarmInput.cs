/*
 * Holds flags, id, name, a support flag and Scope32 entries; unlike the earlier scope classes,
 * these scopes also carry a group id.
 */
namespace WaveVMSApi
{
    public class NxElmebexAlarminput
    {
        public string flags { get; set; }
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope32[] scopes { get; set; }
    }

    public class Scope32
    {
        public string engineId { get; set; }
        /// <summary>
        /// Separate string from engineId; both default to null when left unset.
        /// </summary>
        public string groupId { get; set; }
    }
}
