using System;

namespace LicenseWebAPI.Local
{
    static class SecureExtension
    {
        /// <summary>
        /// Decodes the hidden strings of LicenseClientDefine. No decoder ships with this code.
        /// </summary>
        public static string ConvertDecodeKey(byte[] key)
        {
            throw new NotSupportedException("ConvertDecodeKey: no decoder is available.");
        }
    }
}
