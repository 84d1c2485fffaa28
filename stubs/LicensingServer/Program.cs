// Stand-in for the licensing web service (IPublicLicensing), which can't be had here. It always
// refuses: CheckActivationLicense answers that the activation license does not exist, and every
// other call fails with a SOAP fault. It listens on this machine only:
//   LicensingServer.exe [http://127.0.0.1:8731/]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LicensingServer
{
    public class Program
    {
        const string Envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>{0}</soap:Body></soap:Envelope>";

        static void Main(string[] args)
        {
            HttpListener listener = Start(args.Length > 0 ? args[0] : "http://127.0.0.1:8731/");
            Console.WriteLine("The licensing stand-in refuses every license at " + string.Join(" ", listener.Prefixes));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering at the prefix on a background thread.
        /// </summary>
        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Answer(listener.GetContext());
                    }
                    catch (Exception)
                    {
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context)
        {
            new StreamReader(context.Request.InputStream).ReadToEnd();
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            string body;
            if (action.EndsWith("/CheckActivationLicense"))
            {
                body = "<CheckActivationLicenseResponse xmlns=\"http://tempuri.org/\"><CheckActivationLicenseResult><guidExists>false</guidExists><consumed>false</consumed></CheckActivationLicenseResult></CheckActivationLicenseResponse>";
            }
            else
            {
                context.Response.StatusCode = 500;
                body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>The licensing service refuses this request</faultstring></soap:Fault>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(string.Format(Envelope, body));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
