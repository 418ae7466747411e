/*
 * Carries flags, id, name and an array of Scope5 entries; Scope5 matches the other scope shapes
 * but is not interchangeable.
 */
namespace WaveVMSApi
{
    public class NxBoschIVAIntrusionLeft_To_Right
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope5[] scopes { get; set; }
    }

    public class Scope5
    {
        public string engineId { get; set; }
    }
}
