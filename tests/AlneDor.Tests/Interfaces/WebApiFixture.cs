using System;
using System.IO;
using AlneDor.Config.Common;
using DrameTix.WebApi;
using Newtonsoft.Json;

namespace AlneDor.Tests.Interfaces
{
    /// <summary>
    /// 在测试进程里启动网站平台的替代服务（stubs/DrameTix.WebApi），端口取系统参数 WebIntfPort；
    /// 数据文件预置平台上已有的医生、患者与预约
    /// </summary>
    public class WebApiFixture : IDisposable
    {
        public readonly string DataFile = Path.Combine(Path.GetTempPath(), "webapi-" + Guid.NewGuid().ToString("N") + ".json");
        public readonly DateTime BookingDay = DateTime.Today.AddDays(3);
        readonly WebApiHost host;

        public WebApiFixture()
        {
            var data = new WebApiData { SmsCount = 5 };
            data.Users.Add(new WebUser { UserCode = "D001", Name = "王医生", LsRole = 1, Online = true });
            data.Users.Add(new WebUser { UserCode = "P001", Name = "李四", Sex = "M", Phone = "13800000001", BirthDate = new DateTime(1980, 5, 6), WxBound = true });
            data.Bookings.Add(new WebBooking { Id = 501, PatCode = "P001", PatName = "李四", DocCode = "D001", DocName = "王医生", Department = "口腔科", RegTime = BookingDay.AddHours(9), RegTimeSpan = "09:00-09:30", TimeSpanId = 3 });
            data.WxManagedClinics.Add("5,1");
            data.LastId = 1000;
            File.WriteAllText(DataFile, JsonConvert.SerializeObject(data));
            host = new WebApiHost(int.Parse(Utils.GetSystemSetting("WebIntfPort")), new WebApiStore(DataFile));
            host.Start();
        }

        public void Dispose()
        {
            host.Dispose();
            File.Delete(DataFile);
        }
    }
}
