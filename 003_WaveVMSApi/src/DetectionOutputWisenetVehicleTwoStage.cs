/*
 * Holds only id, name and Scope69 entries with engine and group ids, with no flags or support
 * flag.
 */
namespace WaveVMSApi
{
    public class NxElmebexTrackingeventWisenetroadaiVehicle
    {
        public string id { get; set; }
        public string name { get; set; }
        public Scope69[] scopes { get; set; }
    }

    public class Scope69
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
