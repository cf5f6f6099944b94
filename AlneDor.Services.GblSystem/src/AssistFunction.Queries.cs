using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.GblSystem
{
    public partial class AssistFunction
    {
        #region 查询方法

        /// <summary>
        /// 获取某诊所某月（yyyyMM）的考勤记录，员工名取自操作员
        /// </summary>
        public List<uspAttendanceRecordQry> GetAttendanceRecordInfo(int month, int loc)
        {
            var qry = from r in _db.DataRepository.GetQueryable<AFAttendanceRecord>()
                      join u in _db.DataRepository.GetQueryable<BsUser>() on r.EmployeeId equals u.ID into us
                      from u in us.DefaultIfEmpty()
                      where r.AttendanceMonth == month && r.LocationId == loc
                      orderby r.SequenceNo
                      select new uspAttendanceRecordQry
                      {
                          ID = r.ID,
                          EmployeeId = r.EmployeeId,
                          EmployeeName = u.Name,
                          AttendanceMonth = r.AttendanceMonth,
                          LocationId = r.LocationId,
                          OperId = r.OperId,
                          OperTime = r.OperTime,
                          SequenceNo = r.SequenceNo
                      };
            return qry.ToList();
        }

        /// <summary>
        /// 获取日常开支：本诊所、发生日期在查询起止日期之间（含两端）
        /// </summary>
        public List<uspDailyExpensesQry> GetuspDailyExpensesInfo(PMAssistFunction condition)
        {
            var begin = condition.BeginTime.Date;
            var end = condition.EndTime.Date.AddDays(1);
            var qry = from e in _db.DataRepository.GetQueryable<AFDailyExpenses>()
                      join u in _db.DataRepository.GetQueryable<BsUser>() on e.OperId equals u.ID into us
                      from u in us.DefaultIfEmpty()
                      where e.LocationId == condition.LocationId && e.HappenTime >= begin && e.HappenTime < end
                      orderby e.SequenceNo
                      select new uspDailyExpensesQry
                      {
                          ID = e.ID,
                          Amount = e.Amount,
                          ExpensesTypeId = e.ExpensesTypeId,
                          HappenTime = e.HappenTime,
                          ItemName = e.ItemName,
                          LocationId = e.LocationId,
                          OperId = e.OperId,
                          OperName = u.Name,
                          OperTime = e.OperTime,
                          SequenceNo = e.SequenceNo
                      };
            return qry.ToList();
        }

        /// <summary>
        /// 获取消毒记录：本诊所、消毒日期在查询起止日期之间（含两端）
        /// </summary>
        public List<uspDisinfectRecordQry> GetDisinfectRecordInfo(PMAssistFunction condition)
        {
            var begin = condition.BeginTime.Date;
            var end = condition.EndTime.Date.AddDays(1);
            var qry = from d in _db.DataRepository.GetQueryable<AFDisinfectRecord>()
                      join u in _db.DataRepository.GetQueryable<BsUser>() on d.OperId equals u.ID into us
                      from u in us.DefaultIfEmpty()
                      where d.LocationId == condition.LocationId && d.DisinfectTime >= begin && d.DisinfectTime < end
                      orderby d.SequenceNo
                      select new uspDisinfectRecordQry
                      {
                          ID = d.ID,
                          DisinfectContent = d.DisinfectContent,
                          DisinfectMethodId = d.DisinfectMethodId,
                          DisinfectTime = d.DisinfectTime,
                          DisinfectTypeId = d.DisinfectTypeId,
                          LocationId = d.LocationId,
                          OperId = d.OperId,
                          OperName = u.Name,
                          OperTime = d.OperTime,
                          SequenceNo = d.SequenceNo
                      };
            return qry.ToList();
        }

        /// <summary>
        /// 获取设备维修：本诊所、维修日期在查询起止日期之间（含两端）；RepairTypeId 不为 0 时只取该重要程度
        /// </summary>
        public List<uspApparatusRepairQry> GetApparatusRepairInfo(PMAssistFunction condition)
        {
            var begin = condition.BeginTime.Date;
            var end = condition.EndTime.Date.AddDays(1);
            var qry = from r in _db.DataRepository.GetQueryable<AFApparatusRepair>()
                      join u in _db.DataRepository.GetQueryable<BsUser>() on r.OperId equals u.ID into us
                      from u in us.DefaultIfEmpty()
                      where r.LocationId == condition.LocationId && r.RepairTime >= begin && r.RepairTime < end
                          && (condition.RepairTypeId == 0 || r.LsImportanceType == condition.RepairTypeId)
                      orderby r.SequenceNo
                      select new uspApparatusRepairQry
                      {
                          ID = r.ID,
                          AuthorizeTime = r.AuthorizeTime,
                          Description = r.Description,
                          LocationId = r.LocationId,
                          LsImportanceType = r.LsImportanceType,
                          OperId = r.OperId,
                          OperName = u.Name,
                          OperTime = r.OperTime,
                          RepairTime = r.RepairTime,
                          SequenceNo = r.SequenceNo,
                          Title = r.Title
                      };
            return qry.ToList();
        }

        #endregion 查询方法
    }
}
