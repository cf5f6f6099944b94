using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using Xunit;
using static AlneDor.Tests.OuCharge.OuChargeData;

namespace AlneDor.Tests.FrontDesk
{
    /// <summary>
    /// 医嘱执行（执行单界面）：就诊的执行记录带所执行的处方明细，按组、天、次排列。经代理与桥（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class ExecuteListTests
    {
        [Fact]
        public void TheExecutionsOfAVisitComeWithTheirRecipeLinesByDayAndTime()
        {
            OuHosInfo visit = NewVisit(NewPatient(), 1);
            BsItem item = NewItem(1, 10);
            int dtlId = NewRecipeDtl(NewRecipe(visit, 1), item, 2);
            int usage = Db.Add(new BsUsage { Name = "静滴" });
            Db.Update<OuRecipeDtl>(new { UsageId = usage }, t => t.ID == dtlId);
            int nextDay = Db.Add(new OuExecute { MzRegId = visit.ID, RecipeDtlId = dtlId, ItemId = item.ID, NDay = 2, NTime = 1 });
            int second = Db.Add(new OuExecute { MzRegId = visit.ID, RecipeDtlId = dtlId, ItemId = item.ID, NDay = 1, NTime = 2 });
            int first = Db.Add(new OuExecute { MzRegId = visit.ID, RecipeDtlId = dtlId, ItemId = item.ID, NDay = 1, NTime = 1 });
            Db.Add(new OuExecute { MzRegId = NewVisit(NewPatient(), 1).ID, RecipeDtlId = dtlId, ItemId = item.ID, NDay = 1, NTime = 1 });

            List<UspOuExecute> rows = AlneDor.Config.Service.OuPatient.GetExecuteDtlList(visit.ID);

            Assert.Equal(new[] { first, second, nextDay }, rows.Select(t => t.ID));
            Assert.All(rows, t => Assert.Equal(item.Name, t.ItemName));
            Assert.All(rows, t => Assert.Equal("静滴", t.UsageName));
        }
    }
}
