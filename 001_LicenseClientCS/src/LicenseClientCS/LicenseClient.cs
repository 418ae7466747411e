/*
 * Decides whether the trial or license period is over, using the license summary the license
 * controller returns for the product code.
 */
using System;
using LicensingManager;
using LicenseWebAPI.Controllers.Models;

namespace LicenseClientCS
{
    class LicenseClient
    {

        /// <summary>
        /// check if trial is expired.
        /// </summary>
        /// <returns>true : expired, false : normal</returns>
        public static bool IsExpired()
        {
            bool result = true;
            LicenseEntireResource resource = LicenseController.GetLicenses(S2NetboxApp.ProductCode);
            // With no licenses the trial counts from Created: e.g. created on day 1 at 10:00 with
            // 30 days, a check on day 31 at 09:00 gives false and one at 10:00 or later gives
            // true.
            if (resource.Licenses.Count == 0)
            {
                if (resource.Created.Date != DateTime.UtcNow.Date)
                {
                    if (resource.Created.AddDays(LicenseClientDefine.DemoMaxDays) > DateTime.UtcNow) result = false;
                }
                else
                {
                    // On the same calendar date as Created, the trial never counts as expired.
                    result = false;
                }
            }
            else if (resource.Licenses.Count == resource.Expired)
            {
                // Every listed license is counted as expired, so nothing valid remains.
                result = true;
            }
            else
            {
                // Otherwise, e.g. 3 licenses with 2 expired, the check reports not expired.
                result = false;
            }
            return result;
        }

        public const string LicensePage_No_License = "No activated license";
    }
}
