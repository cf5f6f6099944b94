/*
 * Classifies the requesting client's operating system from its User-Agent text, and checks whether
 * a TCP port already has a listener on this machine.
 */
using System;
using System.Linq;
using System.Web;

namespace DrameTix.Tool
{
    /// <summary>
    /// 客户端系统类型
    /// </summary>
    public enum LsClientSys { Other, PC, Android, IOS }
    public class WebClient
    {
        /// <summary>
        /// 判断客户端类型
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public LsClientSys GetClientSys(HttpContextBase context)
        {
            LsClientSys ls = LsClientSys.Other;
            // A missing User-Agent is treated as empty and ends up as Other.
            string s = context.Request.UserAgent ?? string.Empty;
            // The checks run in this order and are case-sensitive, so an agent containing both
            // "Windows NT" and "Android" counts as PC, and anything unmatched stays Other.
            if (s.Contains("Windows NT") || s.Contains("Macintosh"))
            {
                ls = LsClientSys.PC;
            }
            else if (s.Contains("Android"))
            {
                ls = LsClientSys.Android;
            }
            else if (s.Contains("iPhone") || s.Contains("iPod") || s.Contains("iPad"))
            {
                ls = LsClientSys.IOS;
            }
            return ls;
        }
        /// <summary>
        /// 判断端口是否被占用
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool IsPortExists(int port)
        {
            //判断端口是否已被占用
            bool i = false;
            System.Net.NetworkInformation.IPGlobalProperties ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            // Only TCP listeners are checked, on every local address, so a port used solely by UDP
            // or by an outgoing connection reports false.
            System.Net.IPEndPoint[] ipsTCP = ipGlobalProperties.GetActiveTcpListeners();		//获得本地计算机的TCP侦听程序
            foreach (System.Net.IPEndPoint ep in ipsTCP)
            {
                if (ep.Port == port)
                {
                    i = true;
                    break;
                }
            }
            return i;
        }



    }
}
