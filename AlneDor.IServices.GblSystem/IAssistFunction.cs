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
    }
}
