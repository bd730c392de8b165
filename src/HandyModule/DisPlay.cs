/*
 * Declares what every display driver must provide: opening a serial link, closing it, cleaning up
 * and showing lines of text.
 */
using System.IO.Ports;
using System.Net.Sockets;

namespace HandyModule
{
    public abstract class DisPlay
    {
        public string Message { get; set; } = "";
        public abstract bool OpenConnect(int port, int BaudRate);
        public abstract void CloseConnect();
        public abstract void CleanUp();
        public abstract bool Display(string[] values);
    }
}
