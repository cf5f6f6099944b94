using System;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using Xunit;
using YBInterface;

namespace AlneDor.Tests.Interfaces
{
    /// <summary>
    /// 医保操作类的工厂（071 YbFactory）：配置里没有接口类名时不给操作类（null），调用方据此跳过医保
    /// </summary>
    [Collection("Bridge")]
    public class YbFactoryTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);

        [Fact]
        public void AWardWhoseRouteNamesNoInterfaceGetsNoAdapter()
        {
            int location = new Random().Next(900000000, int.MaxValue);
            int id = DBClientService.Add(new BsYBRoute { LocationID = location, YBInterfaceName = " " });
            try
            {
                Assert.Null(YbFactory.Create(location));
            }
            finally
            {
                DBClientService.DeleteModelByID<BsYBRoute>(id);
            }
        }

        [Fact]
        public void ARefundUploadWithTheSharedFileSettingAndNoF3GetsNoAdapter()
        {
            GblSetting setting = db.Get<GblSetting>("KeyNum = @0", "IsChargeUseYbFileIsEqcual");
            string before = setting == null ? null : setting.SetValue;
            YbInterfaceTests.SetSetting(db, "IsChargeUseYbFileIsEqcual", "true");
            int group = DBClientService.Add(new BsTallyGroup { F2 = "XMYB", F3 = "", F4 = "012", IsActive = true });
            int type = DBClientService.Add(new BsTallyType { TallyGroupId = group, IsActive = true });
            try
            {
                Assert.Null(YbFactory.Create(type, 2));
            }
            finally
            {
                DBClientService.DeleteModelByID<BsTallyType>(type);
                DBClientService.DeleteModelByID<BsTallyGroup>(group);
                YbInterfaceTests.SetSetting(db, "IsChargeUseYbFileIsEqcual", before);
            }
        }
    }
}
