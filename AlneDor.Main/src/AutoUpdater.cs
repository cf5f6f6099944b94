using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using AlneDor.Config;
using AlneDor.Framework.Services;
using AlneDor.IServices.Login;
using AlneDor.Model;

namespace AlneDor.Main
{
    /// <summary>
    /// 更新类（050 的同名类并入此处）：启动时记下主机、客户信息，启用更新时向更新服务查询新版本，有则显示更新窗口
    /// </summary>
    public class AutoUpdater
    {
        /// <summary>
        /// Reads the settings, records host name, IPv4 address and customer key into UserProfiles,
        /// then runs the update check only when IsEnableUpdate is exactly "1"; a missing key or any
        /// other value skips it.
        /// </summary>
        public static void CheckUpdate()
        {
            string strIISServerAddress = ConfigurationManager.AppSettings["ServiceAddress"];//数据服务器地址
            // Set before the update check runs, so the service address is recorded even when
            // updating is disabled.
            Environments.IISServerUrl = strIISServerAddress;
            string strCustomterGuid = ConfigurationManager.AppSettings["FRAMEWORK_LINK_KEY"];//集团guid
            // A missing FRAMEWORK_LINK_KEY setting falls back to a fixed key instead of leaving
            // the profile null.
            if (strCustomterGuid == null)
                strCustomterGuid = "FRAMEWORK_LINK_KEY_PLACEHOLDER"; //如果没有配置项，客户端作为老客户端处理。可以及时更新
            UserProfiles.CustomterVersionNum = ConfigurationManager.AppSettings["Version"];//客户端版本号
            string strHostComputerName = Environment.MachineName;
            // The value stored as the client guid is the machine's first IPv4 address, or the host
            // name when none is found.
            string strClientComputerGuid = GetHostIp(strHostComputerName);
            UserProfiles.HostName = strHostComputerName;
            UserProfiles.ClientComputerGuid = strClientComputerGuid;
            UserProfiles.CustomterGuid = strCustomterGuid;
            #region 判断是否启用自动更新
            if (ConfigurationManager.AppSettings["IsEnableUpdate"] == "1")
            {
                // 按客户的版本取本机尚未下载的版本，有则由更新窗口下载
                IAutoUpdaterServices server = ServiceTaker.GetRemoteService<IAutoUpdaterServices>("");
                Customer customer = server.GetCustomer(strCustomterGuid);
                if (customer == null || !customer.IsUpdate)
                    return;
                UserProfiles.CustomterID = customer.ID;
                List<UpVersion> verList = server.GetUpdateVersion(strHostComputerName, strClientComputerGuid, customer.ID);
                if (verList.Count > 0)
                    UpdaterProcess.ShowDialog(verList, strHostComputerName, strClientComputerGuid, customer.ID);
            }
            #endregion
        }

        //获取客户端IP信息
        private static string GetHostIp(string hostName)
        {
            try
            {
                IPHostEntry ipEntry = Dns.GetHostEntry(hostName);//获取本机IP，默认是IPv6格式
                string IpStr = string.Empty;
                foreach (IPAddress ip in ipEntry.AddressList)
                {
                    // Only InterNetwork (IPv4) entries are taken; IPv6 entries are skipped and the
                    // first IPv4 match wins.
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        IpStr = ip.ToString();
                        break;
                    }
                }
                // No IPv4 address in the list leaves the string empty, so the host name is
                // returned instead.
                if (IpStr == string.Empty)
                {
                    IpStr = hostName;
                }
                return IpStr;
            }
            catch
            {
                // Any lookup failure also falls back to the host name, so this method never
                // throws.
                return hostName;
            }
        }
    }
}
