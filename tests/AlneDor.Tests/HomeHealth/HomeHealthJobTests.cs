using System;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.HomeHealth;
using Xunit;

namespace AlneDor.Tests.HomeHealth
{
    /// <summary>
    /// 居家健康各项工作：生活照护、订单管理，经代理与桥，按界面的调用方式（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class HomeHealthJobTests
    {
        readonly ProxyFor_IHomeHealthService homeHealth = new ProxyFor_IHomeHealthService();
        readonly HomeHealthScene s = new HomeHealthScene();

        [Fact]
        public void LifeServiceSavesTheServiceWithTheChosenCareItems()
        {
            BsItem[] chosen = { HomeHealthScene.Add(new BsItem { Name = HomeHealthScene.Tag("助浴"), IsActive = true }), HomeHealthScene.Add(new BsItem { Name = HomeHealthScene.Tag("陪护"), IsActive = true }) };
            DateTime now = DBClientService.GetServerTime();
            OuService service = new OuService { CreateDate = now, LocationId = 1, OuHosInfoId = s.Current.ID, UserId = 1, PatientId = s.Current.PatId, ServiceType = 2 };

            DBClientService.Commit(() =>
            {
                service.ID = DBClientService.Add(service);
                foreach (var item in chosen)
                {
                    DBClientService.Add(new OuServiceDtl { BsItemId = item.ID, OuHosInfoId = s.Current.ID, OuServiceId = service.ID });
                }
            });

            OuService saved = HomeHealthScene.Db.GetModelByID<OuService>(service.ID);
            Assert.Equal(s.Patient.ID, saved.PatientId);
            Assert.Equal(2, saved.ServiceType);
            Assert.Equal(chosen.Select(t => t.ID).OrderBy(t => t), HomeHealthScene.Db.GetList<OuServiceDtl>(t => t.OuServiceId == service.ID).Select(t => t.BsItemId).OrderBy(t => t));
        }

        [Fact]
        public void NewOrderIsSavedAndListed()
        {
            OuOrderInfo order = HomeHealthScene.NewOrder();
            // 补录上月的订单：列表仍要给出它，按服务日期查得到
            order.ServiceTime = DateTime.Today.AddDays(-40);

            ReturnValue result = homeHealth.SaveOrderInfo(order);

            Assert.Equal(1, result.ErrorCode);
            OuOrderInfo listed = homeHealth.GetOrderInfoList().Single(t => t.BillNo == order.BillNo);
            Assert.Equal((int)result.Returns, listed.ID);
            Assert.Equal(order.PatName, listed.PatName);
            Assert.Equal(order.ServiceTime, listed.ServiceTime);
        }
    }
}
