using AlneDor.IServices.GblSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IServices.GblSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 辅助功能服务（IAssistFunction）的客户端调用
    /// </summary>
    public static class AssistFunction
    {
        static readonly IAssistFunction Proxy = new ProxyFor_IAssistFunction();

        public static List<AFEmployeeWage> GetAFEmployeeWageCount(int beginYearMonth, int endYearMonth)
        {
            return Proxy.GetAFEmployeeWageCount(beginYearMonth, endYearMonth);
        }

        public static List<uspApparatusRepairQry> GetApparatusRepairInfo(PMAssistFunction condition)
        {
            return Proxy.GetApparatusRepairInfo(condition);
        }

        public static List<uspAttendanceRecordQry> GetAttendanceRecordInfo(int month, int loc)
        {
            return Proxy.GetAttendanceRecordInfo(month, loc);
        }

        public static List<uspDisinfectRecordQry> GetDisinfectRecordInfo(PMAssistFunction condition)
        {
            return Proxy.GetDisinfectRecordInfo(condition);
        }

        public static List<uspDailyExpensesQry> GetuspDailyExpensesInfo(PMAssistFunction condition)
        {
            return Proxy.GetuspDailyExpensesInfo(condition);
        }

        public static ReturnValue SaveApparatusRepair(AFApparatusRepair info)
        {
            return Proxy.SaveApparatusRepair(info);
        }

        public static ReturnValue SaveAttendanceRecord(List<AFAttendanceRecord> lstInfo)
        {
            return Proxy.SaveAttendanceRecord(lstInfo);
        }

        public static ReturnValue SaveDailyExpensesQry(AFDailyExpenses info)
        {
            return Proxy.SaveDailyExpensesQry(info);
        }

        public static ReturnValue SaveDisinfectRecord(AFDisinfectRecord info)
        {
            return Proxy.SaveDisinfectRecord(info);
        }
    }
}
