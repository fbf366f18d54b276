// Stand-in for the DalleRex host's plug-in library (DalleRex.PlugIn), which we don't have:
// only the members that the plug-in and the host stand-in call.
using DalleRex.CommonLib.Database;

namespace DalleRex.PlugIn
{
    public interface IPlugBI
    {
        IHostBI Host { get; set; }
        void Init();
        bool Exec(PlugCmd Cmd);
        IPlugInForm CreateForm(int iPlugInFormID, object objData);
        PWToolBar[] ToolBars { get; }
    }

    public interface IHostBI
    {
        void CreatePlugInForm(IPlugBI plug, int iPlugInFormID, object objData, PlugInFormFlags flags);
        AppInfo GetAppInfo();
        void Execute(PlugCmd cmd);
    }

    public interface IPlugInForm
    {
    }

    public class PlugCmd
    {
        public PlugCmd(IPlugBI src, string dst, string cmd, object argIn)
        {
            SrcPlug = src;
            Cmd = cmd;
            ArgIn = argIn;
        }

        public IPlugBI SrcPlug { get; private set; }
        public string Cmd { get; private set; }
        public object ArgIn { get; private set; }
    }

    public enum PlugInFormFlags
    {
        None
    }

    public class PWToolBar : System.Windows.Forms.ToolStrip
    {
    }

    public class PlugInPropertiesEventArgs : System.EventArgs
    {
    }

    public class PWTabPage
    {
    }

    public class PWStatusBarPanel
    {
    }

    public class PWMenuItem
    {
    }

    public class PWContextMenuItem
    {
    }

    public class PWObject
    {
    }
}
