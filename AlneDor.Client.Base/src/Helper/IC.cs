// 读卡器（4442 接触式IC卡读写器）接口库的替身：本机没有读卡器与其动态库，
// 打开端口一律返回失败（负的设备号），读写卡因此不进行，ICTookit.ReadICCrad 返回空字符串。
// 十六进制与ASCII的互转是纯计算，照常完成。
using System;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 读卡器通用接口
    /// </summary>
    public static class IC
    {
        /// <summary>
        /// 取接口库版本，失败返回非0
        /// </summary>
        public static Int16 lib_ver(byte[] buff)
        {
            return -1;
        }

        /// <summary>
        /// 打开读卡器端口，返回设备号；没有读卡器时返回负数
        /// </summary>
        public static int ic_init(Int16 port, int baud)
        {
            return -1;
        }

        /// <summary>
        /// 关闭读卡器
        /// </summary>
        public static Int16 ic_exit(int icdev)
        {
            return 0;
        }

        /// <summary>
        /// 取读卡器状态，失败返回非0
        /// </summary>
        public static Int16 get_status(int icdev, byte[] state)
        {
            return -1;
        }

        /// <summary>
        /// 取读卡器硬件版本，失败返回非0
        /// </summary>
        public static Int16 srd_ver(int icdev, Int16 length, byte[] buff)
        {
            return -1;
        }

        /// <summary>
        /// 蜂鸣
        /// </summary>
        public static Int16 dv_beep(int icdev, Int16 time)
        {
            return -1;
        }

        /// <summary>
        /// 字节转十六进制字符（每字节两个字符）
        /// </summary>
        public static Int16 hex_asc(byte[] hex, byte[] asc, int length)
        {
            const string digits = "0123456789ABCDEF";
            for (int i = 0; i < length; i++)
            {
                asc[i * 2] = (byte)digits[hex[i] >> 4];
                asc[i * 2 + 1] = (byte)digits[hex[i] & 0x0F];
            }
            return 0;
        }

        /// <summary>
        /// 十六进制字符转字节（length为字符数）
        /// </summary>
        public static Int16 asc_hex(byte[] asc, byte[] hex, int length)
        {
            for (int i = 0; i < length / 2; i++)
            {
                hex[i] = Convert.ToByte(((char)asc[i * 2]).ToString() + (char)asc[i * 2 + 1], 16);
            }
            return 0;
        }
    }

    /// <summary>
    /// 4442 卡读写接口
    /// </summary>
    public static class IC4442
    {
        /// <summary>
        /// 检查卡型，是4442卡返回0
        /// </summary>
        public static Int16 chk_4442(int icdev)
        {
            return -1;
        }

        /// <summary>
        /// 读卡，成功返回0
        /// </summary>
        public static Int16 srd_4442(int icdev, Int16 offset, Int16 length, byte[] buff)
        {
            return -1;
        }

        /// <summary>
        /// 写卡，成功返回0
        /// </summary>
        public static Int16 swr_4442(int icdev, Int16 offset, Int16 length, byte[] buff)
        {
            return -1;
        }
    }
}
