using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Config
{
    /// <summary>
    /// 当前登录用户的信息：用户、科室、角色权限、医院及个人设置，登录时由LoginServices.Login填写
    /// </summary>
    public static class UserProfiles
    {
        #region 用户

        /// <summary>
        /// 用户ID
        /// </summary>
        public static int UserID { get; set; }

        /// <summary>
        /// 用户编码（登录名）
        /// </summary>
        public static string UserCode { get; set; } = string.Empty;

        /// <summary>
        /// 用户姓名
        /// </summary>
        public static string UserName { get; set; } = string.Empty;

        /// <summary>
        /// 第三方（通讯）用户编码
        /// </summary>
        public static string ThirdUserCode { get; set; } = string.Empty;

        /// <summary>
        /// 医生ID：可开医嘱的用户为自己的用户ID，否则为0
        /// </summary>
        public static int DoctorID { get; set; }

        /// <summary>
        /// 用户的角色ID
        /// </summary>
        public static string UserRoleIDs { get; set; } = string.Empty;

        /// <summary>
        /// 当前角色可用的模块树
        /// </summary>
        public static Collection<TreeClass<DisplayModule>> CurrentAuthority { get; set; }

        /// <summary>
        /// 挂号类别
        /// </summary>
        public static int RegTypeID { get; set; }

        /// <summary>
        /// 专科名称
        /// </summary>
        public static string SpecName { get; set; } = string.Empty;

        /// <summary>
        /// 用户建立时间
        /// </summary>
        public static DateTime OperTime { get; set; }

        /// <summary>
        /// 是否出体检总结
        /// </summary>
        public static bool IsTjSummary { get; set; }

        /// <summary>
        /// 体检科室ID
        /// </summary>
        public static int TjLocationID { get; set; }

        /// <summary>
        /// 是否中医医生
        /// </summary>
        public static bool IsTCMDoctor { get; set; }

        /// <summary>
        /// 是否运动医生
        /// </summary>
        public static bool IsSportDoctor { get; set; }

        /// <summary>
        /// 是否心理医生
        /// </summary>
        public static bool IsPsyDocDoctor { get; set; }

        /// <summary>
        /// 是否营养医生
        /// </summary>
        public static bool IsDietitianDoc { get; set; }

        #endregion

        #region 输入法设置

        /// <summary>
        /// 按拼音码检索
        /// </summary>
        public static bool IsUserInputPY { get; set; }

        /// <summary>
        /// 按五笔码检索
        /// </summary>
        public static bool IsUserInputWB { get; set; }

        /// <summary>
        /// 按编码检索
        /// </summary>
        public static bool IsUserInputCode { get; set; }

        /// <summary>
        /// 按名称检索
        /// </summary>
        public static bool IsUserInputName { get; set; }

        #endregion

        #region 科室、药房、诊室

        /// <summary>
        /// 登录科室ID
        /// </summary>
        public static int LocationID { get; set; }

        /// <summary>
        /// 登录科室名称
        /// </summary>
        public static string LocationName { get; set; } = string.Empty;

        /// <summary>
        /// 科室编码
        /// </summary>
        public static string LocationCode { get; set; } = string.Empty;

        /// <summary>
        /// 科室地址
        /// </summary>
        public static string LocationAddress { get; set; } = string.Empty;

        /// <summary>
        /// 科室电话
        /// </summary>
        public static string LocationTelephone { get; set; } = string.Empty;

        /// <summary>
        /// 就诊地点
        /// </summary>
        public static string LocationPlace { get; set; } = string.Empty;

        /// <summary>
        /// 科室英文名
        /// </summary>
        public static string EngDesc { get; set; } = string.Empty;

        /// <summary>
        /// 所在城市
        /// </summary>
        public static string CurrCity { get; set; } = string.Empty;

        /// <summary>
        /// 当前药房ID
        /// </summary>
        public static int HouseID { get; set; }

        /// <summary>
        /// 当前药房是否物资库房
        /// </summary>
        public static bool IsWzHouse { get; set; }

        /// <summary>
        /// 当前诊室ID
        /// </summary>
        public static int RoomID { get; set; }

        #endregion

        #region 医院

        /// <summary>
        /// 医院ID
        /// </summary>
        public static int HospitalID { get; set; }

        /// <summary>
        /// 医院名称
        /// </summary>
        public static string HospitalName { get; set; } = string.Empty;

        /// <summary>
        /// 医院地址
        /// </summary>
        public static string HospitalAddress { get; set; } = string.Empty;

        /// <summary>
        /// 医院电话
        /// </summary>
        public static string HospitalTelephone { get; set; } = string.Empty;

        /// <summary>
        /// 医院标志图片
        /// </summary>
        public static byte[] HospitalLogo { get; set; }

        /// <summary>
        /// 当前医院信息
        /// </summary>
        public static BsHospital CurHospitalInfo { get; set; }

        /// <summary>
        /// 医生每日红包限额（一）
        /// </summary>
        public static double BsWeChatMoney1 { get; set; }

        /// <summary>
        /// 医生每日红包限额（二）
        /// </summary>
        public static double BsWeChatMoney2 { get; set; }

        #endregion

        #region 客户端

        /// <summary>
        /// 本机计算机名
        /// </summary>
        public static string HostName { get; set; } = string.Empty;

        /// <summary>
        /// 本机标识
        /// </summary>
        public static string ClientComputerGuid { get; set; } = string.Empty;

        /// <summary>
        /// 客户标识
        /// </summary>
        public static string CustomterGuid { get; set; } = string.Empty;

        /// <summary>
        /// 客户ID（远程培训的机构）
        /// </summary>
        public static int CustomterID { get; set; }

        /// <summary>
        /// 客户端版本号
        /// </summary>
        public static string CustomterVersionNum { get; set; } = string.Empty;

        /// <summary>
        /// 版本
        /// </summary>
        public static int Edition { get; set; }

        /// <summary>
        /// 是否流程测试模式
        /// </summary>
        public static bool IsProcessTestMode { get; set; }

        /// <summary>
        /// 是否通过测试
        /// </summary>
        public static bool blnPassTest { get; set; }

        /// <summary>
        /// 本科室全部收费项目（首次使用时读取）
        /// </summary>
        public static List<BsItem> chargeItemAll { get; set; }

        #endregion
    }
}
