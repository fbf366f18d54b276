// Replacement for the PrimeWeb cloud API, which can't be had here: a small HTTP server that answers
// /api/xilog/getloggers, /api/xilog/getdata and /api/xilog/getdataforloggers by path, whatever host the
// request names, from the accounts, loggers and readings in a JSON data file.
using DalleRex.CommonData;
using PrimeWebPlugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace PrimeWebApi
{
    public class Account
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public List<XilogSiteModel> Sites { get; set; }
    }

    public class ApiServer
    {
        private List<Account> m_accounts;
        private HttpListener m_listener = new HttpListener();
        private JavaScriptSerializer m_serializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };

        public static void Main(string[] args)
        {
            new ApiServer(args[0]).Start(int.Parse(args[1]));
            Console.WriteLine("PrimeWeb API replacement listening on port " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public ApiServer(string dataFile)
        {
            m_accounts = m_serializer.Deserialize<List<Account>>(File.ReadAllText(dataFile));
        }

        public void Start(int port)
        {
            m_listener.Prefixes.Add("http://*:" + port + "/");
            m_listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = m_listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                object answer;
                try
                {
                    answer = Answer(context.Request.Url.AbsolutePath.ToLower(), body);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 400;
                    answer = ex.Message;
                }
                byte[] data = Encoding.UTF8.GetBytes(m_serializer.Serialize(answer));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        private object Answer(string path, string body)
        {
            if (path == "/api/xilog/getloggers")
            {
                XilogUserModel user = m_serializer.Deserialize<XilogUserModel>(body);
                AuthenticationModel auth = new AuthenticationModel();
                auth.Error = CheckLogin(user.Username, user.Password);
                if (auth.Error == null)
                {
                    auth.Loggers = FindAccount(user.Username).Sites.Select(s => new XilogLoggerModel() { Sitename = s.Sitename, Serial = s.Serial }).ToList();
                }
                return auth;
            }

            XilogDataModel model = m_serializer.Deserialize<XilogDataModel>(body);
            string error = CheckLogin(model.Username, model.Password);
            if (path == "/api/xilog/getdata")
            {
                return error != null ? null : InRange(FindAccount(model.Username).Sites, model);
            }
            if (path == "/api/xilog/getdataforloggers")
            {
                XilogSitesWithLF result = new XilogSitesWithLF();
                result.ErrorMessage = error;
                if (error == null)
                {
                    List<int> serials = model.Loggers.Select(l => l.Serial).ToList();
                    List<XilogSiteModel> sites = InRange(FindAccount(model.Username).Sites.Where(s => serials.Contains(s.Serial)), model);
                    result.Sites = sites.Where(s => s.LoggingFunctions.Any(lf => lf.Data.Count > 0)).ToList();
                    result.SerialsWithNoData = serials.Where(serial => !result.Sites.Any(s => s.Serial == serial)).Select(serial => serial.ToString()).ToList();
                }
                return result;
            }
            throw new ArgumentException("Unknown path " + path);
        }

        private Account FindAccount(string username)
        {
            return m_accounts.FirstOrDefault(a => a.Username == username);
        }

        private string CheckLogin(string username, string password)
        {
            if (String.IsNullOrEmpty(username) || String.IsNullOrEmpty(password))
            {
                return "User name and password are required.";
            }
            Account account = FindAccount(username);
            if (account == null || account.Password != password)
            {
                return "Invalid user name or password.";
            }
            return null;
        }

        private List<XilogSiteModel> InRange(IEnumerable<XilogSiteModel> sites, XilogDataModel model)
        {
            DateTime start = DateTime.ParseExact(model.StartDate, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact(model.EndDate, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            List<XilogSiteModel> result = new List<XilogSiteModel>();
            foreach (XilogSiteModel site in sites)
            {
                XilogSiteModel copy = new XilogSiteModel() { Sitename = site.Sitename, Serial = site.Serial, PhoneNumber = site.PhoneNumber };
                foreach (LoggingFunctionModel lf in site.LoggingFunctions)
                {
                    copy.LoggingFunctions.Add(new LoggingFunctionModel()
                    {
                        Channel = lf.Channel,
                        DataType = lf.DataType,
                        ReadingsType = lf.ReadingsType,
                        Unit = lf.Unit,
                        Data = lf.Data.Where(d => d.Time >= start && d.Time <= end).ToList()
                    });
                }
                result.Add(copy);
            }
            return result;
        }
    }
}
