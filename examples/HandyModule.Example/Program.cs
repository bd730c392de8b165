/*
 * Runs each helper once on the command-line text, or on "HandyModule" when no argument is given.
 * It draws a QR code of the text and decodes it, writes the text to an INI file in the temp folder
 * and reads it back, then sends it over loopback TCP from a SimpleClient to a SimpleServer. The
 * exit code is 0 when the server saw the text within five seconds, else 1.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using HandyModule;

namespace HandyModule.Example
{
    /// <summary>
    /// Draws a QR code of the text given and reads it back, keeps the text in an INI file, and
    /// sends it from a SimpleClient to a SimpleServer on this machine.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string text = args.Length > 0 ? string.Join(" ", args) : "HandyModule";

            Bitmap qr = BarcodeHelper.Found_QR_CODE(text, 200);
            Console.WriteLine("QR code read back: " + string.Join(", ", BarcodeHelper.Decoding(qr, DecodingType.QRCode)));

            string iniFile = Path.Combine(Path.GetTempPath(), "HandyModule.Example.ini");
            IniFileHandle.WriteIniStr("Example", "Text", text, iniFile);
            Console.WriteLine("INI value in " + iniFile + ": " + IniFileHandle.ReadIniStr("Example", "Text", "", iniFile));

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the operating system pick a free port. The listener is stopped again so
            // that SimpleServer can bind that same port.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var received = new ManualResetEvent(false);
            var server = new SimpleServer(port);
            server.OnReceivedEvent += (s, e) =>
            {
                Console.WriteLine("Server received from " + e.EndPoint + ": " + Encoding.UTF8.GetString(e.Data));
                received.Set();
            };
            server.Active();

            var client = new SimpleClient("127.0.0.1", port);
            client.Connect();
            client.SendText(text);
            // The handler sets this event when the server receives the text, so waiting here keeps
            // Disconnect and DeActive from running before the text has arrived.
            bool arrived = received.WaitOne(5000);
            client.Disconnect();
            server.DeActive();
            return arrived ? 0 : 1;
        }
    }
}
