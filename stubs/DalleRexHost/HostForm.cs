// Stand-in for the DalleRex data-logger program that loads the plug-in, which we don't have: it creates the
// plug-in, shows its toolbars, opens its forms and lists the sites that the plug-in hands it.
using DalleRex.CommonData;
using DalleRex.CommonLib.Database;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DalleRexHost
{
    public class HostForm : Form, IHostBI
    {
        private AppInfo m_appInfo = new AppInfo();
        private ListBox lstReceived = new ListBox();
        public IPlugBI Plugin = new FtpPlugin.PrimeWebPlugin();
        public List<PlugCmd> Received = new List<PlugCmd>();

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new HostForm(args.Length > 0 ? args[0] : Environment.CurrentDirectory));
        }

        public HostForm(string dataBaseLocation)
        {
            m_appInfo.Database = new DataBase() { DataBaseLocation = dataBaseLocation };
            Text = "DalleRex host stand-in";
            Width = 600;
            lstReceived.Dock = DockStyle.Fill;
            Controls.Add(lstReceived);

            Plugin.Host = this;
            Plugin.Init();
            Plugin.Exec(new PlugCmd(Plugin, "", "postinitall", null));
            foreach (PWToolBar toolBar in Plugin.ToolBars)
            {
                toolBar.Dock = DockStyle.Top;
                Controls.Add(toolBar);
            }
        }

        public void CreatePlugInForm(IPlugBI plug, int iPlugInFormID, object objData, PlugInFormFlags flags)
        {
            ((Form)plug.CreateForm(iPlugInFormID, objData)).Show(this);
        }

        public AppInfo GetAppInfo()
        {
            return m_appInfo;
        }

        public void Execute(PlugCmd cmd)
        {
            if (cmd.Cmd != "primewebsites" && cmd.Cmd != "primewebsitesauto")
            {
                return;
            }
            foreach (XilogSiteModel site in (List<XilogSiteModel>)cmd.ArgIn)
            {
                foreach (LoggingFunctionModel lf in site.LoggingFunctions)
                {
                    string line = String.Format("{0}: {1} ({2}) channel {3} interval {4}: {5} readings", cmd.Cmd, site.Sitename, site.Serial,
                        lf.Channel, lf.Data.Count > 0 ? lf.Data[0].Interval : 0, lf.Data.Count);
                    Console.WriteLine(line);
                    BeginInvoke(new Action(() => lstReceived.Items.Add(line)));
                }
            }
            lock (Received)
            {
                Received.Add(cmd);
            }
        }
    }
}
