/*
 * Pairs a license key with its license block, both held as text.
 */
using System;

namespace WaveVMSApi
{
    public class GetLicensesData
    {
        public String key { get; set; }
        public String licenseBlock { get; set; }
    }
}
