using DalleRex.CommonData;
using DalleRex.PlugIn;
using DalleRexHost;
using PrimeWebApi;
using PrimeWebPlugin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PrimeWebPlugin.Tests
{
    public class PrimeWebPluginTests
    {
        static PrimeWebPluginTests()
        {
            DateTime yesterday = DateTime.Today.AddDays(-1);
            Func<DateTime, int, string> reading = (time, interval) => "{\"Time\":\"" + time.ToString("s") + "\",\"Value\":1.5,\"Interval\":" + interval + "}";
            string dataFile = Path.GetTempFileName();
            // The password holds a '-', the separator in cloudcredentials.xml.
            File.WriteAllText(dataFile, "[{\"Username\":\"demo\",\"Password\":\"demo-123\",\"Sites\":["
                + "{\"Sitename\":\"North\",\"Serial\":1001,\"LoggingFunctions\":[{\"Channel\":1,\"Data\":["
                + reading(yesterday, 15) + "," + reading(yesterday.AddMinutes(15), 15) + "," + reading(yesterday.AddHours(1), 60) + "]}]},"
                + "{\"Sitename\":\"South\",\"Serial\":1002,\"LoggingFunctions\":[{\"Channel\":1,\"Data\":[" + reading(yesterday.AddDays(-9), 15) + "]}]}]}]");
            new ApiServer(dataFile).Start(8086);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:8086");
        }

        private static HostForm NewHost()
        {
            HostForm host = new HostForm(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName);
            host.Show();
            return host;
        }

        // Under Mono, ToolStripItem.PerformClick raises Click only, not the toolbar's ItemClicked that a real click raises.
        private static void ClickToolbarButton(HostForm host)
        {
            PWToolBar toolBar = host.Plugin.ToolBars[0];
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolBar, new object[] { new ToolStripItemClickedEventArgs(toolBar.Items[0]) });
        }

        private static PrimeWebLoginForm OpenForm(HostForm host)
        {
            ClickToolbarButton(host);
            PrimeWebLoginForm form = (PrimeWebLoginForm)host.OwnedForms.Last();
            form.txtUsername.Text = "demo";
            form.txtPassword.Text = "demo-123";
            return form;
        }

        private static PlugCmd WaitForCommand(HostForm host, int count)
        {
            for (int i = 0; i < 100 && host.Received.Count < count; i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return host.Received[count - 1];
        }

        [Fact]
        public void ToolbarButtonOpensLoginFormThroughHost()
        {
            HostForm host = NewHost();
            ToolStripItem button = host.Plugin.ToolBars.Single().Items.Cast<ToolStripItem>().Single();
            Assert.Equal("Primeweb download", button.ToolTipText);
            Assert.NotNull(button.Image);

            ClickToolbarButton(host);
            Assert.IsType<PrimeWebLoginForm>(host.OwnedForms.Single());
        }

        [Fact]
        public void LoginListsLoggersOrShowsWhyNot()
        {
            PrimeWebLoginForm form = OpenForm(NewHost());
            form.txtPassword.Text = "wrong";
            form.btnLogin.PerformClick();
            Assert.Equal("Invalid user name or password.", form.lblStatus.Text);

            form.txtPassword.Text = "demo-123";
            form.btnLogin.PerformClick();
            Assert.Equal(new[] { "North (1001)", "South (1002)" }, form.lstLoggers.Items.Cast<string>());

            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            form.btnLogin.PerformClick();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:8086");
            Assert.Equal("PrimeWeb could not be reached.", form.lblStatus.Text);
        }

        [Fact]
        public void ManualDownloadHandsHostRegroupedSites()
        {
            HostForm host = NewHost();
            PrimeWebLoginForm form = OpenForm(host);
            form.btnLogin.PerformClick();
            form.lstLoggers.SetItemChecked(0, true);
            form.lstLoggers.SetItemChecked(1, true);
            form.dtpFrom.Value = DateTime.Today.AddDays(-1);
            form.dtpTo.Value = DateTime.Today;
            form.btnDownload.PerformClick();

            Assert.Contains("No data for: 1002.", form.lblStatus.Text);
            PlugCmd cmd = host.Received.Single();
            Assert.Equal("primewebsites", cmd.Cmd);
            Assert.Same(host.Plugin, cmd.SrcPlug);
            XilogSiteModel site = ((List<XilogSiteModel>)cmd.ArgIn).Single();
            Assert.Equal(1001, site.Serial);
            Assert.Equal(new[] { "15,15", "60" }, site.LoggingFunctions.Select(lf => String.Join(",", lf.Data.Select(d => d.Interval))));
        }

        [Fact]
        public void SavedSettingsRestartSchedulerAndDownloadReachesHost()
        {
            HostForm host = NewHost();
            Assert.False(AutoDownloadScheduler.ReadConfig(host));

            PrimeWebLoginForm form = OpenForm(host);
            form.chkAutomated.Checked = true;
            form.chkDaily.Checked = true;
            form.dtpFromTime.Value = DateTime.Now.AddSeconds(2);
            form.btnSave.PerformClick();

            Assert.True(OpenForm(host).chkDaily.Checked);
            PlugCmd cmd = WaitForCommand(host, 1);
            Assert.Equal("primewebsitesauto", cmd.Cmd);
            Assert.Equal(new[] { 3, 0 }, ((List<XilogSiteModel>)cmd.ArgIn).Select(s => s.LoggingFunctions.Sum(lf => lf.Data.Count)));

            new AutoCloudDownload(host, host.Plugin, false, true).Download(null);
            Assert.Equal("primewebsitesauto", WaitForCommand(host, 2).Cmd);
        }
    }
}
