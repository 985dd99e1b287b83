// Stands in for the TVAN web service the client reaches through its proxies (ETASIgn.TVAN, ETASIgn.TVANXml,
// ETASIgn.TVANUtilityWS): SOAP 1.1 (document/literal, http://tempuri.org/) on HttpListener at 127.0.0.1, keeping
// accounts and messages in the data folder given on the command line.
//   TvanServer.exe <dataFolder> [prefix]                                   serve (default http://127.0.0.1:8085/); GET GoiDichVu.xml
//                                                                          returns the service packages of the data folder
//   TvanServer.exe <dataFolder> --add-account <user> <password> [mst]      store an account (password as MD5 text)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace TvanServer
{
    static class Program
    {
        const string NS = "http://tempuri.org/";
        const string SoapNS = "http://schemas.xmlsoap.org/soap/envelope/";

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: TvanServer.exe <dataFolder> [prefix] | <dataFolder> --add-account <user> <password> [mst]");
                return 2;
            }
            Store store = new Store(args[0]);
            if (args.Length > 1 && args[1] == "--add-account")
            {
                if (args.Length < 4) { Console.Error.WriteLine("--add-account <user> <password> [mst]"); return 2; }
                store.SetAccount(args[2], TVAN.Data.Encrypt.MD5(args[3]), args.Length > 4 ? args[4] : "");
                Console.WriteLine("account " + args[2] + " stored in " + store.Root);
                return 0;
            }
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8085/";
            if (!new Uri(prefix).IsLoopback) { Console.Error.WriteLine("only a loopback prefix is allowed"); return 2; }
            TvanService tvan = new TvanService(store);
            UtilityService utility = new UtilityService(store);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("TVAN stand-in listening on " + prefix + ", data in " + store.Root);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try { Handle(ctx, store, tvan, utility); }
                catch (Exception ex) { Console.Error.WriteLine(ex); }
                finally { ctx.Response.Close(); }
            }
        }

        static void Handle(HttpListenerContext ctx, Store store, TvanService tvan, UtilityService utility)
        {
            string op = "";
            try
            {
                // The service packages offered at account registration: GoiDichVu.xml of the data folder.
                if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath.EndsWith("/GoiDichVu.xml", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] packages = File.ReadAllBytes(Path.Combine(store.Root, "GoiDichVu.xml"));
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(packages, 0, packages.Length);
                    return;
                }
                if (ctx.Request.HttpMethod != "POST") throw new InvalidOperationException("SOAP 1.1 POST expected");
                XmlDocument req = new XmlDocument();
                req.XmlResolver = null;
                using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) req.LoadXml(sr.ReadToEnd());
                XmlNamespaceManager nm = new XmlNamespaceManager(req.NameTable);
                nm.AddNamespace("s", SoapNS);
                XmlElement call = null;
                foreach (XmlNode n in req.SelectSingleNode("/s:Envelope/s:Body", nm).ChildNodes)
                    if (n is XmlElement) { call = (XmlElement)n; break; }
                op = call.LocalName;
                Dictionary<string, string> p = new Dictionary<string, string>();
                foreach (XmlNode n in call.ChildNodes)
                    if (n is XmlElement) p[n.LocalName] = n.InnerText;
                bool isUtility = ctx.Request.Url.AbsolutePath.ToLowerInvariant().Contains("utilityservice");
                object result;
                result = isUtility ? utility.Call(op, p) : tvan.Call(op, p);
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + ctx.Request.Url.AbsolutePath + " " + op);
                Write(ctx, 200, w =>
                {
                    w.WriteStartElement(op + "Response", NS);
                    w.WriteStartElement(op + "Result", NS);
                    if (result is byte[]) w.WriteString(Convert.ToBase64String((byte[])result));
                    else if (result is DateTime) w.WriteString(XmlConvert.ToString((DateTime)result, XmlDateTimeSerializationMode.Local));
                    else if (result is int) w.WriteString(((int)result).ToString(CultureInfo.InvariantCulture));
                    else w.WriteString((string)result);
                    w.WriteEndElement();
                    w.WriteEndElement();
                });
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(op + ": " + ex);
                Write(ctx, 500, w =>
                {
                    w.WriteStartElement("soap", "Fault", SoapNS);
                    w.WriteElementString("faultcode", "soap:Server");
                    w.WriteElementString("faultstring", ex.Message);
                    w.WriteEndElement();
                });
            }
        }

        static void Write(HttpListenerContext ctx, int status, Action<XmlWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNS);
                w.WriteStartElement("soap", "Body", SoapNS);
                body(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            byte[] bytes = ms.ToArray();
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
