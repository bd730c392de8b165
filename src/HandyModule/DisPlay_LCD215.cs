/*
 * Drives a display over a serial port. OpenConnect replaces any earlier port and opens a new one.
 * Display writes each given line padded to 15 columns, as UTF-16 in little-endian byte order,
 * followed by a line feed.
 */
using System;
using System.Text;
using System.IO.Ports;

namespace HandyModule
{
    public class DisPlay_LCD215 : DisPlay
    {
        private SerialPort DisPlay;


        /// <summary>
        /// Dispaly連線
        /// </summary>
        /// <param name="port"></param>
        /// <param name="BaudRate"></param>
        /// <returns></returns>
        public override bool OpenConnect(int port, int BaudRate)
        {
            bool sts = false;
            // The old port is disposed first, so reopening does not leave two ports held.
            if (DisPlay != null)
            {
                DisPlay.Dispose();
            }
            try
            {
                DisPlay = new SerialPort("COM" + port, BaudRate, Parity.None, 8, StopBits.One);
                DisPlay.Open();
                sts = DisPlay.IsOpen;
            }
            catch (Exception ex)
            {
                sts = false;
            }

            return sts;
        }
        //連線關閉
        public override void CloseConnect()
        {
            // Throws if OpenConnect was never called, because the port is still null.
            DisPlay.Close();
        }
        public override void CleanUp()
        {
            DisPlay.DiscardOutBuffer();
        }
        //顯示內容
        public override bool Display(string[] values)
        {
            try
            {
                // A failed write on any line stops the loop and returns false, and the lines
                // already written stay sent.
                foreach (string line in values)
                {
                    InjectionLine(line);
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private bool InjectionLine(string line)
        {
            //檢查長度，若長度不足會補足
            string checkword = line;
            // Counts the columns left out of 15, taking 2 for each character that needs two or
            // more bytes in Encoding.Default and 1 for any other. For example, "AB" leaves 13
            // spaces of padding, and longer lines are not cut.
            int checkword_max = 15;
            for (int i = 0; i < line.Length; i++)
            {
                if (Encoding.Default.GetByteCount(line.Substring(i, 1)) >= 2)
                {
                    checkword_max--;
                }
                checkword_max--;
            }
            for (int j = 0; j < checkword_max; j++)
            {
                checkword = checkword + " ";
            }
            //理論上只會發送中文
            byte[] line_twobyte = Encoding.BigEndianUnicode.GetBytes(checkword);
            for (int j = 0; j < line_twobyte.Length; j++)
            {
                // Each byte pair from BigEndianUnicode is written low byte first, so 'A' (00 41)
                // goes out as 41 00.
                if (j % 2 == 0)
                {
                    DisPlay.Write(new byte[] { line_twobyte[j + 1] }, 0, 1);
                    DisPlay.Write(new byte[] { line_twobyte[j] }, 0, 1);
                }
            }
            DisPlay.Write(new byte[] { 0x0a }, 0, 1);
            return true;
        }
    }
}
