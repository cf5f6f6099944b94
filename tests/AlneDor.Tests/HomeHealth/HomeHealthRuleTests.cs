using System;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.HomeHealth;
using Xunit;

namespace AlneDor.Tests.HomeHealth
{
    /// <summary>
    /// 居家健康的规则与出错：修改与撤销订单、保存出错、转诊历史只含本病人且新的在前
    /// </summary>
    [Collection("Bridge")]
    public class HomeHealthRuleTests
    {
        readonly ProxyFor_IHomeHealthService homeHealth = new ProxyFor_IHomeHealthService();

        [Fact]
        public void EditedOrderKeepsItsRowAndCancelledOrderLeavesTheList()
        {
            OuOrderInfo order = HomeHealthScene.NewOrder();
            order.ID = (int)homeHealth.SaveOrderInfo(order).Returns;

            order.PatName = HomeHealthScene.Tag("改名");
            order.ServiceTime = DateTime.Today.AddDays(3);
            order.OrderStart = 2;
            Assert.Equal(1, homeHealth.SaveOrderInfo(order).ErrorCode);
            OuOrderInfo edited = homeHealth.GetOrderInfoList().Single(t => t.BillNo == order.BillNo);
            Assert.Equal(order.PatName, edited.PatName);
            Assert.Equal(order.ServiceTime, edited.ServiceTime);
            Assert.Equal(2, edited.OrderStart);

            order.IsActive = false;
            Assert.Equal(1, homeHealth.SaveOrderInfo(order).ErrorCode);
            Assert.DoesNotContain(homeHealth.GetOrderInfoList(), t => t.BillNo == order.BillNo);
            Assert.False(HomeHealthScene.Db.GetModelByID<OuOrderInfo>(order.ID).IsActive);
        }

        [Fact]
        public void SavingNoOrderReportsTheError()
        {
            ReturnValue result = homeHealth.SaveOrderInfo(null);

            Assert.Equal(-1, result.ErrorCode);
            Assert.False(string.IsNullOrEmpty(result.ErrorMsg));
        }

        [Fact]
        public void ReferralHistoryHoldsOnlyThePatientsReferralsNewestFirst()
        {
            HomeHealthScene s = new HomeHealthScene();
            HomeHealthScene other = new HomeHealthScene();
            YlReferralRecord older = HomeHealthScene.Add(new YlReferralRecord { PatId = s.Patient.ID, OperatorTime = DateTime.Now.AddDays(-2) });
            YlReferralRecord newer = HomeHealthScene.Add(new YlReferralRecord { PatId = s.Patient.ID, OperatorTime = DateTime.Now });
            HomeHealthScene.Add(new YlReferralRecord { PatId = other.Patient.ID, OperatorTime = DateTime.Now });
            // 最后录入、操作时间在两者之间、转诊开始日期最晚：排在中间（按操作时间，不按录入顺序或转诊日期）
            YlReferralRecord between = HomeHealthScene.Add(new YlReferralRecord { PatId = s.Patient.ID, OperatorTime = DateTime.Now.AddDays(-1), ReferralTimeBegin = DateTime.Today.AddDays(7) });

            Assert.Equal(new[] { newer.ID, between.ID, older.ID }, homeHealth.GetpReferralHistory(s.Current).Select(t => t.ID));
        }
    }
}
