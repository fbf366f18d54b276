using System;
using DalleRex.CommonData;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using DalleRex.PlugIn;
using DalleRex.DataBaseLibrary;
using DalleRex.CommonLib.Database;

namespace PrimeWebPlugin
{
    public class AutoCloudDownload
    {
        IPlugBI m_source;
        bool m_hourly;
        bool m_daily;
        public AutoCloudDownload(IHostBI host, IPlugBI source, bool hourly, bool daily)
        {
            m_source = source;
            m_hourly = hourly;
            m_daily = daily;
        }

        Thread threadDownload;
        public void Download(object state)
        {
            if (threadDownload != null && threadDownload.IsAlive)
                threadDownload.Abort();

            threadDownload = new Thread(do_download);
            threadDownload.Name = "Downloading cloud data";
            threadDownload.Start();
        }

        private void do_download()
        {
            if (!m_hourly && !m_daily)
                return;

            XilogDataModel model = new XilogDataModel();

            string credentialsPath = ((DataBase)m_source.Host.GetAppInfo().Database).DataBaseLocation + "\\cloudcredentials.xml";
            if (File.Exists(credentialsPath))
            {
                string readText = File.ReadAllText(credentialsPath);
                if (readText != "" && readText != null && readText.Contains("-"))
                {
                    string[] credentials = readText.Split(new char[1] { '-' }, 2);
                    model.Username = credentials[0];
                    model.Password = credentials[1];
                    DateTime yesterday = DateTime.Now.AddDays(-1);
                    DateTime startOfDay = new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 0, 0, 0);
                    model.StartDate = startOfDay.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    model.EndDate = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                }
            }

            List<XilogSiteModel> SiteList = DataManager.GetSites(model);
            if (SiteList == null)
                return;

            var args = DataManager.RecalibrateGroupByInterval(SiteList);
            PlugCmd cmd = new PlugCmd(m_source, "", "primewebsitesauto", args);
            m_source.Host.Execute(cmd);
        }
    }
}
