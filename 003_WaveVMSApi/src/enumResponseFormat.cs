/*
 * Response encodings: ubjson is 0 and the default, then json, xml and csv.
 */
namespace WaveVMSApi
{
    public enum enumResponseFormat
    {
         ubjson,
         json,
         xml,
         csv
    }
}
