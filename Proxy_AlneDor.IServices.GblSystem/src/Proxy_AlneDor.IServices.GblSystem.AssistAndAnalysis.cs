using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.IServices.GblSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Parameter;

namespace Proxy_AlneDor.IServices.GblSystem
{
  public partial class ProxyFor_IAssistFunction
  {
    public List<AFEmployeeWage> GetAFEmployeeWageCount(int beginYearMonth, int endYearMonth)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginYearMonth);
      objectList.Add((object) endYearMonth);
      string[] genericArguments = (string[]) null;
      return (List<AFEmployeeWage>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (GetAFEmployeeWageCount), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspDailyExpensesQry> GetuspDailyExpensesInfo(PMAssistFunction condition)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) condition);
      string[] genericArguments = (string[]) null;
      return (List<uspDailyExpensesQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (GetuspDailyExpensesInfo), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public ReturnValue SaveDailyExpensesQry(AFDailyExpenses info)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) info);
      string[] genericArguments = (string[]) null;
      return (ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (SaveDailyExpensesQry), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspDisinfectRecordQry> GetDisinfectRecordInfo(PMAssistFunction condition)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) condition);
      string[] genericArguments = (string[]) null;
      return (List<uspDisinfectRecordQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (GetDisinfectRecordInfo), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public ReturnValue SaveDisinfectRecord(AFDisinfectRecord info)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) info);
      string[] genericArguments = (string[]) null;
      return (ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (SaveDisinfectRecord), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspApparatusRepairQry> GetApparatusRepairInfo(PMAssistFunction condition)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) condition);
      string[] genericArguments = (string[]) null;
      return (List<uspApparatusRepairQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (GetApparatusRepairInfo), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public ReturnValue SaveApparatusRepair(AFApparatusRepair info)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) info);
      string[] genericArguments = (string[]) null;
      return (ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (SaveApparatusRepair), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }
  }

  public partial class ProxyFor_IDataAnalysis
  {
    public List<uspFollowPatient> GetFollowPatient(System.DateTime beginTime, System.DateTime endTime, int loc)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) loc);
      string[] genericArguments = (string[]) null;
      return (List<uspFollowPatient>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetFollowPatient), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public PayWayAccountOfDaliyReport GetPayWayCountOfDaliyReport(int loc, System.DateTime reportDate)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) loc);
      objectList.Add((object) reportDate);
      string[] genericArguments = (string[]) null;
      return (PayWayAccountOfDaliyReport) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetPayWayCountOfDaliyReport), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<InvItemOfDaliyReport> GetInvItemOfDaliyReport(int loc, System.DateTime reportDate)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) loc);
      objectList.Add((object) reportDate);
      string[] genericArguments = (string[]) null;
      return (List<InvItemOfDaliyReport>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetInvItemOfDaliyReport), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<AncillaryRevenue> GetAncillaryRevenue(int loc, System.DateTime reportDate)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) loc);
      objectList.Add((object) reportDate);
      string[] genericArguments = (string[]) null;
      return (List<AncillaryRevenue>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetAncillaryRevenue), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspHuStore> GetHuStore(System.DateTime beginTime, System.DateTime endTime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      string[] genericArguments = (string[]) null;
      return (List<uspHuStore>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetHuStore), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspHuOut> GetHuOut(System.DateTime beginTime, System.DateTime endTime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      string[] genericArguments = (string[]) null;
      return (List<uspHuOut>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetHuOut), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspHuStore> GetHuStoreDetailed(System.DateTime beginTime, System.DateTime endTime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      string[] genericArguments = (string[]) null;
      return (List<uspHuStore>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetHuStoreDetailed), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspHuOut> GetHuOutDetailed(System.DateTime beginTime, System.DateTime endTime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      string[] genericArguments = (string[]) null;
      return (List<uspHuOut>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetHuOutDetailed), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    public List<uspStockOperStatist> GetStockOperStatist(System.DateTime beginTime, System.DateTime endTime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      string[] genericArguments = (string[]) null;
      return (List<uspStockOperStatist>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetStockOperStatist), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }
  }
}
