/*
 * Plain data holder pairing a creation time with a list of license file records.
 */
using System;
using System.Collections.Generic;
using LicenseWebAPI.Controllers.Models;

namespace LicenseClientCS
{
    public class LicenseMasterResource
    {
        public DateTime Created { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<LicenseFileInfo> Licenses { get; set; }
    }
}
