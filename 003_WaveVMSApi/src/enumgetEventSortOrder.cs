/*
 * Sort direction for events: asc is 0 and the default, desc is 1.
 */
namespace WaveVMSApi
{
    public enum enumgetEventSortOrder
    {
        asc,
        desc,
    }
}
