using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using Xunit;
using static AlneDor.Tests.OuCharge.OuChargeData;

namespace AlneDor.Tests.FrontDesk
{
    /// <summary>
    /// 执行单保存执行结果（DealOuExecute）：普通执行记录没有接种计划也能保存。经代理与桥（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class ExecuteResultTests
    {
        [Fact]
        public void AnExecutionResultIsSavedOnARowWithoutAVaccinationPlan()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            BsItem item = NewItem(1, 10);
            int dtlId = NewRecipeDtl(NewRecipe(visit, 1), item, 2);
            int id = Db.Add(new OuExecute { MzRegId = visit.ID, RecipeDtlId = dtlId, ItemId = item.ID, NDay = 1, NTime = 1 });

            // 与执行单界面所建的对象相同：带行的ID、状态3与结果
            ReturnValue result = AlneDor.Config.Service.OuPatient.DealOuExecute(
                new OuExecute { ID = id, MzRegId = visit.ID, RecipeDtlId = dtlId, ItemId = item.ID, NDay = 1, NTime = 1, Status = 3, Result = "阴性", OperId = 1 }, "执行结果：阴性");

            Assert.Equal(0, result.ErrorCode);
            Assert.Equal("保存成功！", result.ErrorMsg); // 执行单界面把它显示给用户
            UspOuExecuteCheck(visit.ID, id, "阴性");
        }

        [Fact]
        public void AnExecutedVaccinationLogsItsPlanAsInjected()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            int planId = Db.Add(new BasInjectItemPlan { IsInject = false });
            OuExecute execute = new OuExecute { MzRegId = visit.ID, InjectItemPlanID = planId, ExecDate = "2026-12-14", Status = 3, Result = "已接种", UpdateOperId = 1 };

            ReturnValue result = AlneDor.Config.Service.OuPatient.DealOuExecute(execute, "接种");

            Assert.Equal(0, result.ErrorCode);
            string key = planId.ToString();
            LogFieldChanged log = Db.GetList<LogFieldChanged>(t => t.TablePKValue == key && t.TableName == "P_BasInjectItemPlan").Single();
            Assert.Equal("True", log.NewValue);
        }

        static void UspOuExecuteCheck(int mzRegId, int id, string value)
        {
            var row = AlneDor.Config.Service.OuPatient.GetExecuteDtlList(mzRegId).Single(t => t.ID == id);
            Assert.Equal(3, row.Status);
            Assert.Equal(value, row.Result);
        }
    }
}
