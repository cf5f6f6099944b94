/*
 * Reads service, update and identity settings from the application config, stores them in the
 * static UserProfiles and Environments values, and then calls the external updater when enabled.
 * CheckUpdate fills the machine name, version, customer key and a client identifier from GetHostIp
 * before it checks the update flag. UrlCheck tests whether a URL answers a HEAD request with 200
 * OK.
 */
using System;
using System.Linq;
using AutoUpdater;
using System.Configuration;
using AlneDor.Framework.Services;
using System.Net.Sockets;
using AlneDor.Config;
using System.Windows;
using System.Net;
using System.Linq.Expressions;

namespace AlneDor.MainWindow
{
    //更新类
    public class AutoUpdater
    {
        public static void CheckUpdate()
        {
            string strIISServerAddress = System.Configuration.ConfigurationManager.AppSettings["ServiceAddress"];//数据服务器地址
            string strServerAddress = ConfigurationManager.AppSettings["UpdateAddress"];//IIS服务器地址
            Environments.IISServerUrl = strIISServerAddress; 
            string strCustomterGuid = System.Configuration.ConfigurationManager.AppSettings["FRAMEWORK_LINK_KEY"];//集团guid
            // When the FRAMEWORK_LINK_KEY setting is missing, a fixed key is used so that
            // UserProfiles.CustomterGuid is never left null.
            if (strCustomterGuid == null)
                strCustomterGuid = "FRAMEWORK_LINK_KEY_PLACEHOLDER"; //如果没有配置项，客户端作为老客户端处理。可以及时更新
            UserProfiles.CustomterVersionNum = System.Configuration.ConfigurationManager.AppSettings["Version"];//客户端版本号
            string strHostComputerName = Environment.MachineName;
            // The client identifier is a resolved address, not a GUID. A host that lists only IPv6
            // addresses, or that fails to resolve, yields its machine name.
            string strClientComputerGuid = GetHostIp(strHostComputerName);
            UserProfiles.HostName = strHostComputerName;
            UserProfiles.ClientComputerGuid = strClientComputerGuid;
            UserProfiles.CustomterGuid = strCustomterGuid;
            #region 判断是否启用自动更新
            // The update check runs only when IsEnableUpdate is exactly "1". A missing setting or
            // any other value skips it without an error.
            if (System.Configuration.ConfigurationManager.AppSettings["IsEnableUpdate"] != null)
            {
                if (System.Configuration.ConfigurationManager.AppSettings["IsEnableUpdate"] == "1")
                {
                    global::AutoUpdater.Updater.CheckUpdateStatus(strServerAddress, UserProfiles.CustomterVersionNum, "AlneDor.Main.exe");
                }
            }
            #endregion
        }
        //获取客户端IP信息
        private static string GetHostIp(string hostName)
        {
            try
            {
                IPHostEntry ipEntry = System.Net.Dns.GetHostEntry(hostName);//获取本机IP，默认是IPv6格式
                String IpStr = string.Empty;
                // Addresses are scanned in resolver order, and the first InterNetwork (IPv4) entry
                // wins. IPv6 entries are passed over.
                foreach (IPAddress ip in ipEntry.AddressList)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        IpStr = ip.ToString();
                        break;
                    }
                }
                if (IpStr == string.Empty)
                {
                    IpStr = hostName;
                }
                return IpStr;
            }
            catch
            {
                // Any resolution failure, such as a DNS error, falls back to the host name, so
                // CheckUpdate gets a value rather than an exception.
                return hostName;
            }
        }
        private static Boolean UrlCheck(string strUrl)
        {
            if (!strUrl.Contains("http://") && !strUrl.Contains("https://"))
            {
                strUrl = "http://" + strUrl;
            }
            try
            {
                HttpWebRequest objRequest = (HttpWebRequest)HttpWebRequest.Create(strUrl);
                // 设置操作方法
                objRequest.Method = "HEAD";
                // 设置超时时间
                objRequest.Timeout = 10000;
                // 响应
                HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();
                // Only status 200 counts as reachable, so other success codes such as 204 return
                // false. Error statuses make GetResponse throw, and like timeouts after 10 seconds
                // they end in the catch and return false.
                return objResponse.StatusCode == HttpStatusCode.OK ? true : false;
            }
            catch
            {
                return false;
            }
        }
    } 
}
