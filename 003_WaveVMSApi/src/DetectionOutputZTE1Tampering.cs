/*
 * Carries flags, id, name and Scope70 entries with engine and group ids, but no support flag;
 * scopes stays null until set.
 */
namespace WaveVMSApi
{
    public class NxHikvisionAlarm1thermal1
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope70[] scopes { get; set; }
    }

    public class Scope70
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
