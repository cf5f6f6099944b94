/*
 * Reads and saves records through one shared DBServiceBase: it totals wages per employee and wage
 * item over a month range, lists active users for a location, and stores expense, repair,
 * attendance and disinfection records. Each save runs inside a _db.Commit call, gives new rows a
 * SequenceNo one above the table's current maximum, and reports the outcome in a ReturnValue:
 * ErrorCode 0 with the saved data on success, or -1 with the exception message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.IServices.GblSystem;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;

namespace AlneDor.Services.GblSystem
{
    public partial class AssistFunction : IAssistFunction
    {
        /// <summary>
        /// Static, so every AssistFunction instance shares this one DBServiceBase and its
        /// repository.
        /// </summary>
        private static DBServiceBase _db = new DBServiceBase();

        /// <summary>
        ///  获取人员工资统计
        /// </summary>
        public List<AFEmployeeWage> GetAFEmployeeWageCount(int beginYearMonth, int endYearMonth)
        {
            // Both bounds are inclusive, so equal begin and end values select a single WageMonth;
            // a begin above the end yields an empty list.
            var qry = _db.DataRepository.GetQueryable<AFEmployeeWage>().
                Where(wage => wage.WageMonth >= beginYearMonth && wage.WageMonth <= endYearMonth);

            // Produces one row per EmployeeId/WageDetailId pair with WageAmount summed over the
            // matched rows, while its other properties keep their defaults. Only EmployeeId is
            // sorted, so this query sets no order among one employee's wage items.
            var group = qry.GroupBy(g => new { g.EmployeeId, g.WageDetailId }).Select(g => new AFEmployeeWage
            {
                EmployeeId = g.Key.EmployeeId,
                WageDetailId = g.Key.WageDetailId,
                WageAmount = g.Sum(p => p.WageAmount)
            }).OrderBy(m => m.EmployeeId);

            return group.ToList();
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="loc">科室类型</param>
        public List<BsUser> GetUsers(int loc)
        {
            var qbsuser = _db.DataRepository.GetQueryable<BsUser>();

            // Keeps only users with IsActive true whose LocationId equals loc; when none match,
            // the result is an empty list.
            var lstBsUser = qbsuser
                .Where(m => m.IsActive == true && m.LocationId == loc)
                .ToList();
            return lstBsUser;
        }

        #region 保存方法

        /// <summary>
        /// 保存日常费用
        /// </summary>
        public ReturnValue SaveDailyExpensesQry(AFDailyExpenses info)
        {
            ReturnValue rv = new ReturnValue();

            try
            {
                // A null info does nothing inside the commit, yet the method still reports
                // ErrorCode 0 with Returns null.
                _db.Commit(() =>
                {
                    if (info != null)
                    {
                        // Next number is one above the current maximum (1 on an empty table),
                        // read inside the same Commit as the insert.
                        info.SequenceNo = (_db.DataRepository.GetQueryable<AFDailyExpenses>().Max(t => (int?)t.SequenceNo) ?? 0) + 1;
                        // The stored ID comes from Add's return value, so the returned info
                        // carries both its number and its ID.
                        info.ID = _db.Add(info);
                    }
                });

                rv.ErrorCode = 0;
                rv.Returns = info;
                return rv;
            }
            catch (Exception ex)
            {
                // Any exception from the commit, including the max query, is caught here and not
                // rethrown; callers must check ErrorCode.
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
                return rv;
            }
        }

        /// <summary>
        /// 保存设备维修
        /// </summary>
        public ReturnValue SaveApparatusRepair(AFApparatusRepair info)
        {
            var rv = new ReturnValue();

            try
            {
                _db.Commit(() =>
                {
                    if (info != null)
                    {
                        // Same max-plus-one numbering as the daily expense save, read within this
                        // commit.
                        info.SequenceNo = (_db.DataRepository.GetQueryable<AFApparatusRepair>().Max(t => (int?)t.SequenceNo) ?? 0) + 1;
                        info.ID = _db.Add(info);
                    }
                });

                rv.ErrorCode = 0;
                rv.Returns = info;
                return rv;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
                return rv;
            }
        }

        /// <summary>
        /// 保存考勤记录
        /// </summary>
        public ReturnValue SaveAttendanceRecord(List<AFAttendanceRecord> lstInfo)
        {
            var rv = new ReturnValue();

            try
            {
                _db.Commit(() =>
                {
                    // The start number is read once and then counted up per record: with a current
                    // maximum of 7, three records get 8, 9 and 10. This query runs even when
                    // lstInfo is null.
                    int seqNo = (_db.DataRepository.GetQueryable<AFAttendanceRecord>().Max(t => (int?)t.SequenceNo) ?? 0) + 1;
                    if (lstInfo != null)
                    {
                        foreach (AFAttendanceRecord record in lstInfo)
                        {
                            record.SequenceNo = seqNo;
                            // Every record is flagged IsModify before the whole list goes to a
                            // single Save call.
                            record.IsModify = true;
                            seqNo++;
                        }
                        _db.Save(lstInfo, false);
                    }
                });

                rv.ErrorCode = 0;
                // Returns the caller's list, now holding the assigned sequence numbers.
                rv.Returns = lstInfo;
                return rv;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
                return rv;
            }
        }

        /// <summary>
        /// 保存消毒记录
        /// </summary>
        public ReturnValue SaveDisinfectRecord(AFDisinfectRecord info)
        {
            var rv = new ReturnValue();

            try
            {
                _db.Commit(() =>
                {
                    if (info != null)
                    {
                        // Same max-plus-one numbering, giving 1 when the table is empty.
                        info.SequenceNo = (_db.DataRepository.GetQueryable<AFDisinfectRecord>().Max(t => (int?)t.SequenceNo) ?? 0) + 1;
                        info.ID = _db.Add(info);
                    }
                });

                rv.ErrorCode = 0;
                rv.Returns = info;
                return rv;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
                return rv;
            }
        }

        #endregion 保存方法
    }
}
