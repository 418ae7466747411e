/*
 * Result contract pairing an error code with its message, and combinable bit flags recording which
 * activation methods were tried.
 */
using System;
using System.Xml.Serialization;


using System.IO;
using Utility.Debug;

namespace LicenseWebAPI.Controllers.Models
{
    public interface IResult
    {
        int Error { get; set; }

        string ErrorMessage { get; set; }
    }

    /// <summary>
    /// 라이선스 활성화를 시도한 여부
    /// </summary>
    [Flags]
    public enum LicenseActiveMethod : int
    {
        /// <summary>
        /// Zero, so HasFlag(NotActivated) is true for any value.
        /// </summary>
        NotActivated = 0 << 0,
        Internet = 1 << 0,
        Manual = 1 << 1,
        QRCode = 1 << 2,
        File = 1 << 3,
    }
}
