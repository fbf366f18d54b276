using System.Threading;
using DalleRex.PlugIn;
using DalleRex.CommonData;
using System;
using System.IO;
using DalleRex.DataBaseLibrary;
using System.Xml.Serialization;
using System.Xml;
using Timer = System.Threading.Timer;


namespace PrimeWebPlugin
{
    public class AutoDownloadScheduler
    {
        private IHostBI m_host;
        private static bool m_daily = false;
        private static bool m_hourly = false;
        private static DateTime m_from = DateTime.Now;
        private static bool m_Automated = false;

        public static bool IsDaily
        {
            get { return m_daily; }
        }

        public static bool IsHourly
        {
            get { return m_hourly; }
        }

        public static bool IsAutomated
        {
            get { return m_Automated; }
        }

        public static DateTime FromTime
        {
            get { return m_from; }
        }

        public AutoDownloadScheduler(IHostBI host)
        {
            m_host = host;
        }

        Timer dailyTimer;
        Timer hourlyTimer;

        public void Start(IPlugBI sourceplug)
        {
            if (ReadConfig(m_host))
            {
                try
                {
                    DateTime from = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, m_from.Hour, m_from.Minute, m_from.Second);


                    //If there is a daily updated is set
                    DateTime now = DateTime.Now;
                    TimeSpan timeToGo = new TimeSpan();
                    if (m_daily)
                    {
                        TimeSpan oneDay = TimeSpan.FromHours(24);
                        if (now < from)
                            timeToGo = TimeSpan.FromTicks(from.Ticks - DateTime.Now.Ticks);
                        else
                            timeToGo = TimeSpan.FromTicks(from.Ticks + oneDay.Ticks - DateTime.Now.Ticks);

                        TimerCallback tcb0 = new TimerCallback(new AutoCloudDownload(m_host, sourceplug, false, true).Download);
                        dailyTimer = new Timer(tcb0, null, timeToGo, oneDay);
                    }

                    if (m_hourly)
                    {
                        //If there is a hourly updated is set
                        TimerCallback tcb1 = new TimerCallback(new AutoCloudDownload(m_host, sourceplug, true, false).Download);
                        if (now < from)
                            timeToGo = TimeSpan.FromTicks(from.Ticks - DateTime.Now.Ticks);
                        else
                        {
                            TimeSpan hourly = TimeSpan.FromTicks(DateTime.Now.Ticks + TimeSpan.FromHours(1).Ticks);
                            timeToGo = hourly - TimeSpan.FromMinutes(hourly.Minutes) + TimeSpan.FromMinutes(from.Minute) - TimeSpan.FromTicks(DateTime.Now.Ticks);
                        }
                        hourlyTimer = new Timer(tcb1, null, timeToGo, TimeSpan.FromHours(1));
                    }
                }
                catch
                {

                }

            }
        }

        public void StopAllScheduledDownloads()
        {
            if (dailyTimer != null)
                dailyTimer.Change(Timeout.Infinite, Timeout.Infinite);

            if (hourlyTimer != null)
                hourlyTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }


        public static bool ReadConfig(IHostBI host)
        {
            string filename = ((DataBase)host.GetAppInfo().Database).DataBaseLocation + "\\cloud.config.xml";

            if (File.Exists(filename))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(filename);
                    XmlNodeList timelist = doc.GetElementsByTagName("Time");

                    m_daily = bool.Parse(timelist[0].Attributes.GetNamedItem("Daily").Value);
                    m_hourly = bool.Parse(timelist[0].Attributes.GetNamedItem("Hourly").Value);
                    m_from = DateTime.Parse(timelist[0].InnerText);
                    m_Automated = bool.Parse(doc.GetElementsByTagName("Automated")[0].InnerXml);
                    return m_Automated;
                }
                catch
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }
    }
}
