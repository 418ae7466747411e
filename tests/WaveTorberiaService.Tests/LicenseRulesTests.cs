/*
 * Drives IsExpired through its three inputs: Created, the trial start; the statuses of the stored
 * licences; and the failed-poll count held by LicenseClientHandler. The constructor snapshots the
 * licence list and both dates before clearing them. Dispose sets the count back to 0 and restores
 * the list and dates before SharedFiles puts the store back. The count can only be reached by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BackEnd.Tests;
using LicenseClientCS;
using LicenseWebAPI.Controllers.Models;
using LicenseWebAPI.Local;
using Xunit;

namespace WaveTorberiaService.Tests
{
    /// <summary>
    /// The rules of LicenseClientFile.IsExpired, on which the service's licence gate rests. Each
    /// test starts from no licences, a trial that began now and no failed poll, and puts the
    /// licence store and the in-memory state back afterwards.
    /// </summary>
    public class LicenseRulesTests : IDisposable
    {
        readonly SharedFiles sharedFiles = new SharedFiles(SharedFiles.LicenceStore);
        readonly LicenseClientFile licenseFile = LicenseClientFile.GetInstance();
        readonly List<LicenseCheckInfo> licenses;
        readonly DateTime created;
        readonly DateTime lastUpdate;

        public LicenseRulesTests()
        {
            licenses = licenseFile.GetEnumerable().ToList();
            created = licenseFile.Created;
            lastUpdate = licenseFile.LastUpdate;
            licenseFile.Clear();
            licenseFile.Created = DateTime.UtcNow;
            licenseFile.LastUpdate = DateTime.UtcNow;
        }

        public void Dispose()
        {
            SetFailCount(0);
            licenseFile.Clear();
            licenses.ForEach(licenseFile.Add);
            licenseFile.Created = created;
            licenseFile.LastUpdate = lastUpdate;
            sharedFiles.Dispose();
        }

        static void SetFailCount(int failCount)
        {
            // _FailCount is a non-public instance field, so it is set by reflection on the object
            // Instnace returns.
            typeof(LicenseClientHandler).GetField("_FailCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LicenseClientHandler.Instnace(), failCount);
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(29, false)]
        [InlineData(31, true)]
        public void Without_licences_the_trial_is_open_on_its_first_day_and_for_DemoMaxDays(int trialDays, bool expired)
        {
            // With no licences, only the trial's age decides: started 0 or 29 days ago it is open,
            // 31 days ago it is expired.
            licenseFile.Created = DateTime.UtcNow.AddDays(-trialDays);

            Assert.Equal(expired, licenseFile.IsExpired());
        }

        [Theory]
        [InlineData("Expired", true)]
        [InlineData("Activated", false)]
        public void Expired_only_when_every_licence_is_expired(string secondStatus, bool expired)
        {
            // Both licences carry the product's code. With K2 "Expired" every licence is expired;
            // with K2 "Activated" that one licence keeps the file open.
            licenseFile.Add(new LicenseCheckInfo { ProductCode = S2NetboxApp.ProductCode, LicenseKey = "K1", LicenseStatus = "Expired" });
            licenseFile.Add(new LicenseCheckInfo { ProductCode = S2NetboxApp.ProductCode, LicenseKey = "K2", LicenseStatus = secondStatus });

            Assert.Equal(expired, licenseFile.IsExpired());
        }

        [Theory]
        [InlineData(10, false)]
        [InlineData(11, true)]
        public void More_than_ten_failed_polls_expire_an_open_trial(int failCount, bool expired)
        {
            // Created stays at now, so the trial itself is open; LastUpdate is a day back. With
            // that, 10 failed polls leave it open and 11 expire it.
            licenseFile.LastUpdate = DateTime.UtcNow.AddDays(-1);
            SetFailCount(failCount);

            Assert.Equal(expired, licenseFile.IsExpired());
        }
    }
}
