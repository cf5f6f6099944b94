using AlneDor.IServices.GblSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using Proxy_AlneDor.IServices.GblSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 数据分析服务（IDataAnalysis）的客户端调用
    /// </summary>
    public static class DataAnalysis
    {
        static readonly IDataAnalysis Proxy = new ProxyFor_IDataAnalysis();

        public static List<T> GetDataAnalysisInfoByProc<T>(string procName, params object[] param)
        {
            return Proxy.GetDataAnalysisInfoByProc<T>(procName, param);
        }

        /// <summary>
        /// 按过程名运行数据分析过程，返回数据表
        /// </summary>
        public static System.Data.DataTable GetDataAnalysisInfoByProc(string procName, params object[] param)
        {
            return Proxy.GetDataAnalysisInfoByProc(procName, param);
        }

        /// <summary>
        /// 接诊统计
        /// </summary>
        public static List<ReceptionReport> GetReceptionReport(int loc, DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetReceptionReport(loc, beginTime, endTime);
        }

        /// <summary>
        /// 回访统计（loc为0时不限科室）
        /// </summary>
        public static List<uspFollowPatient> GetFollowPatient(DateTime beginTime, DateTime endTime, int loc)
        {
            return Proxy.GetFollowPatient(beginTime, endTime, loc);
        }

        /// <summary>
        /// 日报：各支付方式金额
        /// </summary>
        public static PayWayAccountOfDaliyReport GetPayWayCountOfDaliyReport(int loc, DateTime reportDate)
        {
            return Proxy.GetPayWayCountOfDaliyReport(loc, reportDate);
        }

        /// <summary>
        /// 日报：各发票项目金额
        /// </summary>
        public static List<InvItemOfDaliyReport> GetInvItemOfDaliyReport(int loc, DateTime reportDate)
        {
            return Proxy.GetInvItemOfDaliyReport(loc, reportDate);
        }

        /// <summary>
        /// 日报：附加收入
        /// </summary>
        public static List<AncillaryRevenue> GetAncillaryRevenue(int loc, DateTime reportDate)
        {
            return Proxy.GetAncillaryRevenue(loc, reportDate);
        }

        public static List<uspHuStore> GetHuStore(DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetHuStore(beginTime, endTime);
        }

        public static List<uspHuOut> GetHuOut(DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetHuOut(beginTime, endTime);
        }

        public static List<uspHuStore> GetHuStoreDetailed(DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetHuStoreDetailed(beginTime, endTime);
        }

        public static List<uspHuOut> GetHuOutDetailed(DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetHuOutDetailed(beginTime, endTime);
        }

        public static List<uspStockOperStatist> GetStockOperStatist(DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetStockOperStatist(beginTime, endTime);
        }
    }
}
