/*
 * Holds the settings for opening one device connection. DeviceClient.OpenConnect reads Type to
 * choose between ComPort with Baudrate and IPAdress with IPPort.
 */
using System;
using System.IO.Ports;
using System.Net.Sockets;

namespace HandyModule
{
    /// <summary>
    /// ComPort becomes the number in the port name, so 3 opens COM3. IPAdress must be a literal
    /// address, because the socket path parses it with IPAddress.Parse.
    /// </summary>
    public class ConnectArgs
    {
        //連線類型
        public ConnectType Type { get; set; }
        #region SerialPort
        //COM PORT ID
        public int ComPort { get; set; }
        //BAUDRATE
        public int Baudrate { get; set; }
        #endregion

        #region Socket
        //IP
        public string IPAdress { get; set; }
        //PORT
        public int IPPort { get; set; }
        #endregion

        public string PrinterName { get; set; }
        public string PrinterMode { get; set; }
    }
}
