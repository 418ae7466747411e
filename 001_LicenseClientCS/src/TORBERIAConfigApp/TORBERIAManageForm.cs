/*
 * Settings window that loads the service's shared settings, the first licence server host and the
 * licence status into fixed-position controls when it is built. Save copies every control back
 * into the same settings objects and writes both files. Layout uses a simple grid: AddGroup places
 * a titled box on the form, and AddField puts a label and its control at a column and row inside
 * that box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LicensingManager;
using LicenseWebAPI.Local;

namespace TORBERIAConfigApp
{
    /// <summary>
    /// The settings window: edits the shared settings file that the service reads at its start and
    /// the licence server host, and shows the licence status. Save writes both files.
    /// </summary>
    class TORBERIAManageForm : Form
    {
        /// <summary>
        /// NumericUpDown allows only 0 to 100 by default. Without this Maximum, loading a stored
        /// port such as 8080 would throw ArgumentOutOfRangeException in the constructor.
        /// </summary>
        internal readonly NumericUpDown servicePort = new NumericUpDown { Maximum = 65535 };
        internal readonly TextBox configUser = new TextBox();
        /// <summary>
        /// PasswordChar only masks the display; Text still holds the password in plain text, and
        /// Save writes it unmasked.
        /// </summary>
        internal readonly TextBox configPassword = new TextBox { PasswordChar = '*' };
        internal readonly TextBox actionUser = new TextBox();
        internal readonly TextBox actionPassword = new TextBox { PasswordChar = '*' };
        internal readonly TextBox videoHostname = new TextBox();
        internal readonly NumericUpDown videoPort = new NumericUpDown { Maximum = 65535 };
        internal readonly TextBox videoUser = new TextBox();
        internal readonly TextBox videoPassword = new TextBox { PasswordChar = '*' };
        /// <summary>
        /// Fills its NetBox group box; the three columns share the width equally and hold one
        /// NetBox entry per row.
        /// </summary>
        internal readonly DataGridView netBoxGrid = new DataGridView { Dock = DockStyle.Fill, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        internal readonly CheckBox recordOnOff = new CheckBox { Text = "Record" };
        internal readonly CheckBox genericEvent = new CheckBox { Text = "Generic event" };
        internal readonly CheckBox bookmark = new CheckBox { Text = "Bookmark" };
        internal readonly TextBox startEvent = new TextBox();
        internal readonly TextBox stopEvent = new TextBox();
        internal readonly TextBox namePrefix = new TextBox();
        internal readonly TextBox nameSuffix = new TextBox();
        internal readonly TextBox licenseHost = new TextBox();
        internal readonly TextBox licenseStatus = new TextBox { ReadOnly = true };
        /// <summary>
        /// Anchored to the bottom right. 537 + 75 = 612 and 532 + 25 = 557, leaving a 12-pixel
        /// margin inside the 624 × 569 client area.
        /// </summary>
        internal readonly Button saveButton = new Button { Text = "Save", Location = new Point(537, 532), Size = new Size(75, 25) };

        public TORBERIAManageForm()
        {
            Text = "TORBERIA Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            // The size is worked out from the groups. 12 + 600 + 12 = 624 wide, and the save
            // button ends at 557, so 557 + 12 = 569 high.
            ClientSize = new Size(624, 569);

            // The two top boxes sit side by side: 12 + 294 = 306, plus a 12 gap gives x 318, and
            // 318 + 294 = 612 matches the right edge of the wide groups.
            GroupBox service = AddGroup("Service", 12, 12, 294, 160);
            AddField(service, "Port", servicePort, 0, 0);
            AddField(service, "Config user", configUser, 0, 1);
            AddField(service, "Config password", configPassword, 0, 2);
            AddField(service, "Action user", actionUser, 0, 3);
            AddField(service, "Action password", actionPassword, 0, 4);

            GroupBox video = AddGroup("Video server", 318, 12, 294, 160);
            AddField(video, "Hostname", videoHostname, 0, 0);
            AddField(video, "Port", videoPort, 0, 1);
            AddField(video, "User", videoUser, 0, 2);
            AddField(video, "Password", videoPassword, 0, 3);

            GroupBox netBox = AddGroup("NetBox", 12, 180, 600, 150);
            netBoxGrid.Columns.Add("EventServiceAddress", "Event service address");
            netBoxGrid.Columns.Add("VideoAccessAddress", "Video access address");
            netBoxGrid.Columns.Add("RemoteAddress", "Remote address");
            netBox.Controls.Add(netBoxGrid);

            GroupBox recording = AddGroup("Recording", 12, 338, 600, 102);
            recordOnOff.Location = new Point(12, 20);
            genericEvent.Location = new Point(162, 20);
            bookmark.Location = new Point(312, 20);
            recording.Controls.AddRange(new Control[] { recordOnOff, genericEvent, bookmark });
            AddField(recording, "Start event", startEvent, 0, 1);
            AddField(recording, "Stop event", stopEvent, 1, 1);
            AddField(recording, "Name prefix", namePrefix, 0, 2);
            AddField(recording, "Name suffix", nameSuffix, 1, 2);

            GroupBox license = AddGroup("Licence", 12, 448, 600, 76);
            AddField(license, "Server host", licenseHost, 0, 0);
            // AddField returns the control so its width can be widened here. Its field starts at x
            // 120, and 120 + 460 = 580 stays inside the 600-wide group, leaving room for a long
            // status message.
            AddField(license, "Status", licenseStatus, 0, 1).Width = 460;

            saveButton.Click += SaveButton_Click;
            Controls.Add(saveButton);
            // Pressing Enter anywhere in the form runs SaveButton_Click.
            AcceptButton = saveButton;

            // Controls are filled only after the layout exists. Any value out of its control's
            // range, such as a negative port, throws here and the form is not created.
            TORBERIAServiceConfigFile config = TORBERIAServiceConfigFile.Instance();
            servicePort.Value = config.ServicePort;
            configUser.Text = config.ConfigKey.Username;
            configPassword.Text = config.ConfigKey.Password;
            actionUser.Text = config.ActionKey.Username;
            actionPassword.Text = config.ActionKey.Password;
            // The service takes a single video server, so the form edits the first one.
            if (config.Servers.Count > 0)
            {
                // With no stored video server these fields stay empty. Save then creates the first
                // entry.
                videoHostname.Text = config.Servers[0].hostname;
                videoPort.Value = config.Servers[0].port;
                videoUser.Text = config.Servers[0].username;
                videoPassword.Text = config.Servers[0].password;
            }
            foreach (NetboxServer item in config.NetBoxs)
            {
                // Values are passed in column order: event service address, video access address,
                // remote address.
                netBoxGrid.Rows.Add(item.EventServiceAddress, item.VideoAccessAddress, item.RemoteAddress);
            }
            recordOnOff.Checked = config.Recording.RecordOnOff;
            genericEvent.Checked = config.Recording.GenericEvent;
            bookmark.Checked = config.Recording.Bookmark;
            startEvent.Text = config.Recording.StartEvent;
            stopEvent.Text = config.Recording.StopEvent;
            namePrefix.Text = config.Recording.NamePrefix;
            nameSuffix.Text = config.Recording.NameSuffix;

            // The licence client uses the first host only.
            licenseHost.Text = ManageServerConfigFile.GetInstance()[0];
            // Read-only text; the status is fetched once when the window is built and is not
            // refreshed afterwards.
            licenseStatus.Text = LicenseClientFile.GetInstance().StatusMessage();
        }

        /// <summary>
        /// Adds the box to the form itself and returns it so fields can be placed inside it.
        /// </summary>
        GroupBox AddGroup(string text, int x, int y, int width, int height)
        {
            GroupBox group = new GroupBox { Text = text, Location = new Point(x, y), Size = new Size(width, height) };
            Controls.Add(group);
            return group;
        }

        /// <summary>
        /// Columns are 294 pixels apart and rows 26 apart. The label is 105 wide, with the control
        /// 108 to its right and 160 wide. Example: column 1, row 2 gives x 306 and y 72, so the
        /// label sits at (306, 75) and the control at (414, 72), ending at 574.
        /// </summary>
        static Control AddField(GroupBox group, string text, Control control, int column, int row)
        {
            int x = 12 + column * 294;
            int y = 20 + row * 26;
            group.Controls.Add(new Label { Text = text, Location = new Point(x, y + 3), Size = new Size(105, 20) });
            control.Location = new Point(x + 108, y);
            control.Width = 160;
            group.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Writes every control back into the object that TORBERIAServiceConfigFile.Instance
        /// returns, then saves. No field is validated before saving.
        /// </summary>
        void SaveButton_Click(object sender, EventArgs e)
        {
            TORBERIAServiceConfigFile config = TORBERIAServiceConfigFile.Instance();
            config.ServicePort = (int)servicePort.Value;
            config.ConfigKey.Username = configUser.Text;
            config.ConfigKey.Password = configPassword.Text;
            config.ActionKey.Username = actionUser.Text;
            config.ActionKey.Password = actionPassword.Text;
            // Makes sure index 0 exists, because the four lines below always write to Servers[0].
            if (config.Servers.Count == 0)
            {
                config.Servers.Add(new VideoServerConfigData());
            }
            config.Servers[0].hostname = videoHostname.Text;
            config.Servers[0].port = (int)videoPort.Value;
            config.Servers[0].username = videoUser.Text;
            config.Servers[0].password = videoPassword.Text;
            // The list is rebuilt from the grid, so rows deleted in the grid disappear from the
            // file.
            config.NetBoxs.Clear();
            foreach (DataGridViewRow row in netBoxGrid.Rows)
            {
                // Skips the empty row the grid keeps at the bottom for typing a new entry.
                if (!row.IsNewRow)
                {
                    // An empty cell has a null Value, and the cast stores null for that address.
                    config.NetBoxs.Add(new NetboxServer { EventServiceAddress = (string)row.Cells[0].Value, VideoAccessAddress = (string)row.Cells[1].Value, RemoteAddress = (string)row.Cells[2].Value });
                }
            }
            config.Recording.RecordOnOff = recordOnOff.Checked;
            config.Recording.GenericEvent = genericEvent.Checked;
            config.Recording.Bookmark = bookmark.Checked;
            config.Recording.StartEvent = startEvent.Text;
            config.Recording.StopEvent = stopEvent.Text;
            config.Recording.NamePrefix = namePrefix.Text;
            config.Recording.NameSuffix = nameSuffix.Text;
            // The service settings are saved first. If this call throws, the licence host below is
            // not saved.
            config.Save();

            ManageServerConfigFile hosts = ManageServerConfigFile.GetInstance();
            // Only the first host is replaced; any other hosts in that file are left as they are.
            hosts[0] = licenseHost.Text;
            hosts.Save();
        }
    }
}
