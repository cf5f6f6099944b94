using System;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Tests.OuCharge;
using Xunit;

namespace AlneDor.Tests.FrontDesk
{
    /// <summary>
    /// 卡号与发票号设置：按序号类型（与科室）读取生成规则，改后保存。经代理与桥，按设置窗口的调用方式调用（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class NumberSettingTests
    {
        [Fact]
        public void TheCardNumberRuleOfTheLocationIsReadAndSavedAsTheSettingWindowDoes()
        {
            int locationId = OuChargeData.Db.Add(new BsLocation { Name = OuChargeData.NewNo(), IsActive = true });
            OuChargeData.Db.Add(new SysSequenceConfig { SequenceName = "11", LocationId = locationId, CurrentValue = 123456, ResetType = 1, SequenceLen = 8, DateFormat = "YY" });

            SysSequenceConfig rule = DBClientService.GetList<SysSequenceConfig>("SequenceName = @0 and LocationId=@1", new object[] { "11", locationId }).Single();
            rule.ResetType = 2;
            rule.SequenceLen = 4;
            rule.DateFormat = "YYMMDD";
            rule.CurrentValue = 0;
            Assert.True(DBClientService.Update(rule));

            SysSequenceConfig saved = DBClientService.GetList<SysSequenceConfig>("SequenceName = @0 and LocationId=@1", new object[] { "11", locationId }).Single();
            Assert.Equal(2, saved.ResetType);
            Assert.Equal(4, saved.SequenceLen);
            Assert.Equal("YYMMDD", saved.DateFormat);
            Assert.Equal(0, saved.CurrentValue);
        }

        [Fact]
        public void NumbersFollowTheirRuleAndDoNotRepeat()
        {
            string name = OuChargeData.NewNo();
            OuChargeData.Db.Add(new SysSequenceConfig { SequenceName = name, LocationId = 0, CurrentValue = 0, SequenceLen = 4, DateFormat = "YYMMDD", Prefix = "F" });

            // 收费取发票号的调用（发票号视图模型按系统序号生成）
            string first = CommonServices.GenernateSequenceNo(name, "");
            string second = CommonServices.GenernateSequenceNo(name, "");

            Assert.Equal("F" + DateTime.Today.ToString("yyMMdd") + "0001", first);
            Assert.Equal("F" + DateTime.Today.ToString("yyMMdd") + "0002", second);
        }

        [Fact]
        public void NumbersDrawnAtOnceAtSeveralDesksDoNotRepeat()
        {
            string name = OuChargeData.NewNo();
            OuChargeData.Db.Add(new SysSequenceConfig { SequenceName = name, LocationId = 0, CurrentValue = 0, SequenceLen = 4 });

            var drawn = new System.Collections.Concurrent.ConcurrentBag<string>();
            System.Threading.Tasks.Parallel.For(0, 8, new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = 8 }, desk =>
            {
                for (int i = 0; i < 40; i++)
                    drawn.Add(CommonServices.GenernateSequenceNo(name, ""));
            });

            Assert.Equal(320, drawn.Distinct().Count());
        }

        [Fact]
        public void ADailyNumberRestartsAtOneWhenTheLastWasGivenOnAnEarlierDay()
        {
            string name = OuChargeData.NewNo();
            OuChargeData.Db.Add(new SysSequenceConfig { SequenceName = name, LocationId = 0, CurrentValue = 41, ResetType = 3, SequenceLen = 4, LastTime = DateTime.Now.AddDays(-1) });

            Assert.Equal("0001", CommonServices.GenernateSequenceNo(name, ""));
            Assert.Equal("0002", CommonServices.GenernateSequenceNo(name, ""));
            // 按月重置的（发票号、卡号的默认规则）上次取号在本年的另一个月时同样从 1 开始
            string monthly = OuChargeData.NewNo();
            OuChargeData.Db.Add(new SysSequenceConfig { SequenceName = monthly, LocationId = 0, CurrentValue = 41, ResetType = 2, SequenceLen = 4, LastTime = DateTime.Now.AddMonths(DateTime.Today.Month == 1 ? 1 : -1) });
            Assert.Equal("0001", CommonServices.GenernateSequenceNo(monthly, ""));
            Assert.Equal("0002", CommonServices.GenernateSequenceNo(monthly, ""));
            // 按年重置的在本年的另一个月接着编
            string yearly = OuChargeData.NewNo();
            OuChargeData.Db.Add(new SysSequenceConfig { SequenceName = yearly, LocationId = 0, CurrentValue = 41, ResetType = 1, SequenceLen = 4, LastTime = DateTime.Now.AddMonths(DateTime.Today.Month == 1 ? 1 : -1) });
            Assert.Equal("0042", CommonServices.GenernateSequenceNo(yearly, ""));
        }
    }
}
