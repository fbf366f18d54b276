using System.Linq;
using DalleRex.CommonData;
using System.Collections.Generic;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using System.Dynamic;

namespace PrimeWebPlugin
{
    public class XilogDataModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public List<XilogLoggerModel> Loggers { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public XilogDataModel()
        {
            Loggers = new List<XilogLoggerModel>();
        }
    }

    public class XilogUserModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public XilogUserModel() { }
    }


    public class AuthenticationModel
    {
        public List<XilogLoggerModel> Loggers { get; set; }
        public string Error { get; set; }

        public AuthenticationModel()
        {
            Loggers = new List<XilogLoggerModel>();
        }
    }

    public class XilogLoggerModel
    {
        public string Sitename { get; set; }
        public int Serial { get; set; }

        public XilogLoggerModel() { }
    }

    public class XilogSitesWithLF
    {
        public List<XilogSiteModel> Sites { get; set; }

        public XilogSitesWithLF()
        {
            Sites = new List<XilogSiteModel>();
            SerialsWithNoData = new List<string>();
        }
        public string ErrorMessage { get; set; }
        public List<string> SerialsWithNoData { get; set; }
    }

    public class DataManager
    {
        public static List<XilogSiteModel> GetSites(XilogDataModel model)
        {
            string dataString = new JavaScriptSerializer().Serialize(model);

            //Configure the webrequest
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://api.valmebex.com/api/xilog/getdata");
            httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            httpWebRequest.Timeout = Timeout.Infinite;
            try
            {
                var data = new UTF8Encoding().GetBytes(dataString);
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                var response = (HttpWebResponse)httpWebRequest.GetResponse();

                String responseString;
                // Get the stream associated with the response. 
                using (Stream receiveStream = response.GetResponseStream())
                {
                    // Pipes the stream to a higher level stream reader with the required encoding format. 
                    using (StreamReader readStream = new StreamReader(receiveStream, System.Text.Encoding.UTF8))
                    {
                        responseString = readStream.ReadToEnd();
                    }
                }

                if (responseString == "null")
                {
                    return null;
                }
                var myObject = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue }.Deserialize<List<XilogSiteModel>>(responseString);
                response.Close();

                return myObject;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return null;
        }

        public static AuthenticationModel GetLoggers(XilogUserModel model)
        {

            string dataString = new JavaScriptSerializer().Serialize(model);

            //Configure the webrequest
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://api.valmebex.com/api/xilog/getloggers");
            httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            httpWebRequest.Timeout = Timeout.Infinite;
            try
            {
                var data = new UTF8Encoding().GetBytes(dataString);
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                var response = (HttpWebResponse)httpWebRequest.GetResponse();

                String responseString;
                // Get the stream associated with the response. 
                using (Stream receiveStream = response.GetResponseStream())
                {
                    // Pipes the stream to a higher level stream reader with the required encoding format. 
                    using (StreamReader readStream = new StreamReader(receiveStream, System.Text.Encoding.UTF8))
                    {
                        responseString = readStream.ReadToEnd();
                    }
                }


                if (responseString == "null")
                {
                    return null;
                }
                var myObject = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue }.Deserialize<AuthenticationModel>(responseString);
                response.Close();

                return myObject;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        public static XilogSitesWithLF GetDataForLoggers(XilogDataModel model)
        {
            string dataString = new JavaScriptSerializer().Serialize(model);
            //Configure the webrequest
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://access.valmebex.com/api/xilog/getdataforloggers");

            httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
            httpWebRequest.Accept = "application/json";
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            httpWebRequest.Timeout = Timeout.Infinite;
            try
            {
                var data = new System.Text.UTF8Encoding().GetBytes(dataString);
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                var response = (HttpWebResponse)httpWebRequest.GetResponse();

                String responseString;
                // Get the stream associated with the response. 
                using (Stream receiveStream = response.GetResponseStream())
                {
                    // Pipes the stream to a higher level stream reader with the required encoding format. 
                    using (StreamReader readStream = new StreamReader(receiveStream, System.Text.Encoding.UTF8))
                    {
                        responseString = readStream.ReadToEnd();
                    }
                }


                if (responseString == "null")
                {
                    return null;
                }
                var myObject = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue }.Deserialize<XilogSitesWithLF>(responseString);
                response.Close();

                return myObject;

            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        public static List<XilogSiteModel> RecalibrateGroupByInterval(List<XilogSiteModel> SiteList)
        {
            List<XilogSiteModel> result = new List<XilogSiteModel>();
            foreach (XilogSiteModel xilogSiteModel in SiteList)
            {
                XilogSiteModel model = new XilogSiteModel();
                model.PhoneNumber = xilogSiteModel.PhoneNumber;
                model.Serial = xilogSiteModel.Serial;
                model.Sitename = xilogSiteModel.Sitename;
                foreach (var LF in xilogSiteModel.LoggingFunctions)
                {
                    if (LF.Data.Count > 0)
                    {
                        var intervalGroups = LF.Data.GroupBy(p => p.Interval);
                        foreach (var intervalGroup in intervalGroups)
                        {
                            model.LoggingFunctions.Add(new LoggingFunctionModel()
                            {
                                Channel = LF.Channel,
                                Data = intervalGroup.ToList(),
                                DataType = LF.DataType,
                                ReadingsType = LF.ReadingsType,
                                Unit = LF.Unit
                            });
                        }
                    }
                    else
                    {
                        model.LoggingFunctions.Add(LF);
                    }
                }
                result.Add(model);
            }
            return result;
        }
    }
}
