using AlneDor.IServices.GblSystem;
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
    }
}
