/*
 * Holds flags, id, name, a support flag and an array of scope entries, with no logic; scopes stays
 * null and hasEverBeenSupported false until set.
 */
namespace WaveVMSApi
{
    public class NxAxisB37730fe3E2d9Eb7Bee07732877Ec61f
    {
        public string flags { get; set; }
        public bool hasEverBeenSupported { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public GetServerRecords_Scope1[] scopes { get; set; }
    }

    public class GetServerRecords_Scope1
    {
        public string engineId { get; set; }
    }
}
