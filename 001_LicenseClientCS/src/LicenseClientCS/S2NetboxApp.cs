namespace LicenseClientCS
{
    static class S2NetboxApp
    {
        /// <summary>
        /// This product's code: sent to the licence server's check and kept with each licence row
        /// of the licence file that other products share.
        /// </summary>
        public const string ProductCode = "TORBERIA";
    }
}
