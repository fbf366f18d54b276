// Stand-in for the DalleRex host's data models (DalleRex.CommonData), which we don't have:
// only the members that the plug-in, the host stand-in and the PrimeWeb API replacement use.
using System;
using System.Collections.Generic;

namespace DalleRex.CommonData
{
    public class XilogSiteModel
    {
        public string Sitename { get; set; }
        public int Serial { get; set; }
        public string PhoneNumber { get; set; }
        public List<LoggingFunctionModel> LoggingFunctions { get; set; }

        public XilogSiteModel()
        {
            LoggingFunctions = new List<LoggingFunctionModel>();
        }
    }

    public class LoggingFunctionModel
    {
        public int Channel { get; set; }
        public string DataType { get; set; }
        public string ReadingsType { get; set; }
        public string Unit { get; set; }
        public List<LoggingDataModel> Data { get; set; }
    }

    public class LoggingDataModel
    {
        public DateTime Time { get; set; }
        public double Value { get; set; }
        public int Interval { get; set; }
    }
}
