using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.GblSystem;
using Xunit;

namespace AlneDor.Tests.GblSystem
{
    /// <summary>
    /// 辅助功能：考勤、工资、消毒、日常开支、设备维修，经代理与桥调用 AssistFunction 与本机 MariaDB
    /// </summary>
    [Collection("Bridge")]
    public class AssistFunctionProxyTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);
        readonly ProxyFor_IAssistFunction proxy = new ProxyFor_IAssistFunction();
        readonly int locationId = new Random().Next(100000, int.MaxValue);

        int NewUser(string name)
        {
            return db.Add(new BsUser { Code = "t", Name = name, IsActive = true, LocationId = locationId });
        }

        PMAssistFunction Condition(DateTime begin, DateTime end)
        {
            return new PMAssistFunction { LocationId = locationId, BeginTime = begin, EndTime = end };
        }

        [Fact]
        public void DailyExpensesAreSavedAndListedForTheClinicWithTheOperatorName()
        {
            int operId = NewUser("记账员");
            var info = new AFDailyExpenses { LocationId = locationId, ExpensesTypeId = 1, ItemName = "水电", Amount = 120.5, HappenTime = new DateTime(2030, 3, 5, 10, 0, 0), OperId = operId, OperTime = DateTime.Now };

            ReturnValue rv = proxy.SaveDailyExpensesQry(info);
            List<uspDailyExpensesQry> list = proxy.GetuspDailyExpensesInfo(Condition(new DateTime(2030, 3, 1), new DateTime(2030, 3, 31)));

            Assert.Equal(0, rv.ErrorCode);
            uspDailyExpensesQry row = Assert.Single(list);
            Assert.Equal("水电", row.ItemName);
            Assert.Equal(120.5, row.Amount);
            Assert.Equal("记账员", row.OperName);
            Assert.Equal(((AFDailyExpenses)rv.Returns).SequenceNo, row.SequenceNo);
            // 起止日期含两端：结束日当天的开支在内，开始日之前的不在
            Assert.Single(proxy.GetuspDailyExpensesInfo(Condition(new DateTime(2030, 3, 1), new DateTime(2030, 3, 5))));
            Assert.Empty(proxy.GetuspDailyExpensesInfo(Condition(new DateTime(2030, 3, 6), new DateTime(2030, 3, 31))));
        }

        [Fact]
        public void EachSavedRecordTakesTheNextSequenceNumberOfItsTable()
        {
            var first = (AFDailyExpenses)proxy.SaveDailyExpensesQry(new AFDailyExpenses { LocationId = locationId, ItemName = "a", Amount = 1, HappenTime = new DateTime(2030, 3, 5) }).Returns;
            var second = (AFDailyExpenses)proxy.SaveDailyExpensesQry(new AFDailyExpenses { LocationId = locationId, ItemName = "b", Amount = 1, HappenTime = new DateTime(2030, 3, 5) }).Returns;

            Assert.True(first.SequenceNo > 0);
            Assert.Equal(first.SequenceNo + 1, second.SequenceNo);
            Assert.Equal(second.SequenceNo, db.DataRepository.GetQueryable<AFDailyExpenses>().Max(t => t.SequenceNo));
            // 列表按序号，先记的在前
            Assert.Equal(new[] { "a", "b" }, proxy.GetuspDailyExpensesInfo(Condition(new DateTime(2030, 3, 5), new DateTime(2030, 3, 5))).Select(t => t.ItemName).ToArray());
        }

        [Fact]
        public void DisinfectRecordsAreListedWhenTheDayLiesWithinTheSearchDatesBothEndsIncluded()
        {
            int operId = NewUser("消毒员");
            foreach (DateTime day in new[] { new DateTime(2030, 4, 30, 23, 0, 0), new DateTime(2030, 5, 1, 8, 0, 0), new DateTime(2030, 5, 3, 23, 59, 0), new DateTime(2030, 5, 4) })
                Assert.Equal(0, proxy.SaveDisinfectRecord(new AFDisinfectRecord { LocationId = locationId, DisinfectTime = day, DisinfectContent = day.ToString("dd HH"), OperId = operId }).ErrorCode);
            proxy.SaveDisinfectRecord(new AFDisinfectRecord { LocationId = locationId + 1, DisinfectTime = new DateTime(2030, 5, 2), DisinfectContent = "别的诊所" });

            List<uspDisinfectRecordQry> list = proxy.GetDisinfectRecordInfo(Condition(new DateTime(2030, 5, 1), new DateTime(2030, 5, 3, 9, 0, 0)));

            Assert.Equal(new[] { "01 08", "03 23" }, list.Select(t => t.DisinfectContent).ToArray());
            Assert.All(list, t => Assert.Equal("消毒员", t.OperName)); // 操作员
        }

        [Fact]
        public void ApparatusRepairsAreListedAllOrOfTheChosenImportance()
        {
            int operId = NewUser("报修员");
            proxy.SaveApparatusRepair(new AFApparatusRepair { LocationId = locationId, Title = "椅子", Description = "腿断", OperId = operId, LsImportanceType = 1, AuthorizeTime = new DateTime(2030, 5, 30), RepairTime = new DateTime(2030, 6, 2) });
            proxy.SaveApparatusRepair(new AFApparatusRepair { LocationId = locationId, Title = "灯", LsImportanceType = 2, RepairTime = new DateTime(2030, 6, 3) });
            proxy.SaveApparatusRepair(new AFApparatusRepair { LocationId = locationId + 1, Title = "别的诊所", LsImportanceType = 1, RepairTime = new DateTime(2030, 6, 2) });
            PMAssistFunction condition = Condition(new DateTime(2030, 6, 1), new DateTime(2030, 6, 30));

            List<uspApparatusRepairQry> all = proxy.GetApparatusRepairInfo(condition);
            condition.RepairTypeId = 2;
            List<uspApparatusRepairQry> important = proxy.GetApparatusRepairInfo(condition);

            Assert.Equal(new[] { "椅子", "灯" }, all.Select(t => t.Title).ToArray());
            Assert.Equal(new DateTime(2030, 5, 30), all[0].AuthorizeTime); // 报修时间
            Assert.Equal("腿断", all[0].Description); // 详细描述
            Assert.Equal("报修员", all[0].OperName); // 操作员
            Assert.Equal("灯", Assert.Single(important).Title);
            Assert.Empty(proxy.GetApparatusRepairInfo(Condition(new DateTime(2030, 6, 1), new DateTime(2030, 6, 1))));
            // 开始日之前维修的不在
            Assert.Equal("灯", Assert.Single(proxy.GetApparatusRepairInfo(Condition(new DateTime(2030, 6, 3), new DateTime(2030, 6, 30)))).Title);
        }

        [Fact]
        public void AttendanceOfAMonthIsSavedWithConsecutiveNumbersAndListedWithEmployeeNames()
        {
            int a = NewUser("甲"), b = NewUser("乙");
            var records = new List<AFAttendanceRecord>
            {
                new AFAttendanceRecord { EmployeeId = a, LocationId = locationId, AttendanceMonth = 203007 },
                new AFAttendanceRecord { EmployeeId = b, LocationId = locationId, AttendanceMonth = 203007 }
            };

            ReturnValue rv = proxy.SaveAttendanceRecord(records);
            proxy.SaveAttendanceRecord(new List<AFAttendanceRecord> { new AFAttendanceRecord { EmployeeId = a, LocationId = locationId, AttendanceMonth = 203008 } });
            proxy.SaveAttendanceRecord(new List<AFAttendanceRecord> { new AFAttendanceRecord { EmployeeId = b, LocationId = locationId + 1, AttendanceMonth = 203007 } });
            List<uspAttendanceRecordQry> july = proxy.GetAttendanceRecordInfo(203007, locationId);

            var saved = (List<AFAttendanceRecord>)rv.Returns;
            Assert.Equal(saved[0].SequenceNo + 1, saved[1].SequenceNo);
            Assert.Equal(new[] { "甲", "乙" }, july.Select(t => t.EmployeeName).ToArray());
            Assert.All(july, t => Assert.Equal(203007, t.AttendanceMonth));
        }

        [Fact]
        public void WageCountSumsEachEmployeesItemOverTheMonthsOfTheRangeBothEndsIncluded()
        {
            int employee = NewUser("员工");
            foreach (int month in new[] { 299001, 299002, 299003, 299004 })
                db.Add(new AFEmployeeWage { EmployeeId = employee, WageDetailId = 7, WageMonth = month, WageAmount = 3000 });
            db.Add(new AFEmployeeWage { EmployeeId = employee, WageDetailId = 8, WageMonth = 299002, WageAmount = 200 });

            List<AFEmployeeWage> count = proxy.GetAFEmployeeWageCount(299002, 299003).FindAll(t => t.EmployeeId == employee);

            Assert.Equal(6000, count.Single(t => t.WageDetailId == 7).WageAmount);
            Assert.Equal(200, count.Single(t => t.WageDetailId == 8).WageAmount);
        }
    }
}
