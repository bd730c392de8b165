/*
 * Event data carrying one error message string, set by the constructor and changeable later
 * through the public setter, with no check against null or empty text.
 */
using System;
using System.Runtime.InteropServices;

namespace HandyModule.Network
{

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class TcpServerErrorEventArgs : EventArgs
    {
        private string errorMsg;

        public TcpServerErrorEventArgs(string errorMsg)
        {
            this.errorMsg = errorMsg;
        }

        public string ErrorMsg
        {
            get
            {
                return errorMsg;
            }
            set
            {
                errorMsg = value;
            }
        }
    }
}
