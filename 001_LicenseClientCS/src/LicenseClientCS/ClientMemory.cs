/*
 * Three internal enumerations: license client kinds, client lifecycle states, and expiry units
 * stored as a byte. Values are explicit and gapped, so each name keeps a fixed number.
 */
namespace LicenseClientCS
{
    enum LicenseClientType
    {
        Initial = 0,
        Demonstration = 1,
        Trial = 2,
        Academic = 5,
        Subscription = 11,
        AllAccessible = 30,
    }
    enum LicenseClientStatus
    {
        NoInitialize = 0,
        Initialized = 1,
        Activated = 2,
        Suspend = 3,
        Revoked = 4,
        Deleted = 5,
        Expired = 9,
    }
    enum enumExpireType : byte
    {
        Day = 1,
        Month = 2,
        Year = 3,
        Daily = 4,
        Monthly = 5,
        Yearly = 6,
        Lifetime = 9,
    }
}
