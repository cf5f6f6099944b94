using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using Xunit;
using YBInterface;
using YBInterface.SellaVio;

namespace AlneDor.Tests.Interfaces
{
    /// <summary>
    /// 医保接口（071 YBFuntion）：经医保中心的客户端库（替代品 stubs/HG_Interface）读卡、结算、撤销；
    /// 中心地址取系统参数 Ybhospitalserver，指向本机一个文件夹，中心按功能号答复其中的 F.txt
    /// </summary>
    [Collection("Bridge")]
    public class YbInterfaceTests : IDisposable
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);
        readonly string centre = Path.Combine(Path.GetTempPath(), "yb-centre-" + Guid.NewGuid().ToString("N"));

        public YbInterfaceTests()
        {
            // 中心的客户端库须在接口程序集旁（测试运行器可能把程序集复制到别处）
            string lib = Path.Combine(Path.GetDirectoryName(typeof(YBFuntion).Assembly.Location), "libHG_Interface.so");
            if (!File.Exists(lib))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libHG_Interface.so"), lib);
            Directory.CreateDirectory(centre);
            SetSetting(db, "Ybhospitalserver", centre);
            SetSetting(db, "YbCenterCode", "430100");
            SetSetting(db, "YbHosptailCode", "H0001");
        }

        public void Dispose()
        {
            if (Directory.Exists(centre))
                Directory.Delete(centre, true);
        }

        internal static void SetSetting(DBServiceBase db, string key, string value)
        {
            GblSetting setting = db.Get<GblSetting>("KeyNum = @0", key);
            if (setting == null)
                db.Add(new GblSetting { KeyNum = key, SetValue = value });
            else
            {
                setting.SetValue = value;
                setting.IsModify = true;
                db.Update(setting);
            }
        }

        void Answer(string function, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(centre, function + ".txt"), lines);
        }

        string Received(string function)
        {
            return File.ReadAllText(Path.Combine(centre, function + ".in"));
        }

        [Fact]
        public void ACardIsReadFromTheCentre()
        {
            Answer("BIZC200900", "[icinfo]", "card_no=A1001|indi_id=880012|name=李四|idcard=430102198005060011|last_balance=120.5");

            ICInfoInformation card;
            Assert.Equal("", new YBFuntion().ReadCard(out card));
            Assert.Equal("A1001", card.card_no);
            Assert.Equal("李四", card.name);
            Assert.Contains("|1|biz_type=11", Received("BIZC200900"));
            Assert.Contains("|1|oper_centerid=430100", Received("BIZC200900"));
        }

        [Fact]
        public void TheLoginSendsTheConfiguredOperator()
        {
            SetSetting(db, "YbLoginId", "op7");
            Answer("BIZC200900", "[icinfo]", "card_no=A1001");

            ICInfoInformation card;
            new YBFuntion().ReadCard(out card);
            Assert.Contains("|1|login_id=op7", Received("0"));
        }

        [Fact]
        public void ARefusedCardReadGivesTheCentresReason()
        {
            Answer("BIZC200900", "refuse=卡已挂失");

            ICInfoInformation card;
            Assert.Equal("Run出错：卡已挂失", new YBFuntion().ReadCard(out card));
        }

        [Fact]
        public void AnOutpatientFeeIsSettledWithItsLines()
        {
            Answer("BIZH131104", "[BizInfo]", "serial_no=S900|fee_batch=1|insur_no=I77", "[payinfo]", "serial_no=S900|zyzje=86.00|zhzfe=30.00|sbzfje=50.00");
            var invoice = new YbOuInvoicedtl { Indi_id = "880012", Biz_type = "11", Name = "李四" };
            var lines = new List<YbouinvoiceXx>
            {
                new YbouinvoiceXx { His_item_code = "X1", His_item_name = "拔牙", Price = "50", Dosage = "1", Money = "50" },
                new YbouinvoiceXx { His_item_code = "X2", His_item_name = "麻醉", Price = "36", Dosage = "1", Money = "36" }
            };

            List<YbOuBizinfo> biz;
            List<YbOuPayinfo2> pay;
            List<YbOuDetailpay> detail;
            Assert.Equal("结算成功", new YBFuntion().UpOuFee(invoice, lines, out biz, out pay, out detail));
            Assert.Equal("S900", biz[0].Serial_no);
            Assert.Equal("86.00", pay[0].Zyzje);
            string received = Received("BIZH131104");
            Assert.Contains("|1|indi_id=880012", received);
            Assert.Contains("feeinfo|2|his_item_code=X2", received);
        }

        [Fact]
        public void ARefusedSettlementGivesTheCentresReason()
        {
            Answer("BIZH131104", "refuse=项目X2未对照");

            List<YbOuBizinfo> biz;
            List<YbOuPayinfo2> pay;
            List<YbOuDetailpay> detail;
            Assert.Equal("项目X2未对照", new YBFuntion().UpOuFee(new YbOuInvoicedtl { Indi_id = "880012" }, new List<YbouinvoiceXx>(), out biz, out pay, out detail));
            Assert.Empty(biz);
        }

        [Fact]
        public void AnOutpatientFeeIsSettledWithTheFundsPaid()
        {
            Answer("BIZH131104", "[BizInfo]", "serial_no=S901", "[payinfo]", "fund_name=统筹基金|real_pay=50.00", "fund_name=个人账户|real_pay=36.00");

            List<YbOuBizinfo> biz;
            List<YbOuPayinfo> pay;
            List<YbOuDetailpay> detail;
            Assert.Equal("结算成功", new YBFuntion().UpOuFee2(new YbOuInvoicedtl2 { Indi_id = "880012" }, null, out biz, out pay, out detail));
            Assert.Equal(2, pay.Count);
            Assert.Equal("统筹基金", pay[0].Fund_name);
            Assert.Equal("36.00", pay[1].Real_pay);
        }

        [Fact]
        public void AnUploadIsCancelledAndRedoneForItsOwnBatch()
        {
            Answer("BIZH131102");
            Answer("BIZH131104");
            var lines = new List<YbouinvoiceXx> { new YbouinvoiceXx { His_item_code = "X1", His_item_name = "拔牙", Price = "50", Dosage = "1", Money = "50" } };

            Assert.Equal("成功", new YBFuntion().CancelUpFeeYB(lines, new uspHisOuPatientQry { RegTime = new DateTime(2024, 5, 6, 9, 0, 0) }, "S900", "880012", "2", "51"));
            Assert.Contains("|1|fee_batch=2", Received("BIZH131102"));
            Assert.Contains("|1|fee_batch=2", Received("BIZH131104"));
        }

        [Fact]
        public void DatesAreReadAndSentInThePlatformsFormat()
        {
            Answer("BIZC131111", "[feeinfo]", "his_item_code=X1|fee_date=2024-05-06 08:30:00");
            List<CancleOuFee> fees;
            new YBFuntion().GetMZCancleOuFee("S900", "2", out fees);
            Assert.Equal(new DateTime(2024, 5, 6, 8, 30, 0), fees.Single().fee_date);

            Answer("BIZC131256");
            new YBFuntion().GetInOutCalculatingResults(new YbInOutSettlement { Serial_no = "S900", End_date = new DateTime(2024, 5, 6, 17, 0, 0) });
            Assert.Contains("|1|end_date=2024-05-06 17:00:00", Received("BIZC131256"));
        }

        [Fact]
        public void EmptyResultSetsGiveEmptyLists()
        {
            // 中心答复的结果集没有记录
            Answer("BIZC131111", "[feeinfo]");
            List<CancleOuFee> fees;
            Assert.Equal("获取门诊个人信息成功", new YBFuntion().GetMZCancleOuFee("S900", "2", out fees));
            Assert.Empty(fees);

            Answer("BIZC131104", "[bizinfo]", "[payinfo]");
            List<YbOuBizinfo> biz;
            List<YbOuPayinfo> pay;
            Assert.Equal("结算成功", new YBFuntion().UpTMOuFee(new YbTMOuinvoice { Indi_id = "880012" }, new List<YbTMOuinvoicedtlXX>(), out biz, out pay));
            Assert.Empty(pay);

            Answer("BIZC131101", "[PersonInfo]");
            List<OuPatInfo> patients;
            List<Spinfo> special;
            Assert.Equal("读取成功", new YBFuntion().GetOuOperatorInfo("11", "430102198005060011", "", out patients, out special));
            Assert.Empty(patients);
        }

        [Fact]
        public void APatientWithoutFreezeRowsIsLookedUp()
        {
            SetSetting(db, "IsUseInsr_codeUploadYb", "False");
            Answer("BIZH131001", "[personinfo]", "indi_id=880012|name=李四");
            List<YbOperatorInfo> persons;
            List<YbOuSpinfo> special;
            Assert.Equal("读取成功", new YBFuntion().GetOperatorOuInfoByindi_id("880012", "", "11", out persons, out special, "51"));
            Assert.Single(persons);

            // 没有人员信息、只有特殊门诊信息时也照常读完
            Answer("BIZH131001", "[spinfo]", "indi_id=880012");
            Assert.Equal("读取成功", new YBFuntion().GetOperatorOuInfoByindi_id("880012", "", "61", out persons, out special, "51"));
            Assert.Empty(persons);
        }

        [Fact]
        public void AFoundPatientsRegistrationIsLookedUp()
        {
            Answer("BIZC131201", "[personinfo]", "indi_id=880012|name=李四|birthday=1980-05-06", "[totalbizinfo]", "fee_year=1200.00");
            YbOperatorInfo person;
            YbTotalBizinfo total;
            Assert.Equal("读取成功", new YBFuntion().GetOperatorInfo("430102198005060011", "11", out person, out total));
            Assert.Equal("李四", person.Name);
            Assert.Equal(new DateTime(1980, 5, 6), person.Birthday);
            Assert.Equal("1200.00", total.Fee_year);
        }

        [Fact]
        public void ASettledOutpatientFeeIsCancelled()
        {
            Answer("BIZH131105");
            Assert.Equal("取消成功", new YBFuntion().CancelUpLoadOuFee("S900", "001", "张三", "880012"));
            Assert.Contains("|1|serial_no=S900", Received("BIZH131105"));

            Answer("BIZH131105", "refuse=已结账，不能撤销");
            Assert.Equal("已结账，不能撤销", new YBFuntion().CancelUpLoadOuFee("S900", "001", "张三", "880012"));
        }
    }
}
