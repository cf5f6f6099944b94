using System;
using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Tests.OuClinic;
using Xunit;

namespace AlneDor.Tests.Main
{
    /// <summary>
    /// 首页（HomePageViewModel）中尚无测试的查询：生日提醒。经代理与桥，按视图模型的调用方式（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class HomePageTests
    {
        [Fact]
        public void BirthdayReminderListsTheActivePatientsBornOnThisDay()
        {
            DateTime today = DBClientService.GetServerTime().Date;
            const int location = 7;
            BsPatient born = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("寿星"), IsActive = true, BirthDate = today.AddYears(-40), OperTime = today, LocationId = location });
            BsPatient binned = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("回收站"), IsActive = true, IsHide = true, BirthDate = today.AddYears(-30), OperTime = today, LocationId = location });
            BsPatient elsewhere = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("别的诊所"), IsActive = true, BirthDate = today.AddYears(-30), OperTime = today, LocationId = location + 1 });
            BsPatient other = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("非寿星"), IsActive = true, BirthDate = today.AddYears(-40).AddDays(1), OperTime = today, LocationId = location });
            BsPatient inactive = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("停用"), IsActive = false, BirthDate = today.AddYears(-20), OperTime = today, LocationId = location });

            List<BsPatient> list = DBClientService.GetList<BsPatient>("IsActive and !IsHide and LocationId == @2 and BirthDate.Month == @0 and BirthDate.Day == @1", today.Month, today.Day, location);

            Assert.Contains(list, t => t.ID == born.ID);
            Assert.DoesNotContain(list, t => t.ID == other.ID);
            Assert.DoesNotContain(list, t => t.ID == inactive.ID || t.ID == binned.ID || t.ID == elsewhere.ID);
        }
    }
}
