/*
 * Drives a display over a serial port with two stop bits. OpenConnect replaces any earlier port,
 * opens the new one and sends five setup frames through InjectionSet. Display writes each line by
 * first sending the byte 0x18, then converting printable ASCII to full-width forms and padding to
 * 15 columns. The line goes out in Encoding.Default bytes, followed by a line feed. ToSBC
 * separately turns text into bracketed hex command strings and writes nothing.
 */
using System;
using System.Text;
using System.IO.Ports;

namespace HandyModule
{
    public class DisPlay_WD304 : DisPlay
    {
        private SerialPort DisPlay;

        //連線開啟
        public override bool OpenConnect(int port, int BaudRate)
        {
            bool sts = false;
            if (DisPlay != null)
            {
                // The old port is disposed first, so a reopen does not hold two ports.
                DisPlay.Dispose();
            }
            try
            {
                DisPlay = new SerialPort("COM" + port, BaudRate, Parity.None, 8, StopBits.Two);
                DisPlay.Open();
                // Setup is sent right after Open; if one of these writes throws, the catch returns
                // false even though the port may already be open.
                InjectionSet();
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
                // Stops at the first failing line and returns false, and the lines already written
                // stay on the device.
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

        private bool InjectionSet()
        {
            InjectionSetX(0x0f);//Full Display/Duplication format
            InjectionSetX(0x12);//Auto Line Feed
            InjectionSetX(0x04);//LED Brightness
            InjectionSetX(0x18);//Confirm LED displays digits
            InjectionSetX(0x0a);//Screen stauts =>Running
            return true;
        }


        private bool InjectionLine(string line)
        {
            //設定縮排對齊
            InjectionReturn();

            //檢查長度，若長度不足會補足
            string checkword = ToDBC(line);
            // ToDBC has already made printable ASCII full-width, so such characters count 2
            // whenever Encoding.Default needs two or more bytes for them. For example, "AB" then
            // leaves 15 - 4 = 11 spaces.
            int checkword_max = 15;

            for (int i = 0; i < checkword.Length; i++)
            {
                if (Encoding.Default.GetByteCount(checkword.Substring(i, 1)) >= 2)
                {
                    checkword_max--;
                }

                checkword_max--;
            }
            for (int j = 0; j < checkword_max; j++)
            {
                checkword = checkword + " ";
            }
            // The padded text is encoded with Encoding.Default, so the bytes sent depend on the
            // platform's default encoding.
            byte[] line_onebyte = Encoding.Default.GetBytes(checkword);
            DisPlay.Write(line_onebyte, 0, line_onebyte.Length);
            DisPlay.Write(new byte[] { 0x0a }, 0, 1);
            return true;
        }

        //指令-右對齊
        private bool InjectionSetX(byte LineSetup)
        {
            // Every setup frame is the same six bytes followed by the setting byte passed in.
            byte[] data = new byte[] { 0x1f, 0x28, 0x65, 0x02, 0x00, 0x00, LineSetup };

            return WriteBytes(data);
        }
        //指令-跳行
        private bool InjectionReturn()
        {
            // Sends only the byte 0x18; InjectionLine calls this before every line.
            return WriteCommand(0x18);
        }

        /// <summary>
        /// ESC+R+3BH+機碼+機碼+機碼機碼+校驗碼
        /// 3BH 收銀機廠商機碼
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string ToSBC(string input)
        {
            // Builds one bracketed hex group per character, so 'A' gives [1B723B013C0100411F0041].
            // A character needing two or more bytes in Encoding.Default gets a 13-byte group with
            // two extra 00 bytes instead.
            string handle_word = "";
            for (int i = 0; i < input.Length; i++)
            {
                //半形 or 全形判斷(DBCS碼、萬國碼)
                if (Encoding.Default.GetByteCount(input.Substring(i, 1)) >= 2)
                {
                    char text_temp = input[i];
                    // The UTF-16 code unit is split into its high and low bytes, and both appear
                    // twice in the group.
                    UInt16 text_number = Convert.ToUInt16(text_temp);
                    byte[] order = new byte[] {
                        //播放命令
                        0x1B,0x72,0x3B,
                        //廠商機碼
                        0x02,0x1C,0x02,
                        //廠商機碼
                        0x00,0x00,
                        //萬國碼
                        (byte)((text_number >> 8) & 0xFF),(byte)((text_number >> 0) & 0xFF),
                        //校驗碼
                        0x1F,(byte)((text_number >> 8) & 0xFF),(byte)((text_number >> 0) & 0xFF)
                    };
                    // BitConverter.ToString gives dash-separated hex such as 1B-72-3B; the dashes
                    // are removed and brackets keep the groups apart.
                    handle_word = handle_word + "[" + BitConverter.ToString(order).Replace("-", "") + "]";
                }
                //半形 or 全形判斷(DBCS碼、萬國碼)
                else
                {
                    char text_temp = input[i];
                    UInt16 text_number = Convert.ToUInt16(text_temp);
                    byte[] order = new byte[] {
                        //播放命令
                        0x1B,0x72,0x3B,
                        //廠商機碼
                        0x01,0x3C,0x01,
                        //DBCS碼
                        (byte)((text_number >> 8) & 0xFF),(byte)((text_number >> 0) & 0xFF),
                        //校驗碼
                        0x1F,(byte)((text_number >> 8) & 0xFF),(byte)((text_number >> 0) & 0xFF)
                    };
                    handle_word = handle_word + "[" + BitConverter.ToString(order).Replace("-", "") + "]";
                }
            }
            return handle_word;
        }

        public string ToDBC(string input)
        {
            // Works on a copy of the characters, so the input string is unchanged; spaces and
            // anything outside '!' to '~' pass through as they are.
            char[] c = input.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                if (IsHalfWidth(c[i]))
                {
                    c[i] = ToFullWidth(c[i]);
                }
            }
            return new string(c);
        }
        private bool WriteBytes(byte[] data)
        {
            DisPlay.Write(data, 0, data.Length);
            return true;
        }
        private bool WriteCommand(byte command)
        {
            return WriteBytes(new byte[]
            {
                command
            });
        }
        //半形 to 全形
        private char ToFullWidth(char input)
        {
            // Adding 65248 (0xFEE0) moves ASCII into the Unicode full-width block, so '!' U+0021
            // becomes U+FF01. A space would become U+3000, but IsHalfWidth never passes one in.
            return (char)((input == ' ') ? '\u3000' : ((input < '\u007f') ? (input + 65248) : input));
        }
        //是否為半形字元
        private bool IsHalfWidth(char input)
        {
            // True only for '!' through '~', the printable ASCII characters other than space.
            return input > ' ' && input < '\u007f';
        }
    }
}
