/*
 * Holds the settings the license client shares: the trial length in days, a partner code, and two
 * host addresses stored as encoded byte arrays that are decoded through ConvertDecodeKey when
 * read.
 */
namespace LicenseClientCS
{
    class LicenseClientDefine
    {
        /// <summary>
        /// 여기를 수정하여 신규 프로파일로 등록합니다.
        /// </summary>
        public static int DemoMaxDays = 30; //trial period(days)
        public static string PartnerCode = "ZALREDEX"; //Partner code
        /// <summary>
        /// The address string is rebuilt on every get, and no decoded copy is kept.
        /// </summary>
        public static string DataHostAddress { get { return LicenseWebAPI.Local.SecureExtension.ConvertDecodeKey(btDataHostAddress); } }
        private static byte[] btDataHostAddress = new byte[] { 0x93, 0x96, 0x9C, 0x9A, 0x91, 0x8C, 0x9A, 0x89, 0x9A, 0x8D, 0x96, 0x99, 0x86, 0xD1, 0x88, 0x96, 0x8C, 0x9A, 0x91, 0x9A, 0x8B, 0x9B, 0x9A, 0x89, 0xD1, 0x9C, 0x90, 0x92 };
        public static string QRActiveHostAddress { get { return LicenseWebAPI.Local.SecureExtension.ConvertDecodeKey(btQRActiveHostAddress); } }
        private static byte[] btQRActiveHostAddress = new byte[] { 0x93, 0x96, 0x9C, 0x9A, 0x91, 0x8C, 0x9A, 0xD1, 0x97, 0x9E, 0x91, 0x88, 0x97, 0x9E, 0x8C, 0x9A, 0x9C, 0x8A, 0x8D, 0x96, 0x8B, 0x86, 0xD1, 0x9C, 0x90, 0x92 };

    }
}
