using System.Collections.Generic;
using System.Data;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Parameter;

namespace AlneDor.IServices.GblSystem
{
    /// <summary>
    /// 辅助功能服务接口
    /// </summary>
    public interface IAssistFunction
    {
        List<uspAttendanceRecordQry> GetAttendanceRecordInfo(int month, int loc);
        ReturnValue SaveAttendanceRecord(List<AFAttendanceRecord> lstInfo);
        List<AFEmployeeWage> GetAFEmployeeWageCount(int beginYearMonth, int endYearMonth);
        List<uspDailyExpensesQry> GetuspDailyExpensesInfo(PMAssistFunction condition);
        ReturnValue SaveDailyExpensesQry(AFDailyExpenses info);
        List<uspDisinfectRecordQry> GetDisinfectRecordInfo(PMAssistFunction condition);
        ReturnValue SaveDisinfectRecord(AFDisinfectRecord info);
        List<uspApparatusRepairQry> GetApparatusRepairInfo(PMAssistFunction condition);
        ReturnValue SaveApparatusRepair(AFApparatusRepair info);
    }
}
