using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace PrimeWebPlugin
{
    public class PrimeWebLoginForm : Form, IPlugInForm
    {
        private FtpPlugin.PrimeWebPlugin m_plugin;
        private bool m_IsDevMode;
        private List<XilogLoggerModel> m_loggers = new List<XilogLoggerModel>();

        internal TextBox txtUsername = new TextBox();
        internal TextBox txtPassword = new TextBox();
        internal Button btnLogin = new Button();
        internal CheckedListBox lstLoggers = new CheckedListBox();
        internal DateTimePicker dtpFrom = new DateTimePicker();
        internal DateTimePicker dtpTo = new DateTimePicker();
        internal Button btnDownload = new Button();
        internal CheckBox chkAutomated = new CheckBox();
        internal CheckBox chkDaily = new CheckBox();
        internal CheckBox chkHourly = new CheckBox();
        internal DateTimePicker dtpFromTime = new DateTimePicker();
        internal Button btnSave = new Button();
        internal Label lblStatus = new Label();

        public PrimeWebLoginForm(FtpPlugin.PrimeWebPlugin plugin, bool isDevMode)
        {
            m_plugin = plugin;
            m_IsDevMode = isDevMode;

            Text = "PrimeWeb download";
            ClientSize = new Size(420, 430);
            FormBorderStyle = FormBorderStyle.FixedDialog;

            AddLabel("User name", 12, 15);
            txtUsername.SetBounds(100, 12, 200, 20);
            AddLabel("Password", 12, 41);
            txtPassword.SetBounds(100, 38, 200, 20);
            txtPassword.PasswordChar = '*';
            btnLogin.Text = "Login";
            btnLogin.SetBounds(310, 37, 95, 23);
            btnLogin.Click += new EventHandler(btnLogin_Click);

            lstLoggers.SetBounds(12, 68, 393, 140);
            lstLoggers.CheckOnClick = true;

            AddLabel("From", 12, 219);
            dtpFrom.SetBounds(50, 216, 165, 20);
            AddLabel("To", 222, 219);
            dtpTo.SetBounds(245, 216, 160, 20);
            foreach (DateTimePicker dtp in new DateTimePicker[] { dtpFrom, dtpTo })
            {
                dtp.Format = DateTimePickerFormat.Custom;
                dtp.CustomFormat = "dd/MM/yyyy HH:mm";
            }
            dtpFrom.Value = DateTime.Today.AddDays(-1);
            btnDownload.Text = "Download";
            btnDownload.SetBounds(310, 244, 95, 23);
            btnDownload.Click += new EventHandler(btnDownload_Click);

            GroupBox grpAutomated = new GroupBox();
            grpAutomated.Text = "Automated download";
            grpAutomated.SetBounds(12, 276, 393, 80);
            chkAutomated.Text = "Automated";
            chkAutomated.SetBounds(10, 20, 90, 20);
            chkDaily.Text = "Daily";
            chkDaily.SetBounds(110, 20, 70, 20);
            chkHourly.Text = "Hourly";
            chkHourly.SetBounds(190, 20, 70, 20);
            dtpFromTime.SetBounds(110, 48, 90, 20);
            dtpFromTime.Format = DateTimePickerFormat.Time;
            dtpFromTime.ShowUpDown = true;
            btnSave.Text = "Save";
            btnSave.SetBounds(290, 46, 95, 23);
            btnSave.Click += new EventHandler(btnSave_Click);
            Label lblFromTime = new Label();
            lblFromTime.Text = "From time";
            lblFromTime.SetBounds(10, 51, 90, 20);
            grpAutomated.Controls.AddRange(new Control[] { chkAutomated, chkDaily, chkHourly, lblFromTime, dtpFromTime, btnSave });

            lblStatus.SetBounds(12, 364, 393, 60);

            Controls.AddRange(new Control[] { txtUsername, txtPassword, btnLogin, lstLoggers, dtpFrom, dtpTo, btnDownload, grpAutomated, lblStatus });

            AutoDownloadScheduler.ReadConfig(m_plugin.Host);
            chkAutomated.Checked = AutoDownloadScheduler.IsAutomated;
            chkDaily.Checked = AutoDownloadScheduler.IsDaily;
            chkHourly.Checked = AutoDownloadScheduler.IsHourly;
            dtpFromTime.Value = AutoDownloadScheduler.FromTime;
        }

        private void AddLabel(string text, int x, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(x, y);
            label.AutoSize = true;
            Controls.Add(label);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            XilogUserModel user = new XilogUserModel();
            user.Username = txtUsername.Text;
            user.Password = txtPassword.Text;

            AuthenticationModel auth = DataManager.GetLoggers(user);
            lstLoggers.Items.Clear();
            m_loggers.Clear();
            if (auth == null)
            {
                lblStatus.Text = "PrimeWeb could not be reached.";
                return;
            }
            if (!String.IsNullOrEmpty(auth.Error))
            {
                lblStatus.Text = auth.Error;
                return;
            }

            foreach (XilogLoggerModel logger in auth.Loggers)
            {
                m_loggers.Add(logger);
                lstLoggers.Items.Add(logger.Sitename + " (" + logger.Serial + ")");
            }
            lblStatus.Text = auth.Loggers.Count + " loggers found.";
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            XilogDataModel model = new XilogDataModel();
            model.Username = txtUsername.Text;
            model.Password = txtPassword.Text;
            model.StartDate = dtpFrom.Value.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            model.EndDate = dtpTo.Value.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            foreach (int index in lstLoggers.CheckedIndices)
            {
                model.Loggers.Add(m_loggers[index]);
            }

            XilogSitesWithLF result = DataManager.GetDataForLoggers(model);
            if (result == null)
            {
                lblStatus.Text = "PrimeWeb could not be reached.";
                return;
            }

            lblStatus.Text = result.ErrorMessage;
            if (result.SerialsWithNoData.Count > 0)
            {
                lblStatus.Text += " No data for: " + String.Join(", ", result.SerialsWithNoData) + ".";
            }
            if (result.Sites.Count > 0)
            {
                List<XilogSiteModel> sites = DataManager.RecalibrateGroupByInterval(result.Sites);
                m_plugin.Host.Execute(new PlugCmd(m_plugin, "", "primewebsites", sites));
                lblStatus.Text += " " + sites.Count + " sites downloaded.";
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string location = ((DataBase)m_plugin.Host.GetAppInfo().Database).DataBaseLocation;

            new XElement("CloudConfig",
                new XElement("Time", new XAttribute("Daily", chkDaily.Checked), new XAttribute("Hourly", chkHourly.Checked), dtpFromTime.Value.ToString("HH:mm:ss")),
                new XElement("Automated", chkAutomated.Checked)).Save(location + "\\cloud.config.xml");
            File.WriteAllText(location + "\\cloudcredentials.xml", txtUsername.Text + "-" + txtPassword.Text);

            m_plugin.StopScheduler();
            m_plugin.RestartScheduler();
            lblStatus.Text = "Automated download settings saved.";
        }
    }
}
