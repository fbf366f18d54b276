// Stand-in for the DalleRex host's database libraries (DalleRex.DataBaseLibrary, DalleRex.CommonLib.Database),
// which we don't have: only the members that the plug-in and the host stand-in call.
namespace DalleRex.DataBaseLibrary
{
    public class DataBase
    {
        public string DataBaseLocation { get; set; }
    }
}

namespace DalleRex.CommonLib.Database
{
    public class AppInfo
    {
        public object Database { get; set; }
    }
}
