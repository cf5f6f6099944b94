using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using Xunit;

namespace AlneDor.Tests.Assist
{
    /// <summary>
    /// 辅助功能与数据分析界面的工作中服务端测试尚未覆盖的部分：医疗废物登记、工资保存、按月删除考勤、
    /// 日常开支与消毒记录的下拉框、数据分析菜单运行其过程；都按视图模型的调用方式经客户端服务、代理与桥（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class AssistScreenJobTests
    {
        readonly int locationId = new Random().Next(100000, int.MaxValue);

        /// <summary>
        /// 别的测试不会用到的年月（yyyyMM）
        /// </summary>
        static int NewMonth()
        {
            return new Random(Guid.NewGuid().GetHashCode()).Next(3000, 9999) * 100 + 7;
        }

        [Fact]
        public void ClinicalWasteSheetOfAMonthIsSavedListedChangedAndDeleted()
        {
            int month = NewMonth();
            List<AFClinicalWasteRecord> sheet = Enumerable.Range(1, 3)
                .Select(day => new AFClinicalWasteRecord { RecordDay = day, RecordMonth = month, LocationId = locationId, OperId = 1, OperTime = DateTime.Today, HandDate = new DateTime(2030, 7, day), IsModify = true })
                .ToList();

            Assert.True(DBClientService.Save(sheet));
            List<AFClinicalWasteRecord> saved = DBClientService.GetList<AFClinicalWasteRecord>("RecordMonth=@0 and LocationId=@1", month, locationId);
            Assert.Equal(new[] { 1, 2, 3 }, saved.Select(t => t.RecordDay).OrderBy(t => t).ToArray());
            Assert.Equal(saved.Select(t => t.ID).OrderBy(t => t), sheet.Select(t => t.ID).OrderBy(t => t));

            saved.ForEach(t => { t.HandDate = t.HandDate.AddDays(1); t.IsModify = true; });
            Assert.True(DBClientService.Save(saved));
            List<AFClinicalWasteRecord> changed = DBClientService.GetList<AFClinicalWasteRecord>("RecordMonth=@0 and LocationId=@1", month, locationId);
            Assert.Equal(3, changed.Count);
            Assert.Equal(new DateTime(2030, 7, 2), changed.Single(t => t.RecordDay == 1).HandDate);

            Assert.True(DBClientService.Delete(changed));
            Assert.Empty(DBClientService.GetList<AFClinicalWasteRecord>("RecordMonth=@0 and LocationId=@1", month, locationId));
        }

        [Fact]
        public void SavingTheWagesOfAMonthReplacesThatMonthOfTheEmployeesShownOnly()
        {
            int month = NewMonth(), otherMonth = month + 1;
            DBClientService.Add(new List<AFEmployeeWage>
            {
                new AFEmployeeWage { EmployeeId = 1, WageDetailId = 1, WageMonth = month, WageAmount = 0 },
                new AFEmployeeWage { EmployeeId = 1, WageDetailId = 1, WageMonth = otherMonth, WageAmount = 500 },
                new AFEmployeeWage { EmployeeId = 2, WageDetailId = 1, WageMonth = month, WageAmount = 800 }
            }, true);

            // 另一诊所的员工 2 不在表格中
            Assert.True(DBClientService.Delete(DBClientService.GetList<AFEmployeeWage>("WageMonth=@0", month).FindAll(t => t.EmployeeId == 1), true));
            DBClientService.Add(new List<AFEmployeeWage>
            {
                new AFEmployeeWage { EmployeeId = 1, SequenceNo = 1, WageDetailId = 1, WageMonth = month, WageAmount = 3000 },
                new AFEmployeeWage { EmployeeId = 1, SequenceNo = 1, WageDetailId = 2, WageMonth = month, WageAmount = 200 }
            }, true);

            Assert.Equal(new[] { 200.0, 800.0, 3000.0 }, DBClientService.GetList<AFEmployeeWage>("WageMonth=@0", month).Select(t => t.WageAmount).OrderBy(t => t).ToArray());
            Assert.Equal(500.0, Assert.Single(DBClientService.GetList<AFEmployeeWage>("WageMonth=@0", otherMonth)).WageAmount);
        }

        [Fact]
        public void DeletingTheAttendanceOfAMonthKeepsTheOtherMonths()
        {
            int month = NewMonth(), otherMonth = month + 1, otherLocation = new Random(Guid.NewGuid().GetHashCode()).Next(100000, int.MaxValue);
            int employee = DBClientService.Add(new BsUser { Code = "t", Name = "考勤", IsActive = true, LocationId = locationId });
            AssistFunction.SaveAttendanceRecord(new List<AFAttendanceRecord>
            {
                new AFAttendanceRecord { EmployeeId = 1, LocationId = locationId, AttendanceMonth = month },
                new AFAttendanceRecord { EmployeeId = employee, LocationId = locationId, AttendanceMonth = month },
                new AFAttendanceRecord { EmployeeId = 1, LocationId = locationId, AttendanceMonth = otherMonth },
                new AFAttendanceRecord { EmployeeId = 1, LocationId = otherLocation, AttendanceMonth = month }
            });

            // 考勤记录的删除：删去界面所列的本诊所本月考勤
            DBClientService.Delete(Config.Service.EmitService.ConvertTo<uspAttendanceRecordQry, AFAttendanceRecord>(AssistFunction.GetAttendanceRecordInfo(month, locationId)), true);

            Assert.Empty(DBClientService.GetList<AFAttendanceRecord>("AttendanceMonth=@0 and LocationId=@1", month, locationId));
            Assert.Single(DBClientService.GetList<AFAttendanceRecord>("AttendanceMonth=@0", otherMonth));
            Assert.Single(DBClientService.GetList<AFAttendanceRecord>("AttendanceMonth=@0 and LocationId=@1", month, otherLocation)); // 别的诊所同月的考勤不删
        }

        [Fact]
        public void ExpenseAndDisinfectionPickersListTheirTypesByName()
        {
            // 同日常开支、消毒记录的视图模型（AssistFunctionViewModelBase）：下拉框显示 Name
            Assert.Contains(DBClientService.GetList<BsExpensesType>("IsActive"), t => t.Name == "办公用品");
            Assert.Contains(DBClientService.GetList<BsDisinfectType>("IsActive"), t => t.Name == "空气消毒");
            Assert.Contains(DBClientService.GetList<BsDisinfectMethod>("IsActive"), t => t.Name == "紫外线照射");
        }

        [Fact]
        public void EveryAnalysisMenuOfTheClinicRunsItsProcedureWithTheParametersTheScreenFills()
        {
            // 同数据分析视图模型：诊所的有效菜单，一级菜单的参数中 ParameterType 0 的交给过程，值取查询条件的同名属性
            List<GblAnalysisSetting> menus = DBClientService.GetList<GblAnalysisSetting>("LocationID=@0 && IsActive", 1).FindAll(t => t.ParentID == 0);
            List<GblAnalysisQuerySetting> parameters = DBClientService.GetAllList<GblAnalysisQuerySetting>();
            var query = new DataAnalysisQuery { BeginTime = new DateTime(2030, 1, 1), EndTime = new DateTime(2030, 1, 31), LocationId = 1, LocationName = "诊所" };

            Assert.NotEmpty(menus);
            foreach (GblAnalysisSetting menu in menus)
            {
                Hashtable condition = new Hashtable();
                foreach (GblAnalysisQuerySetting p in parameters.FindAll(t => t.SettingID == menu.ID && t.ParameterType == 0))
                    condition.Add(p.ParmName, typeof(DataAnalysisQuery).GetProperty(p.ParmName).GetValue(query, null)?.ToString());

                DataAnalysis.GetDataAnalysisInfoByProc(menu.ProcName, condition);
            }
        }
    }
}
