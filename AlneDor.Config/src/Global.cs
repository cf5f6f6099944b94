using System;
using System.Collections.Generic;
using System.Configuration;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Toolkit;

namespace AlneDor.Config
{
    /// <summary>
    /// 客户端全局设置与缓存：本机配置（appSettings中同名项）、权限开关、下载缓存、代码表
    /// </summary>
    public static class Global
    {
        #region 本机配置

        /// <summary>
        /// FTP地址
        /// </summary>
        public static string FtpAddress { get; set; } = ConfigurationManager.AppSettings["FtpAddress"] ?? string.Empty;

        /// <summary>
        /// FTP用户
        /// </summary>
        public static string FtpUser { get; set; } = ConfigurationManager.AppSettings["FtpUser"] ?? string.Empty;

        /// <summary>
        /// FTP密码
        /// </summary>
        public static string FtpPWD { get; set; } = ConfigurationManager.AppSettings["FtpPWD"] ?? string.Empty;

        /// <summary>
        /// 报告模板目录
        /// </summary>
        public static string TemplatePath { get; set; } = ConfigurationManager.AppSettings["TemplatePath"] ?? string.Empty;

        /// <summary>
        /// 大文件复制的缓冲区字节数
        /// </summary>
        public static int FileBufferByteLength { get; set; } = Convert.ToInt32(ConfigurationManager.AppSettings["FileBufferByteLength"] ?? "1048576");

        /// <summary>
        /// 智能输入是否关闭主动弹出（"1"关闭，"0"开启）
        /// </summary>
        public static string IsUserInputList { get; set; } = ConfigurationManager.AppSettings["IsUserInputList"] ?? "0";

        /// <summary>
        /// 数据分析是否使用存储过程
        /// </summary>
        public static bool DataAnalysisIsUseProc { get; set; } = ConfigurationManager.AppSettings["DataAnalysisIsUseProc"] == "1";

        /// <summary>
        /// 登录时的数据连接类型
        /// </summary>
        public static string ConnectionTypeLogin { get; set; } = ConfigurationManager.AppSettings["ConnectionType"] ?? string.Empty;

        /// <summary>
        /// 当前的数据连接类型（医保接口调用期间临时切换）
        /// </summary>
        public static string ConnectionType { get; set; } = ConnectionTypeLogin;

        /// <summary>
        /// 登录科室
        /// </summary>
        public static BsLocation LocationConfig { get; set; }

        #endregion

        #region 权限开关

        /// <summary>
        /// 能否查看病情（隐私）信息
        /// </summary>
        public static bool CanSeeIllness { get; set; }

        /// <summary>
        /// 能否删除病人
        /// </summary>
        public static bool CanDeleteBsPatient { get; set; }

        /// <summary>
        /// 能否删除挂号
        /// </summary>
        public static bool CanDeleteOuHosInfo { get; set; }

        /// <summary>
        /// 能否删除会员卡
        /// </summary>
        public static bool CanDeleteVipCard { get; set; }

        /// <summary>
        /// 能否换会员卡
        /// </summary>
        public static bool CanChangeVipCard { get; set; }

        /// <summary>
        /// 能否设置会员等级
        /// </summary>
        public static bool CanSetVipLevel { get; set; }

        /// <summary>
        /// 能否会员退费
        /// </summary>
        public static bool CanVipChargeBack { get; set; }

        /// <summary>
        /// 能否打印体检报告
        /// </summary>
        public static bool CanPrintTjReport { get; set; }

        #endregion

        #region 缓存

        /// <summary>
        /// 局域网内在线客户端的IP
        /// </summary>
        public static List<string> ClientAddressIPList { get; set; } = new List<string>();

        /// <summary>
        /// 今日预约挂号
        /// </summary>
        public static PreOuHosInfoList LstTodayPreOuhosInfo { get; set; } = new PreOuHosInfoList();

        /// <summary>
        /// 全部检验标本项目（首次使用时读取）
        /// </summary>
        public static List<BsLabSourceItem> AllLabSourceItemList { get; set; } = new List<BsLabSourceItem>();

        /// <summary>
        /// 正在下载的病人文件（键为病人ID）
        /// </summary>
        public static List<KeyValuePair<int, DownloadItem>> CacheDownloadItems { get; set; } = new List<KeyValuePair<int, DownloadItem>>();

        /// <summary>
        /// 正在下载的病人文件（带文件类型）
        /// </summary>
        public static List<CacheDownloadItems> CacheDownloadItemsList { get; set; } = new List<CacheDownloadItems>();

        #endregion

        #region 代码表

        /// <summary>
        /// 体检使用范围
        /// </summary>
        public static List<BsCmmonData> LstUserangeForTj { get; set; } = new List<BsCmmonData>();

        /// <summary>
        /// 体检适用性别
        /// </summary>
        public static List<BsCmmonData> LstSexForTj { get; set; } = new List<BsCmmonData>();

        /// <summary>
        /// 检查类型
        /// </summary>
        public static List<BsCmmonData> LstCheckType { get; set; } = new List<BsCmmonData>();

        /// <summary>
        /// 结果标志类型
        /// </summary>
        public static List<BsCmmonData> LstFlagType { get; set; } = new List<BsCmmonData>();

        /// <summary>
        /// 附加（理疗工作量）类型
        /// </summary>
        public static List<BsCmmonData> LstAttachType { get; set; } = new List<BsCmmonData>();

        /// <summary>
        /// 超时（体检工作量）类型
        /// </summary>
        public static List<BsCmmonData> LstOverType { get; set; } = new List<BsCmmonData>();

        #endregion
    }

    /// <summary>
    /// 正在下载的文件：病人、文件类型（目录）与下载项
    /// </summary>
    public class CacheDownloadItems
    {
        public string FileType { get; set; }

        public int PatID { get; set; }

        public DownloadItem ItemInfo { get; set; }
    }

    /// <summary>
    /// 今日预约挂号列表，可按字段值移除
    /// </summary>
    public class PreOuHosInfoList : List<uspHisOuPatientQry>
    {
        /// <summary>
        /// 移除指定属性值等于value的项
        /// </summary>
        public void Remove(string propertyName, string value)
        {
            RemoveAll(t => Convert.ToString(typeof(uspHisOuPatientQry).GetProperty(propertyName).GetValue(t, null)) == value);
        }
    }
}
