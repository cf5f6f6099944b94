using System;
using System.Linq;
using AlneDor.Framework.Model;
using AlneDor.Framework.Services;
using AlneDor.Model.EnumDefine;
using Xunit;

namespace AlneDor.Tests.Caching
{
    /// <summary>
    /// 单据号（035 NumService）：按 BillNoEntity 的规则生成，服务经 ServiceTaker.GetService&lt;ICodeService&gt;() 取得（CommonService.GetSequenceNum）
    /// </summary>
    public class BillCodeTests
    {
        static readonly IDataPersist store = ServiceTaker.GetService<IDataPersist>(AppSettings.ConfigDB_Key);

        static void Rule(string code, string rule, long lastNum)
        {
            BillNoEntity row = store.GetQueryable<BillNoEntity>().FirstOrDefault(b => b.BillNoCode == code) ?? new BillNoEntity { BillNoCode = code, Rreq = 0, IsRnd = 2 };
            row.Rule = rule;
            row.LastNum = lastNum;
            store.SaveOrUpdate(row);
        }

        [Fact]
        public void RecipeNumbersFollowTheDateInSequence()
        {
            ICodeService codes = ServiceTaker.GetService<ICodeService>();
            string code = ((int)EnumSequenceNumType.OuRecipe).ToString();

            long first = codes.Next(code);
            // 医生界面新开的处方与服务存的处方取同一序列，一次就诊的处方号不重
            long second = codes.Next(((int)EnumSequenceNumType.MZRecipeNum).ToString());

            Assert.StartsWith(DateTime.Now.ToString("yyMMdd"), first.ToString());
            Assert.Equal(10, first.ToString().Length);
            Assert.Equal(first + 1, second);
        }

        [Fact]
        public void NumbersDrawnAtOnceDoNotRepeat()
        {
            ICodeService codes = ServiceTaker.GetService<ICodeService>();
            string code = ((int)EnumSequenceNumType.OuRecipe).ToString();

            var drawn = new System.Collections.Concurrent.ConcurrentBag<long>();
            System.Threading.Tasks.Parallel.For(0, 8, new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = 8 }, i =>
            {
                for (int n = 0; n < 40; n++)
                    drawn.Add(codes.Next(code));
            });

            Assert.Equal(320, drawn.Distinct().Count());
        }

        [Fact]
        public void TwoDigitSequenceGivesEachOfItsHundredNumbersOnce()
        {
            Rule("T-SEQ2", "[SEQ2]", 0);
            ICodeService codes = ServiceTaker.GetService<ICodeService>();
            codes.RefreshConfig();

            // 两位序号一轮 100 个，连取 100 个不重
            var drawn = Enumerable.Range(0, 100).Select(i => codes.NextCode("T-SEQ2")).ToList();

            Assert.Equal(100, drawn.Distinct().Count());
        }

        [Fact]
        public void CodesWithLettersUnknownOrDisabledCodesAndBadNumbers()
        {
            Rule("T-CUST", "AB[CUST][MID][SEQ3]", 0);
            Rule("T-OFF", "[SEQ3]", -1);
            ICodeService codes = ServiceTaker.GetService<ICodeService>();
            codes.RefreshConfig();

            string text = codes.NextCode("t-cust", "12", "3");
            Assert.Matches("^AB123[0-9]{3}$", text);
            Assert.Equal(0, codes.Next("T-CUST", "12", "3"));
            Assert.Equal("0", codes.NextCode("T-OFF"));
            Assert.Equal("0", codes.NextCode("T-NONE"));
            Assert.Equal(0, codes.Next(" "));
            Assert.Throws<Exception>(() => codes.Next("T-CUST", "x"));
            Assert.Throws<Exception>(() => codes.Next("T-CUST", "12", "y"));
        }
    }
}
