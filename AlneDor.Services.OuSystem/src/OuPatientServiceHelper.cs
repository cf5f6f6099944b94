using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using AlneDor.Framework.Services;
using AlneDor.Model;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 实体填值：修改人（或操作员）、时间与状态
    /// </summary>
    internal static class FillUtil
    {
        public static void FillModel(object model, BsUser user)
        {
            FillModel(model, user == null ? 0 : user.ID, DateTime.Now);
        }

        public static void FillModel(object model, BsUser user, int status)
        {
            FillModel(model, user == null ? 0 : user.ID, status);
        }

        /// <summary>
        /// 填修改人、时间，并置状态
        /// </summary>
        public static void FillModel(object model, int userID, int status)
        {
            FillModel(model, userID, DateTime.Now);
            SetValue(model, "Status", status);
        }

        /// <summary>
        /// 有 ModifyID 的填修改人与修改时间，否则填操作员与操作时间
        /// </summary>
        public static void FillModel(object model, int userID, DateTime time)
        {
            if (model == null)
                return;
            if (model.GetType().GetProperty("ModifyID") != null)
            {
                SetValue(model, "ModifyID", userID);
                SetValue(model, "ModifyTime", time);
            }
            else
            {
                SetValue(model, "OperID", userID);
                SetValue(model, "OperId", userID);
                SetValue(model, "OperTime", time);
            }
            SetValue(model, "IsModify", true);
        }

        static void SetValue(object model, string name, object value)
        {
            PropertyInfo property = model.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
                return;
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            property.SetValue(model, Convert.ChangeType(value, type), null);
        }
    }

    /// <summary>
    /// 服务端全局信息：桥不传登录用户，当前用户为空用户（ID 为 0）
    /// </summary>
    internal static class Globals
    {
        public static BsUser CurrentUserInfo
        {
            get { return new BsUser(); }
        }
    }

    /// <summary>
    /// 日志
    /// </summary>
    internal static class LogServices
    {
        /// <summary>
        /// 参数变更日志（BsLog 表只有主键，内容另记于字段变更日志）
        /// </summary>
        public static BsLog CreateParameterChangeLog(int userID, string userName, string hostName, string ip, string logType, string content, string tableName)
        {
            return new BsLog();
        }
    }

    /// <summary>
    /// 日志操作类型（与 Utils.GetLogFieldChanged 的取值相同）
    /// </summary>
    internal enum DictLogOperType
    {
        Add = 1,
        Delete = 2,
        Update = 3
    }

    /// <summary>
    /// 会员模式：保存会员卡前整理数据
    /// </summary>
    internal class VipModeItemCtr
    {
        public virtual VipCard CollectSaveData(VipCard vipCard)
        {
            return vipCard;
        }
    }

    /// <summary>
    /// 默认会员模式
    /// </summary>
    internal class DefaultVipModel : VipModeItemCtr
    {
    }

    /// <summary>
    /// 会员模式管理：各会员等级都用默认模式
    /// </summary>
    internal class VipModelsManager
    {
        static readonly VipModelsManager instance = new VipModelsManager();

        public static VipModelsManager Instance
        {
            get { return instance; }
        }

        public VipModeItemCtr GetVipModelByVipLevelId(int vipLevelId)
        {
            return new DefaultVipModel();
        }
    }

    /// <summary>
    /// 本机网络信息
    /// </summary>
    internal static class WebHelper
    {
        /// <summary>
        /// 本机 IPv4 地址
        /// </summary>
        public static string GetIP()
        {
            IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            return address == null ? "127.0.0.1" : address.ToString();
        }

        /// <summary>
        /// 本机第一块已启用网卡的 MAC 地址
        /// </summary>
        public static string GetMacAddress()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return nic == null ? "" : nic.GetPhysicalAddress().ToString();
        }
    }

    /// <summary>
    /// 字段变更日志的保存
    /// </summary>
    internal static class LogFieldChangedExtension
    {
        /// <summary>
        /// 记一条字段变更日志：表 tableName 中主键 pkName 为 pkValue 的记录，字段 fieldName（说明 fieldDesc）由 oldValue 改为 newValue
        /// </summary>
        public static int Save<T>(this DBServiceBase db, string pkName, string pkValue, string fieldName, string fieldDesc, string operIP, string operMac,
            int operID, int operType, string oldValue, string newValue, string tableName, string remark = null) where T : LogFieldChanged, new()
        {
            T log = new T();
            log.TablePKFiledName = pkName;
            log.TablePKValue = pkValue;
            log.FiledNameEnglish = fieldName;
            log.FieldName = fieldDesc;
            log.OperIP = operIP;
            log.OperMac = operMac;
            log.OperID = operID;
            log.OperType = operType;
            log.OldValue = oldValue;
            log.NewValue = newValue;
            log.TableName = tableName;
            log.Remark = remark;
            log.OperTime = db.GetServerTime();
            return db.Add(log);
        }
    }
}
