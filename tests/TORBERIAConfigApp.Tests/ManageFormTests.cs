/*
 * Fills every control of the settings form, clicks save, and reads the written settings file back
 * in two ways. One is plain XML deserialization; the other is the tool's own config reader, built
 * and run through reflection. The first test checks credentials, the video server, the single grid
 * row and the recording switches against what was typed. The second replaces the licence server
 * list with a directory of the same path and expects saving it to throw. Each test runs inside a
 * SharedFiles scope.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using BackEnd.Tests;
using LicensingManager;
using Xunit;

namespace TORBERIAConfigApp.Tests
{
    /// <summary>
    /// What the settings form saves is what the service reads: the file is read back with the
    /// tool's TORBERIAServiceConfig, the XML layout that the service's class of the same name shares.
    /// The machine-wide files are put back afterwards.
    /// </summary>
    public class ManageFormTests
    {
        /// <summary>
        /// Stored credentials are Base64 of UTF-8 "user:password"; null passes through unchanged,
        /// and the empty-user case relies on that.
        /// </summary>
        static string Decode(string credential)
        {
            return credential == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(credential));
        }

        /// <summary>
        /// With the user "admin" the credential reads back as "admin:" plus the password. With an
        /// empty user no credential is stored, so the decoded Credential and the reader's username
        /// are both null.
        /// </summary>
        [Theory]
        [InlineData("admin", "admin:standin:secret")]
        [InlineData("", null)]
        public void Values_saved_in_the_form_come_back_from_the_settings_file(string videoUser, string credential)
        {
            TORBERIAServiceConfig saved;
            TORBERIAServiceConfigFile read;
            using (new SharedFiles(SharedFiles.Settings, SharedFiles.LicenceStore, SharedFiles.LicenceServers))
            using (TORBERIAManageForm form = new TORBERIAManageForm())
            {
                form.Show();
                form.configUser.Text = "netbox-config";
                form.configPassword.Text = "config:secret";
                form.actionUser.Text = "netbox-action";
                form.actionPassword.Text = "action:secret";
                form.videoHostname.Text = "127.0.0.1";
                form.videoPort.Value = 7001;
                form.videoUser.Text = videoUser;
                form.videoPassword.Text = "standin:secret";
                // The grid is cleared first so the one added row is the only entry; Assert.Single
                // on Netboxs depends on it.
                form.netBoxGrid.Rows.Clear();
                form.netBoxGrid.Rows.Add("127.0.0.1:8088", "127.0.0.2", "127.0.0.3");
                form.recordOnOff.Checked = false;
                form.genericEvent.Checked = false;
                form.bookmark.Checked = true;
                form.startEvent.Text = "go";
                form.stopEvent.Text = "halt";
                form.namePrefix.Text = "door ";
                form.nameSuffix.Text = " opened";
                // PerformClick raises Click synchronously, so the save has finished and the file
                // exists when it is opened just below.
                form.saveButton.PerformClick();

                using (StreamReader reader = new StreamReader(SharedFiles.Settings))
                {
                    saved = (TORBERIAServiceConfig)new XmlSerializer(typeof(TORBERIAServiceConfig)).Deserialize(reader);
                }
                // The reader's constructor and Read are non-public, so reflection builds a fresh
                // instance and calls Read. This gives what that reader makes of the file just
                // written.
                read = (TORBERIAServiceConfigFile)Activator.CreateInstance(typeof(TORBERIAServiceConfigFile), true);
                typeof(TORBERIAServiceConfigFile).GetMethod("Read", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(read, null);
            }

            Assert.Equal("netbox-config:config:secret", Decode(saved.ConfigKey));
            Assert.Equal("netbox-action:action:secret", Decode(saved.ActionKey));
            // A password may hold ':': the tool reads it back whole.
            Assert.Equal(("config:secret", "action:secret"), (read.ConfigKey.Password, read.ActionKey.Password));
            // The reader keeps user and password apart; they are joined here so both theory rows
            // can be compared with one expected string.
            Assert.Equal(credential, read.Servers[0].username == null ? null : read.Servers[0].username + ":" + read.Servers[0].password);
            VideoServerConfig server = Assert.Single(saved.Servers);
            Assert.Equal(("127.0.0.1", 7001, credential), (server.hostname, server.port, Decode(server.Credential)));
            NetboxServer netBox = Assert.Single(saved.Netboxs);
            Assert.Equal(("127.0.0.1:8088", "127.0.0.2", "127.0.0.3"), (netBox.EventServiceAddress, netBox.VideoAccessAddress, netBox.RemoteAddress));
            RecordingOption recording = saved.Recording;
            Assert.Equal((false, false, true, "go", "halt", "door ", " opened"), (recording.RecordOnOff, recording.GenericEvent, recording.Bookmark, recording.StartEvent, recording.StopEvent, recording.NamePrefix, recording.NameSuffix));
        }

        [Fact]
        public void Saving_a_licence_server_list_that_cannot_be_written_fails()
        {
            using (new SharedFiles(SharedFiles.LicenceServers))
            {
                // The file at that path is replaced by an empty directory, so writing the file
                // there must fail.
                File.Delete(SharedFiles.LicenceServers);
                Directory.CreateDirectory(SharedFiles.LicenceServers);
                try
                {
                    Assert.ThrowsAny<Exception>(() => ManageServerConfigFile.GetInstance().Save());
                }
                finally
                {
                    // The directory is removed in finally so SharedFiles can put the file back
                    // even when the assertion fails.
                    Directory.Delete(SharedFiles.LicenceServers);
                }
            }
        }
    }
}
