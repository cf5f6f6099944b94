using System.Collections.Generic;
using System.Data;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Parameter;

namespace AlneDor.IServices.GblSystem
{
    /// <summary>
    /// 数据分析服务接口
    /// </summary>
    public interface IDataAnalysis
    {
        List<T> GetDataAnalysisInfoByProc<T>(string procName, params object[] param);
        DataTable GetDataAnalysisInfoByProc(string procName, params object[] param);
        List<ReceptionReport> GetReceptionReport(int loc, System.DateTime beginTime, System.DateTime endTime);
        List<uspPatientSource> GetPatientSource(System.DateTime begintime, System.DateTime endtime);
        List<uspFollowPatient> GetFollowPatient(System.DateTime beginTime, System.DateTime endTime, int loc);
        PayWayAccountOfDaliyReport GetPayWayCountOfDaliyReport(int loc, System.DateTime reportDate);
        List<InvItemOfDaliyReport> GetInvItemOfDaliyReport(int loc, System.DateTime reportDate);
        List<AncillaryRevenue> GetAncillaryRevenue(int loc, System.DateTime reportDate);
        List<uspHuStore> GetHuStore(System.DateTime beginTime, System.DateTime endTime);
        List<uspHuOut> GetHuOut(System.DateTime beginTime, System.DateTime endTime);
        List<uspHuStore> GetHuStoreDetailed(System.DateTime beginTime, System.DateTime endTime);
        List<uspHuOut> GetHuOutDetailed(System.DateTime beginTime, System.DateTime endTime);
        List<uspStockOperStatist> GetStockOperStatist(System.DateTime beginTime, System.DateTime endTime);
    }
}
