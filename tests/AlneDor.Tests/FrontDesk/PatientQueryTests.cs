using System;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Tests.OuClinic;
using Proxy_AlneDor.IBusiness.OuSystem;
using Xunit;

namespace AlneDor.Tests.FrontDesk
{
    /// <summary>
    /// 客人查询“基本信息”：按界面的条件查诊所的病人（经代理与桥，本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class PatientQueryTests
    {
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        [Fact]
        public void APatientIsFoundByCardAndBySexAndAgeRangeAtHisClinic()
        {
            BsPatient woman = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("客人"), CardNo = OuClinicScene.Tag("C"), Sex = "F", Age = 30, IsActive = true, LocationId = s.Location.ID, OperTime = DateTime.Now });
            BsPatient man = OuClinicScene.Add(new BsPatient { Name = OuClinicScene.Tag("客人"), CardNo = OuClinicScene.Tag("C"), Sex = "M", Age = 50, IsActive = true, LocationId = s.Location.ID, OperTime = DateTime.Now });

            Assert.Equal(new[] { woman.ID }, business.GetPatientList(new PMPatientQuery { CardNo = woman.CardNo, LocationId = s.Location.ID }).Select(t => t.ID).ToArray());
            var bySexAndAge = business.GetPatientList(new PMPatientQuery { Sex = "F", StartAge = 25, EndAge = 35, LocationId = s.Location.ID });
            Assert.Equal(woman.Name, bySexAndAge.Single(t => t.ID == woman.ID).Name);
            Assert.DoesNotContain(bySexAndAge, t => t.ID == man.ID);
        }
    }
}
