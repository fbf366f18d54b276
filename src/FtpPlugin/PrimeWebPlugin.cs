using Microsoft.Win32;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using System;
using System.Threading;
using Timer = System.Threading.Timer;

namespace FtpPlugin
{
    public class PrimeWebPlugin : IPlugBI
    {
        private string m_strPlugID = "PrimeWeb Manager";
        
        System.Windows.Forms.ImageList m_ImageList = new System.Windows.Forms.ImageList();

        public PrimeWebPlugin()
        {
            m_ImageList.Images.Add(global::PrimeWebPlugin.Images.cloud);
            CreateToolbar();
        }

        IHostBI m_host;

        PWToolBar m_Toolbar = null;
        PWToolBar[] m_ToolbarContainer;

        private System.Windows.Forms.ToolStripButton btnPrimeWebDownload;
        private bool m_IsDevMode;

        public bool IsDevMode
        {
            get
            {
                return m_IsDevMode;
            }
        }

        void CreateToolbar()
        {
            if (m_Toolbar == null)
            {
                btnPrimeWebDownload = new System.Windows.Forms.ToolStripButton();
                btnPrimeWebDownload.ImageIndex = 0;
                btnPrimeWebDownload.ToolTipText = "Primeweb download";

                m_Toolbar = new PWToolBar();
                m_Toolbar.Width = 100;
                m_Toolbar.Name = "PrimeWebDownloadBar";
                m_Toolbar.Items.Add(btnPrimeWebDownload);
                m_Toolbar.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
                m_Toolbar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_Toolbar_ItemClicked);
                m_Toolbar.ImageList = m_ImageList;

                m_ToolbarContainer = new PWToolBar[1] { m_Toolbar };

            }
        }

        private void m_Toolbar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            m_host.CreatePlugInForm(this, 1, sender, PlugInFormFlags.None);
        }

        public string PlugID
        {
            get { return m_strPlugID; }
        }

        public string Name
        {
            get { return m_strPlugID; }
        }
        public string Version
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public IHostBI Host
        {
            get
            {
                return m_host;
            }

            set
            {
                m_host = value;
            }
        }
        public void Init()
        {
            string[] args = Environment.GetCommandLineArgs();
            foreach (string a in args)
            {
                if (a.ToUpper() == "-DEV")
                {
                    m_IsDevMode = true;
                    break;
                }
            }
        }
        public void Term()
        {

        }

        public bool Support(String Action)
        {
            return false;
        }

        public string[] LoggerNames;
        private global::PrimeWebPlugin.AutoDownloadScheduler m_scheduler;
        PlugCmd startCmd;
        public bool Exec(PlugCmd Cmd)
        {
            bool bRet = false;

            switch (Cmd.Cmd.ToLower())
            {
                case "postinitall":
                    m_scheduler = new global::PrimeWebPlugin.AutoDownloadScheduler(m_host);
                    m_scheduler.Start(Cmd.SrcPlug);
                    startCmd = Cmd;
                    break;
            }

            return bRet;
        }

        public void StopScheduler()
        {
            m_scheduler.StopAllScheduledDownloads();
        }

        public void RestartScheduler()
        {
            m_scheduler = new global::PrimeWebPlugin.AutoDownloadScheduler(m_host);
            if (startCmd != null)
            {
                m_scheduler.Start(startCmd.SrcPlug);
            }
        }

        public void ApplyProperties(object sender, PlugInPropertiesEventArgs e)
        {
        }

        public IPlugInForm CreateForm(Int32 iPlugInFormID, object objData)
        {
            if (iPlugInFormID == 1)
            {
                return new global::PrimeWebPlugin.PrimeWebLoginForm(this, m_IsDevMode);
            }
            return null;
        }


        public PWTabPage[] PropertyPages
        {
            get { return null; }
        }

        public PWStatusBarPanel[] StatusBarPanels
        {
            get { return null; }
        }

        public PWToolBar[] ToolBars
        {
            get
            {
                if (m_Toolbar == null)
                {
                    CreateToolbar();
                }

                return m_ToolbarContainer;
            }
        }

        public PWMenuItem[] MenuItems
        {
            get
            {
                return null;
            }
        }

        public PWContextMenuItem[] ContextMenuItems(string a_strLoggerFamily, PWObject objPWObject)
        {
            return null;
        }
    }
}
