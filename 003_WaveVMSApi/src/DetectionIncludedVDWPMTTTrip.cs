/*
 * Holds flags, id, name and Scope22 entries; Scope22 matches Scope21's single property but is a
 * separate type.
 */
namespace WaveVMSApi
{
    public class NxDw_MttPEATripwirealarm
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope22[] scopes { get; set; }
    }

    public class Scope22
    {
        public string engineId { get; set; }
    }
}
