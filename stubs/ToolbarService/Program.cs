// Stand-in for the toolbar's back end, which can't be reached from here. It answers SOAP 1.1 on
// 127.0.0.1, at the port given as its argument, at the two paths of ToolbarLib's settings, for the
// methods that ToolbarLib's proxies call and no others: toolbar.asmx (ConnectUserUID and
// UpdateUserSetting, with the users kept in memory) and suggest/toolbarsuggest.asmx
// (GetSuggestions, from words.txt beside it). The bodies use lorroLin's own data classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using lorroLin.EvroNo;

namespace ToolbarService
{
    public static class Program
    {
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        const string ToolbarNamespace = "http://toolbar.example/";
        const string SuggestNamespace = "http://toolbar.suggest.example/suggest/";

        static readonly Dictionary<string, User> users = new Dictionary<string, User>();

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("ToolbarService listening on 127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        // Starts listening and serving requests one at a time; Stop or Close the listener to end.
        public static HttpListener Start(int port)
        {
            string[] words = File.ReadAllLines(Path.Combine(
                Path.GetDirectoryName(typeof(Program).Assembly.Location), "words.txt"));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    Serve(context, words);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListenerContext context, string[] words)
        {
            XmlDocument request = new XmlDocument();
            XmlElement call = null;
            try
            {
                request.Load(context.Request.InputStream);
                XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("soap", Soap);
                call = request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
            }
            catch (XmlException) { }

            string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
            string method = call == null ? "" : call.NamespaceURI + call.LocalName;
            if (path == "/toolbar.asmx" && method == ToolbarNamespace + "ConnectUserUID")
            {
                User user = ConnectUserUID(Parameter(call, "pUID").InnerText);
                Reply(context, call, w => Serializer(typeof(User), "ConnectUserUIDResult").Serialize(w, user));
            }
            else if (path == "/toolbar.asmx" && method == ToolbarNamespace + "UpdateUserSetting")
            {
                UpdateUserSetting((UserSetting)Serializer(typeof(UserSetting), "pSetting")
                    .Deserialize(new XmlNodeReader(Parameter(call, "pSetting"))));
                Reply(context, call, w => { });
            }
            else if (path == "/suggest/toolbarsuggest.asmx" && method == SuggestNamespace + "GetSuggestions")
            {
                string keyword = Parameter(call, "pKeyword").InnerText;
                Reply(context, call, w =>
                {
                    w.WriteStartElement("GetSuggestionsResult", SuggestNamespace);
                    foreach (string word in words.Where(word => word.StartsWith(keyword, StringComparison.OrdinalIgnoreCase)))
                        w.WriteElementString("string", SuggestNamespace, word);
                    w.WriteEndElement();
                });
            }
            else
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        // Finds the user by UID, or creates it with the next ID.
        static User ConnectUserUID(string uid)
        {
            User user;
            if (!users.TryGetValue(uid, out user))
            {
                user = new User { UID = uid, ID = users.Count + 1, UserSettings = new UserSetting[0] };
                users.Add(uid, user);
            }
            return user;
        }

        // Stores the setting under the user whose ID it carries, replacing one of the same Key.
        static void UpdateUserSetting(UserSetting setting)
        {
            User user = users.Values.FirstOrDefault(u => u.ID == setting.UserID);
            if (user == null)
                return;
            setting.MainUser = null;
            user.UserSettings = user.UserSettings.Where(s => s.Key != setting.Key)
                .Concat(new[] { setting }).ToArray();
        }

        static XmlElement Parameter(XmlElement call, string name)
        {
            return call[name, call.NamespaceURI];
        }

        static XmlSerializer Serializer(Type type, string element)
        {
            return new XmlSerializer(type, new XmlRootAttribute(element) { Namespace = ToolbarNamespace });
        }

        static void Reply(HttpListenerContext context, XmlElement call, Action<XmlWriter> writeResult)
        {
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter w = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", Soap);
                w.WriteStartElement("soap", "Body", Soap);
                w.WriteStartElement(call.LocalName + "Response", call.NamespaceURI);
                writeResult(w);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            context.Response.Close();
        }
    }
}
