/*
 * Wraps a license reply whose Error starts at 0 and ErrorMessage at "OK"; Licenses holds the list
 * and is null until set.
 */
using System;

namespace WaveVMSApi
{
    public class GetLicensesResult : IWaveResult
    {
        public GetLicensesResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public GetLicensesData[] Licenses { get; set; }
    }
}
