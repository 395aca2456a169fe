// Stand-in for the SAP ERP web service that TPMS.UI calls through SapTPMSSoapClient: a small
// HTTP server that answers the SOAP 1.1 operation getTPMSInfo from the vehicles in vehicles.xml,
// and ERROR 1 for a vehicle code that the file does not hold.
// Usage: SapServer.exe [prefix], default http://localhost:8731/SapTPMS/ (App.config's endpoint).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace SapServer
{
    public class SapTPMSServer
    {
        public const string DefaultPrefix = "http://localhost:8731/SapTPMS/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly string[] Fields = { "matnr", "sernr", "vehtype", "land1", "tpms", "dkauf", "aufnr", "kunnr", "bdmng", "nrmit", "tpmstext", "spare" };

        private readonly XElement _vehicles;
        private readonly HttpListener _listener = new HttpListener();

        public SapTPMSServer(string dataFile)
        {
            _vehicles = XElement.Load(dataFile);
        }

        public static void Main(string[] args)
        {
            var server = new SapTPMSServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vehicles.xml"));
            server.Start(args.Length > 0 ? args[0] : DefaultPrefix);
            Console.WriteLine("SAP stand-in listening; press Enter to stop.");
            Console.ReadLine();
            server.Stop();
        }

        public void Start(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            _listener.BeginGetContext(Answer, null);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(Answer, null);
            }
            catch (Exception)
            {
                return; // stopped
            }

            XElement request = XDocument.Load(context.Request.InputStream).Descendants(Tempuri + "posex").FirstOrDefault();
            string code = request == null ? "" : request.Value;
            XElement vehicle = _vehicles.Elements("vehicle").FirstOrDefault(v => (string)v.Attribute("posex") == code);
            int error = vehicle == null ? 1 : 0;

            var response = new XElement(Tempuri + "getTPMSInfoResponse", new XElement(Tempuri + "getTPMSInfoResult", error));
            foreach (string field in Fields)
                response.Add(new XElement(Tempuri + field, Value(vehicle, field)));
            response.Add(new XElement(Tempuri + "error", error));

            byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope", new XElement(Soap + "Body", response))).ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Value(XElement vehicle, string field)
        {
            if (vehicle == null)
                return field == "tpms" ? "false" : field == "bdmng" || field == "spare" ? "0" : "";
            if (field == "tpmstext")
                return string.Concat(vehicle.Element("tpmstext").Nodes());
            return (string)vehicle.Attribute(field);
        }
    }
}
