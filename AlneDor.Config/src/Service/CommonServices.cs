using AlneDor.IServices.Common;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IServices.Common;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 公共服务（ICommonServices）的客户端调用
    /// </summary>
    public static class CommonServices
    {
        static readonly ICommonServices Proxy = new ProxyFor_ICommonServices();

        /// <summary>
        /// 公共服务的代理（按接口直接调用时用）
        /// </summary>
        public static ICommonServices Instance
        {
            get { return Proxy; }
        }

        public static ReturnValue DelectTask(TimingSendTask timingSendTask)
        {
            return Proxy.DelectTask(timingSendTask);
        }

        public static List<T> Find<T>(string ProcedureName, string where, string order) where T : class, new()
        {
            return Proxy.Find<T>(ProcedureName, where, order);
        }

        public static List<T> Find<T>(string procName, string[] paras, string[] values) where T : class, new()
        {
            return Proxy.Find<T>(procName, paras, values);
        }

        public static string GenernateSequenceNo(string sequenceName, string dynamicContent)
        {
            return Proxy.GenernateSequenceNo(sequenceName, dynamicContent);
        }

        public static string GenernateSequenceNoLoactionID(string sequenceName, string dynamicContent, int locationID)
        {
            return Proxy.GenernateSequenceNoLoactionID(sequenceName, dynamicContent, locationID);
        }

        public static List<BsPatientCache> GetAllPatientListCache(int ID, DateTime beginDate, DateTime endDate, int locationId)
        {
            return Proxy.GetAllPatientListCache(ID, beginDate, endDate, locationId);
        }

        public static ReturnValue GetFileInfoListByPatID(int patID)
        {
            return Proxy.GetFileInfoListByPatID(patID);
        }

        public static byte[] GetFileStream(string path)
        {
            return Proxy.GetFileStream(path);
        }

        public static ReturnValue GetMessageBalance()
        {
            return Proxy.GetMessageBalance();
        }

        public static double GetRatio(int drugsID, int unitID1, int unitID2)
        {
            return Proxy.GetRatio(drugsID, unitID1, unitID2);
        }

        public static long GetSequenceNum(EnumSequenceNumType sequenceNumType)
        {
            return Proxy.GetSequenceNum(sequenceNumType);
        }

        public static List<uspWindowOperFunctionQry> GetUspWindowOperFunction(int menuId, int operId)
        {
            return Proxy.GetUspWindowOperFunction(menuId, operId);
        }

        public static string SaveFileStream(string name, byte[] fillBitmap)
        {
            return Proxy.SaveFileStream(name, fillBitmap);
        }

        public static List<OuHosInfoCache> SearchOuHosInfoByDate(DateTime beginDate, DateTime endDate)
        {
            return Proxy.SearchOuHosInfoByDate(beginDate, endDate);
        }

        public static IList<GblSetting> SelectByKeyNum(string key)
        {
            return Proxy.SelectByKeyNum(key);
        }

        public static ReturnValue SendMessage(string phone, string content, string sign)
        {
            return Proxy.SendMessage(phone, content, sign);
        }

        public static bool UpdateConfig()
        {
            return Proxy.UpdateConfig();
        }
        /// <summary>
        /// 个人最大发票号
        /// </summary>
        public static string GetPersonMaxInvoNo(GblInvTypeEnum invoiceType, GblInvTypeEnum invoiceTypeInit, int userId)
        {
            return Proxy.GetPersonMaxInvoNo(invoiceType, invoiceTypeInit, userId);
        }

        /// <summary>
        /// 个人最大发票号
        /// </summary>
        public static string GetPersonMaxInvoNo(EnumGblInvType invoiceType, EnumGblInvType invoiceTypeInit, int userId)
        {
            return Proxy.GetPersonMaxInvoNo(invoiceType, invoiceTypeInit, userId);
        }

        public static string GenernateBillSequenceNo(string sequenceName, string dynamicContent)
        {
            return Proxy.GenernateBillSequenceNo(sequenceName, dynamicContent);
        }

        public static T GetModelByID<T>(int id) where T : BaseModel, new()
        {
            return Proxy.GetModelByID<T>(id);
        }

        /// <summary>
        /// 服务器上病人的文件列表（Returns为List&lt;FileSystemTempate&gt;）
        /// </summary>
        public static ReturnValue GetServerFileSystemList(int patId, string path)
        {
            return Proxy.GetServerFileSystemList(patId, path);
        }
    }
}
