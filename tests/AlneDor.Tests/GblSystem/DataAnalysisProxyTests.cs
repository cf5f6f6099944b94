using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using Proxy_AlneDor.IServices.GblSystem;
using Xunit;

namespace AlneDor.Tests.GblSystem
{
    /// <summary>
    /// 数据分析：按诊所与期间运行的存储过程、日结、工作量、回访、库存报表，经代理与桥调用 DataAnalysis 与本机 MariaDB
    /// </summary>
    [Collection("Bridge")]
    public class DataAnalysisProxyTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);
        readonly ProxyFor_IDataAnalysis proxy = new ProxyFor_IDataAnalysis();
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly int locationId = new Random().Next(100000, int.MaxValue);

        int NewInvoice(DateTime time, bool isCancel = false, int location = 0)
        {
            return db.Add(new OuInvoice { LocationId = location == 0 ? locationId : location, InvoTime = time, IsCancel = isCancel, AmountPay = 10, FactGet = 10 });
        }

        int NewRegistration(int doctorId, DateTime time, bool isReturnVisit = false, int isCancel = 0, bool isHide = false)
        {
            return db.Add(new OuHosInfo { DoctorId = doctorId, RegDept = locationId, RegTime = time, IsReturnVisit = isReturnVisit, IsCancel = isCancel, IsHide = isHide, PatTypeId = 1 });
        }

        int NewDoctor(string name)
        {
            return db.Add(new BsUser { Code = "t", Name = name + tag, IsActive = true, LocationId = locationId });
        }

        [Fact]
        public void ChargeStatisticsOfTheClinicAndPeriodSumValidInvoiceLinesByFeeCategory()
        {
            int feeId = db.Add(new BsMzFeety { Code = tag, Name = "治疗" + tag, IsActive = true });
            int itemId = db.Add(new BsItem { Code = tag, Name = "洁牙", FeeMzId = feeId, IsActive = true });
            int first = NewInvoice(new DateTime(2032, 1, 1, 9, 0, 0));
            foreach (int invoId in new[] { first, NewInvoice(new DateTime(2032, 1, 31, 20, 0, 0)),
                                           NewInvoice(new DateTime(2032, 2, 1)), NewInvoice(new DateTime(2032, 1, 5), true), NewInvoice(new DateTime(2032, 1, 5), false, locationId + 1) })
                db.Add(new OuInvoiceDtl { InvoId = invoId, ItemId = itemId, Amount = 100, AmountPay = 90 });
            db.Add(new OuInvoiceDtl { InvoId = first, ItemId = itemId, Amount = 100, AmountPay = 90 }); // 同一张发票的两行同类明细：发票只算一张
            // 排序号相同的另一收费大类另列一行
            int examId = db.Add(new BsMzFeety { Code = tag, Name = "检查" + tag, IsActive = true });
            db.Add(new OuInvoiceDtl { InvoId = first, ItemId = db.Add(new BsItem { Code = tag, Name = "拍片", FeeMzId = examId, IsActive = true }), Amount = 40, AmountPay = 40 });
            var condition = new Hashtable { { "LocationId", locationId.ToString() }, { "EndTime", new DateTime(2032, 1, 31).ToString() }, { "BeginTime", new DateTime(2032, 1, 1).ToString() } };

            DataTable table = proxy.GetDataAnalysisInfoByProc("uspChargeStatistics", condition);

            Assert.Equal(new object[] { "治疗" + tag, "检查" + tag }, table.Rows.Cast<DataRow>().Select(r => r["FeeName"]).ToArray());
            DataRow row = table.Rows[0];
            Assert.Equal(2L, Convert.ToInt64(row["InvoiceCount"]));
            Assert.Equal(new[] { 300.0, 270.0 }, new[] { Convert.ToDouble(row["Amount"]), Convert.ToDouble(row["AmountPay"]) });
        }

        [Fact]
        public void AProcedureNameCarryingMoreSqlIsRefused()
        {
            Exception refused = Assert.ThrowsAny<Exception>(() => proxy.GetDataAnalysisInfoByProc("uspCNewReturnPat(NULL, NULL, NULL); select 1; #"));
            // 客户端得到的是服务端说明的原因（界面显示它），而非反射调用外层的异常
            Assert.Contains("无效的数据库对象名", refused.Message);
        }

        [Fact]
        public void ValuesGivenInOrderGoToTheProcedureParametersInOrderAndFillTheRowType()
        {
            int doctor = NewDoctor("医生");
            NewRegistration(doctor, new DateTime(2032, 3, 2));
            NewRegistration(doctor, new DateTime(2032, 3, 3), true);
            NewRegistration(doctor, new DateTime(2032, 3, 4), true);
            NewRegistration(doctor, new DateTime(2032, 3, 4), true, 1);
            NewRegistration(doctor, new DateTime(2032, 3, 4), true, 0, true);
            NewRegistration(0, new DateTime(2032, 3, 31, 15, 0, 0)); // 止日当天的挂号在内
            NewRegistration(doctor, new DateTime(2032, 4, 1)); // 期外

            List<ReceptionReport> rows = proxy.GetDataAnalysisInfoByProc<ReceptionReport>("uspCNewReturnPat", new DateTime(2032, 3, 1), new DateTime(2032, 3, 31), locationId);
            DataRow counts = proxy.GetDataAnalysisInfoByProc("uspCNewReturnPat", new DateTime(2032, 3, 1), new DateTime(2032, 3, 31), locationId).Rows[1];

            Assert.Equal(new[] { 0, doctor }, rows.Select(r => r.DoctorId).ToArray());
            ReceptionReport row = rows[1];
            Assert.Equal(doctor, row.DoctorId);
            Assert.Equal("医生" + tag, row.DoctorName);
            Assert.Equal(new[] { 1L, 2L }, new[] { Convert.ToInt64(counts["NewCount"]), Convert.ToInt64(counts["ReturnCount"]) });
        }

        [Fact]
        public void ChargeSummaryGivesOneRowADayAndPatientCategoriesCountRegistrations()
        {
            NewInvoice(new DateTime(2032, 4, 1, 8, 0, 0));
            NewInvoice(new DateTime(2032, 4, 1, 18, 0, 0));
            int discounted = NewInvoice(new DateTime(2032, 4, 2, 15, 0, 0)); // 止日当天的发票在内
            db.Update<OuInvoice>(new { FactGet = 8 }, t => t.ID == discounted);
            // 作废的、别的诊所的与期外的发票、挂号不计
            NewInvoice(new DateTime(2032, 4, 3, 12, 0, 0));
            NewRegistration(0, new DateTime(2032, 4, 3, 12, 0, 0));
            NewInvoice(new DateTime(2032, 3, 31, 23, 0, 0));
            NewRegistration(0, new DateTime(2032, 3, 31, 23, 0, 0));
            NewInvoice(new DateTime(2032, 4, 1, 9, 0, 0), true);
            NewInvoice(new DateTime(2032, 4, 2), false, locationId + 1);
            NewRegistration(NewDoctor("医生"), new DateTime(2032, 4, 2, 15, 0, 0)); // 止日当天的挂号在内
            NewRegistration(0, new DateTime(2032, 4, 1), false, 0, true);
            NewRegistration(0, new DateTime(2032, 4, 1), false, 1);
            db.Add(new OuHosInfo { RegDept = locationId + 1, RegTime = new DateTime(2032, 4, 1), PatTypeId = 1 });
            var condition = new Hashtable { { "BeginTime", "2032-04-01" }, { "EndTime", "2032-04-02" }, { "LocationId", locationId } };

            DataTable summary = proxy.GetDataAnalysisInfoByProc("uspChargeSummary", condition);
            DataTable categories = proxy.GetDataAnalysisInfoByProc("uspPatCategory", condition);

            Assert.Equal(new[] { 2L, 1L }, summary.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["InvoiceCount"])).ToArray());
            Assert.Equal(new[] { 20.0, 8.0 }, summary.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["FactGet"])).ToArray());
            Assert.Equal(new[] { 20.0, 10.0 }, summary.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["AmountPay"])).ToArray()); // AmountPay 列为发票 AmountPay 之和，不取 FactGet
            DataRow category = Assert.Single(categories.Rows.Cast<DataRow>());
            Assert.Equal(new object[] { 1L, "自费病人" }, new[] { Convert.ToInt64(category["RegCount"]), category["PatTypeName"] });
        }

        [Fact]
        public void DailyReportTotalsTheClinicsValidInvoicesOfTheDayByPayWayAndFeeCategory()
        {
            int feeId = db.Add(new BsMzFeety { Code = tag, Name = "检查" + tag, IsActive = true });
            int itemId = db.Add(new BsItem { Code = tag, Name = "拍片", FeeMzId = feeId, IsActive = true });
            int a = NewInvoice(new DateTime(2032, 5, 6, 9, 0, 0)), b = NewInvoice(new DateTime(2032, 5, 6, 16, 0, 0)), cancelled = NewInvoice(new DateTime(2032, 5, 6), true);
            db.Add(new OuInvoicePay { InvoId = a, PayWayName = "现金", Amount = 50 });
            db.Add(new OuInvoicePay { InvoId = b, PayWayName = "微信", Amount = 30 });
            db.Add(new OuInvoicePay { InvoId = b, PayWayName = "记账", Amount = 20 });
            db.Update<OuInvoice>(new { IsTally = true }, t => t.ID == b);
            // 已结账的记账计入
            int settled = NewInvoice(new DateTime(2032, 5, 6, 17, 0, 0));
            db.Add(new OuInvoicePay { InvoId = settled, PayWayName = "记账", Amount = 5 });
            db.Add(new OuInvoicePay { InvoId = cancelled, PayWayName = "现金", Amount = 999 });
            db.Add(new OuInvoiceDtl { InvoId = a, ItemId = itemId, Amount = 50 });
            db.Add(new OuInvoiceDtl { InvoId = b, ItemId = itemId, Amount = 30 });
            db.Add(new OuInvoiceDtl { InvoId = cancelled, ItemId = itemId, Amount = 999 });
            db.Add(new OuRecharge { LocationId = locationId, OperTime = new DateTime(2032, 5, 6, 10, 0, 0), PayWay = 1, Amount = 500 });
            // 别的诊所当日的与本诊所前一日、次日的发票、充值不计
            foreach (int other in new[] { NewInvoice(new DateTime(2032, 5, 6, 11, 0, 0), false, locationId + 1), NewInvoice(new DateTime(2032, 5, 7, 11, 0, 0)), NewInvoice(new DateTime(2032, 5, 5, 23, 0, 0)) })
            {
                db.Add(new OuInvoicePay { InvoId = other, PayWayName = "现金", Amount = 7 });
                db.Add(new OuInvoiceDtl { InvoId = other, ItemId = itemId, Amount = 7 });
            }
            db.Add(new OuRecharge { LocationId = locationId + 1, OperTime = new DateTime(2032, 5, 6, 11, 0, 0), PayWay = 1, Amount = 7 });
            db.Add(new OuRecharge { LocationId = locationId, OperTime = new DateTime(2032, 5, 7, 11, 0, 0), PayWay = 1, Amount = 7 });
            db.Add(new OuRecharge { LocationId = locationId, OperTime = new DateTime(2032, 5, 5, 23, 0, 0), PayWay = 1, Amount = 7 });

            PayWayAccountOfDaliyReport payWays = proxy.GetPayWayCountOfDaliyReport(locationId, new DateTime(2032, 5, 6, 23, 0, 0));
            List<InvItemOfDaliyReport> items = proxy.GetInvItemOfDaliyReport(locationId, new DateTime(2032, 5, 6));
            List<AncillaryRevenue> recharges = proxy.GetAncillaryRevenue(locationId, new DateTime(2032, 5, 6));

            Assert.Equal(3, payWays.InvoiceCount);
            Assert.Equal(85, payWays.TotalAmount);
            Assert.Equal("微信：30.00  现金：50.00  记账：25.00", payWays.PayWayAccount);
            Assert.Equal(80, Assert.Single(items).Amount);
            Assert.Equal(500, Assert.Single(recharges).Amount);
        }

        [Fact]
        public void ReceptionWorkloadCountsEachDoctorsValidRegistrationsOfTheClinic()
        {
            int a = NewDoctor("甲"), b = NewDoctor("乙");
            NewRegistration(a, new DateTime(2032, 6, 1));
            NewRegistration(a, new DateTime(2032, 6, 30, 23, 0, 0));
            NewRegistration(b, new DateTime(2032, 6, 2));
            NewRegistration(b, new DateTime(2032, 6, 2), false, 1);
            NewRegistration(b, new DateTime(2032, 5, 31, 23, 0, 0)); // 期前
            db.Add(new OuHosInfo { DoctorId = a, RegDept = locationId + 1, RegTime = new DateTime(2032, 6, 3), PatTypeId = 1 }); // 别的诊所

            List<ReceptionReport> rows = proxy.GetReceptionReport(locationId, new DateTime(2032, 6, 1), new DateTime(2032, 6, 30));

            Assert.Equal(new[] { 2, 1 }, rows.Select(t => t.ReceptionCount).ToArray());
            Assert.Equal("甲" + tag, rows[0].DoctorName);
        }

        [Fact]
        public void FollowUpsOfThePeriodCarryTheirRegistrationsClinicAndDoctor()
        {
            int doctor = NewDoctor("医生");
            int regId = NewRegistration(doctor, new DateTime(2032, 7, 1));
            db.Add(new FollowPatient { MzRegID = regId, PatientName = "随访" + tag, FollowTime = new DateTime(2032, 7, 2), IsHideIllness = true });
            db.Add(new FollowPatient { MzRegID = regId, PatientName = "已删" + tag, FollowTime = new DateTime(2032, 7, 2), IsDeleted = true });
            db.Add(new FollowPatient { MzRegID = regId, PatientName = "期外" + tag, FollowTime = new DateTime(2032, 7, 3) });
            db.Add(new FollowPatient { MzRegID = regId, PatientName = "期前" + tag, FollowTime = new DateTime(2032, 6, 30, 23, 0, 0) });
            int otherClinic = db.Add(new OuHosInfo { DoctorId = doctor, RegDept = locationId + 1, RegTime = new DateTime(2032, 7, 1), PatTypeId = 1 });
            db.Add(new FollowPatient { MzRegID = otherClinic, PatientName = "别所" + tag, FollowTime = new DateTime(2032, 7, 2) });

            List<uspFollowPatient> rows = proxy.GetFollowPatient(new DateTime(2032, 7, 1), new DateTime(2032, 7, 3), locationId);

            uspFollowPatient row = Assert.Single(rows);
            Assert.Equal("随访" + tag, row.PatientName);
            Assert.Equal(doctor, row.DoctorID);
            Assert.Equal(locationId, row.LocationID);
            Assert.True(row.IsHideIllness);
        }

        [Fact]
        public void AVisitInTheRecycleBinLeavesTheWorkloadAndItsFollowUps()
        {
            int doctor = NewDoctor("医生");
            NewRegistration(doctor, new DateTime(2032, 9, 1));
            int hidden = NewRegistration(doctor, new DateTime(2032, 9, 1), false, 0, true);
            db.Add(new FollowPatient { MzRegID = hidden, PatientName = "回收" + tag, FollowTime = new DateTime(2032, 9, 2) });
            db.Add(new FollowPatient { PatientName = "无就诊" + tag, FollowTime = new DateTime(2032, 9, 2) });

            Assert.Equal(1, Assert.Single(proxy.GetReceptionReport(locationId, new DateTime(2032, 9, 1), new DateTime(2032, 9, 1))).ReceptionCount);
            Assert.Equal(new[] { "无就诊" + tag }, proxy.GetFollowPatient(new DateTime(2032, 9, 2), new DateTime(2032, 9, 3), 0).Select(t => t.PatientName).Where(t => t != null && t.EndsWith(tag)));
        }

        [Fact]
        public void StockReportsSumOrListTheStockInAndOutOfThePeriodPerHouseAndItem()
        {
            int itemId = db.Add(new BsItem { Code = tag, Name = "麻药" + tag, IsActive = true });
            int houseId = locationId;
            foreach (var log in new[] { Tuple.Create(HuActTypeEnum.收入单据, 10.0), Tuple.Create(HuActTypeEnum.入库单, 5.0), Tuple.Create(HuActTypeEnum.出库单, -3.0), Tuple.Create(HuActTypeEnum.管理性支出, -1.0) })
                db.Add(new HuStoreLog { HouseId = houseId, ItemId = itemId, LsActType = (int)log.Item1, HappenNum = log.Item2, StockPrice = 2, HappenTime = new DateTime(2032, 8, 8), BillNo = tag });
            // 期前的入库不计
            db.Add(new HuStoreLog { HouseId = houseId, ItemId = itemId, LsActType = (int)HuActTypeEnum.入库单, HappenNum = 7, StockPrice = 2, HappenTime = new DateTime(2032, 7, 31, 23, 0, 0), BillNo = tag });
            DateTime begin = new DateTime(2032, 8, 1), end = new DateTime(2032, 8, 8);

            uspHuStore storeIn = proxy.GetHuStore(begin, end).Single(t => t.HouseId == houseId);
            uspHuOut storeOut = proxy.GetHuOut(begin, end).Single(t => t.HouseID == houseId);
            List<uspHuStore> inLines = proxy.GetHuStoreDetailed(begin, end).FindAll(t => t.HouseId == houseId);
            List<uspHuOut> outLines = proxy.GetHuOutDetailed(begin, end).FindAll(t => t.HouseID == houseId);
            uspStockOperStatist statist = proxy.GetStockOperStatist(begin, end).Single(t => t.HouseID == houseId);

            Assert.Equal(new[] { 15.0, 30.0 }, new[] { storeIn.Quantity, storeIn.Amount });
            Assert.Equal(new[] { 4.0, 8.0 }, new[] { storeOut.Quantity, storeOut.Amount });
            Assert.Equal(new[] { 10.0, 5.0 }, inLines.Select(t => t.Quantity).ToArray());
            Assert.Equal(new[] { 20.0, 10.0 }, inLines.Select(t => t.Amount).ToArray()); // 进价金额
            Assert.Equal(new[] { 3.0, 1.0 }, outLines.Select(t => t.Quantity).ToArray());
            Assert.Equal(new[] { 6.0, 2.0 }, outLines.Select(t => t.Amount).ToArray());
            Assert.Equal(new[] { 15.0, 4.0 }, new[] { statist.InQuantity, statist.OutQuantity });
        }
    }
}
