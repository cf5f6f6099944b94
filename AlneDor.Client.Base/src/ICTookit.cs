/*
 * Reads and writes 16 bytes of a card through the IC and IC4442 reader calls. Each public
 * operation opens its own session with Connetion. Connetion initialises port 0 at 9600 baud,
 * checks the card with chk_4442 and leaves the device handle in icdev. The operation then
 * transfers data at card address 0x40 and calls ic_exit before it returns. Card data crosses this
 * class as hex text: ReadICCrad turns 16 raw bytes into 32 hex characters, and writeICCard turns
 * 32 hex characters back into 16 bytes.
 */
using System;
using System.Text;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 读写IC卡
    /// </summary>
    public class ICTookit
    {
        private string hardwareVersion = "";
        private string state = "";
        public int icdev;
        public int ICstate = 0;

        /// <summary>
        /// Returns true only when ic_init gives a positive handle and chk_4442 returns 0; that
        /// handle then stays open for the caller to close. When the card check fails, it closes the
        /// handle itself. The status and version reads after the check only set the text fields and
        /// never change the result.
        /// </summary>
        private bool Connetion()
        {
            Int16 st = new Int16();
            byte[] rbuff = new byte[30];
            byte[] m_h_ver = new byte[30];
            //Read hardware version No.
            st = IC.lib_ver(rbuff);
            hardwareVersion = System.Text.Encoding.ASCII.GetString(rbuff);
            //Initialize PC Com-port
            Int16 iport = 0, ibaud = 9600;
            icdev = IC.ic_init(iport, ibaud);
            rbuff = new byte[30];
            if (icdev > 0)
            {
                Int16 successread = IC4442.chk_4442(icdev);
                if (successread == 0)
                {
                    byte[] status = new byte[5];
                    st = IC.get_status(icdev, status);
                    if (st != 0)
                        state = "获取设备状态失败！";
                    st = IC.srd_ver(icdev, 18, m_h_ver);
                    if (st == 0)
                        state = System.Text.Encoding.ASCII.GetString(m_h_ver);
                    else
                        hardwareVersion = "读取硬件版本号失败！";
                    return true;
                }
                IC.ic_exit(icdev);
            }
            return false;

        }

        /// <summary>
        /// 读卡，读取16进制数据字符串
        /// </summary>
        /// <returns></returns>
        public string ReadICCrad(int length = 12)
        {
            string str = "";
            if (Connetion())
            {
                try
                {
                    Int16 st = new Int16();
                    byte[] rbuff = new byte[16];
                    byte[] cardno = new byte[32];
                    int i;
                    for (i = 0; i < 16; i++)
                        rbuff[i] = 0;
                    for (i = 0; i < 32; i++)
                        cardno[i] = 0;

                    // Reads 16 bytes from card address 0x40; hex_asc then expands them into 32
                    // ASCII hex characters, which is why cardno is twice the size of rbuff.
                    st = IC4442.srd_4442(icdev, 0x40, 16, rbuff);
                    if (st == 0)
                    {
                        st = IC.hex_asc(rbuff, cardno, 16);
                        str = System.Text.Encoding.ASCII.GetString(cardno);
                        st = IC.dv_beep(icdev, 10);
                    }
                    IC.ic_exit(icdev);
                }
                catch (Exception ex)
                {
                    IC.ic_exit(icdev);
                }
            }
            // Cuts the text to the requested length. For example, the default 12 keeps the first
            // 12 of 32 hex characters, which is 6 card bytes. A failed connect or read leaves the
            // empty string, which is returned as is, and a length above 32 returns all characters.
            if (str.Length >= length)
            {
                str = str.Substring(0, length);
            }

            return str;
        }

        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="s">写入格式为16进制字符串</param>
        /// <returns></returns>
        public bool writeICCard(string s)
        {
            if (Connetion())
            {
                int i = 0;
                byte[] wData = new byte[20];
                byte[] aData = new byte[40];
                // 32 hex characters make exactly the 16 bytes written at 0x40; the session opened
                // by Connetion is closed before each early return.
                if (s.Length != 32)
                {
                    var str = "请正确输入数据，数据长度必须为16字节！";
                    IC.ic_exit(icdev);
                       
                    return false;
                }

                string temp = s;
                // The loop stops at the first character that is not a hex digit, so i equals the
                // length only when every character is valid.
                for (i = 0; i < temp.Length; i++)
                {
                    if ((temp[i] >= '0' && temp[i] <= '9') || (temp[i] >= 'a' && temp[i] <= 'f') || (temp[i] >= 'A' && temp[i] <= 'F'))
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                if (i != temp.Length)
                {
                    IC.ic_exit(icdev);
                    return false;

                }

                aData = Encoding.ASCII.GetBytes(temp);

                // Converts the 32 ASCII hex characters into wData, which then holds the 16 bytes
                // passed to swr_4442.
                IC.asc_hex(aData, wData, 32);
                Int16 st = IC4442.swr_4442(icdev, 0x40, 16, wData);
              
                if (st == 0)
                {
                    IC.dv_beep(icdev, 10);
                }
                IC.ic_exit(icdev);
                // Success means swr_4442 returned 0; the beep is given only in that case.
                return st == 0;


            }
                      return false;
        }


    }
}
