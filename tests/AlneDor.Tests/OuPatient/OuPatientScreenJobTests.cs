using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Parameter;
using AlneDor.Tests.OuClinic;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.OuPatient
{
    /// <summary>
    /// 门诊医生的界面（门诊工作首页、总检、健康顾问、既往病历）：经代理与桥，按视图模型的调用方式调用服务（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class OuPatientScreenJobTests
    {
        readonly ProxyFor_IOuChargeService charge = new ProxyFor_IOuChargeService();
        readonly ProxyFor_IOuClinicDiagnosisService clinic = new ProxyFor_IOuClinicDiagnosisService();
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        /// <summary>
        /// 总检（FrmTotalInspectionViewModel）：打开就诊时取各科室保存的小结，按科室排列
        /// </summary>
        [Fact]
        public void TotalCheckStartsFromTheDepartmentSummariesOfTheVisit()
        {
            BsTjLocation inner = OuClinicScene.Add(new BsTjLocation { Name = OuClinicScene.Tag("内科"), IsActive = true });
            BsTjLocation outer = OuClinicScene.Add(new BsTjLocation { Name = OuClinicScene.Tag("外科"), IsActive = true });
            business.SaveTjItemResult(s.Visit.ID, outer.ID, s.Patient.ID, new List<TjDisease>(), new List<TjItemRecord>(), new TjSummary { Summary = "外科未见异常", DoctorId = s.Doctor.ID }, new List<TjResultImage>());
            business.SaveTjItemResult(s.Visit.ID, inner.ID, s.Patient.ID, new List<TjDisease>(), new List<TjItemRecord>(), new TjSummary { Summary = "内科未见异常", DoctorId = s.Doctor.ID }, new List<TjResultImage>());

            List<TjSummary> summaries = business.GetTjSummaryByMzRegID(s.Visit.ID);

            Assert.Equal(new[] { "内科未见异常", "外科未见异常" }, summaries.Select(t => t.Summary));
        }

        /// <summary>
        /// 体检查询（门诊工作首页的“体检查询”，FrmPhysicalQueryViewModel）：本诊室有体检的就诊，按体检科室与项目名称查到
        /// </summary>
        [Fact]
        public void PhysicalQueryFindsCheckedVisitsByDepartmentAndItem()
        {
            BsTjLocation tjLocation = OuClinicScene.Add(new BsTjLocation { Name = OuClinicScene.Tag("检验科"), IsActive = true });
            OuHosInfo checkVisit = OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, Name = s.Patient.Name, RegDept = s.Location.ID, DoctorId = s.Doctor.ID, IsTj = true, RegTime = DateTime.Now, OperTime = DateTime.Now, AgeString = "29岁" });
            OuClinicScene.Add(new TjItemRecord { MzRegId = checkVisit.ID, PatID = s.Patient.ID, TjLocationID = tjLocation.ID, ItemName = "血常规", OperTime = DateTime.Now });
            OuRecipe recipe = OuClinicScene.Add(new OuRecipe { MzRegId = checkVisit.ID, PatId = s.Patient.ID, RecipeTime = DateTime.Now });
            OuClinicScene.Add(new OuRecipeDtl { RecipeId = recipe.ID, ItemName = "血常规" });
            var pm = new PMPatientQuery { LocationId = s.Location.ID, TjLocationId = tjLocation.ID, ItemName = "血常规" };

            uspPhysicalTestQuery found = clinic.SearchPhysicalTestQuery(pm).Single();

            Assert.Equal(checkVisit.ID, found.MZRegID);
            Assert.Equal(s.Patient.Name, found.PatName);
            // 年龄是就诊记下的
            Assert.Equal("29岁", found.Age);
            pm.ItemName = "尿常规";
            Assert.Empty(clinic.SearchPhysicalTestQuery(pm));
            // 别的诊室、别的体检科室查不到；放入回收站的就诊不列
            Assert.Empty(clinic.SearchPhysicalTestQuery(new PMPatientQuery { LocationId = s.Location.ID + 100000 }));
            Assert.Empty(clinic.SearchPhysicalTestQuery(new PMPatientQuery { LocationId = s.Location.ID, TjLocationId = tjLocation.ID + 100000 }));
            // 别的医生、别的日子、别的姓名查不到；作废的就诊不列
            Assert.Empty(clinic.SearchPhysicalTestQuery(new PMPatientQuery { LocationId = s.Location.ID, DoctorId = s.Doctor.ID + 100000 }));
            Assert.Empty(clinic.SearchPhysicalTestQuery(new PMPatientQuery { LocationId = s.Location.ID, StartTime = DateTime.Today.AddDays(-3), EndTime = DateTime.Today.AddDays(-2) }));
            Assert.Empty(clinic.SearchPhysicalTestQuery(new PMPatientQuery { LocationId = s.Location.ID, Name = "不符" }));
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == checkVisit.ID);
            Assert.Empty(clinic.SearchPhysicalTestQuery(new PMPatientQuery { LocationId = s.Location.ID }));
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 0, IsHide = true }, t => t.ID == checkVisit.ID);
            Assert.Empty(clinic.SearchPhysicalTestQuery(new PMPatientQuery { LocationId = s.Location.ID }));
        }

        /// <summary>
        /// 健康顾问的病人（FrmAdviserViewModel）：顾问本人的就诊，新的在前；给了顾问状态时只要该状态的
        /// </summary>
        [Fact]
        public void TheAdviserSeesHisVisitsAndCanFilterThemByStatus()
        {
            OuHosInfo first = OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, Name = s.Patient.Name, RegDept = s.Location.ID, AdviserID = s.Doctor.ID, AdviserStatus = 1, RegTime = DateTime.Now, OperTime = DateTime.Now });
            OuHosInfo second = OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, Name = s.Patient.Name, RegDept = s.Location.ID, AdviserID = s.Doctor.ID, AdviserStatus = 2, RegTime = DateTime.Now, OperTime = DateTime.Now });
            // 他在别的诊室的就诊不列
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, Name = s.Patient.Name, RegDept = OuClinicScene.Add(new BsLocation { Code = OuClinicScene.Tag("L"), Name = OuClinicScene.Tag("别的诊室"), IsActive = true }).ID, AdviserID = s.Doctor.ID, AdviserStatus = 1, RegTime = DateTime.Now, OperTime = DateTime.Now });
            // 放入回收站的就诊不列
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, Name = s.Patient.Name, RegDept = s.Location.ID, AdviserID = s.Doctor.ID, AdviserStatus = 1, IsHide = true, RegTime = DateTime.Now, OperTime = DateTime.Now });

            Assert.Equal(new[] { second.ID, first.ID }, business.GetAdviserList(s.Doctor.ID, s.Location.ID, 0).Select(t => t.ID));
            Assert.Equal(first.ID, business.GetAdviserList(s.Doctor.ID, s.Location.ID, 1).Single().ID);
        }

        /// <summary>
        /// 既往病历（FrmBeforeHistoryViewModel）：病人的病历主记录，再按病历取各项明细（诊断等）
        /// </summary>
        [Fact]
        public void BeforeHistoryListsThePatientsRecordsWithTheirDiagnoses()
        {
            ToothEmr emr = OuClinicScene.Add(new ToothEmr { PatID = s.Patient.ID, MzRegId = s.Visit.ID, MainInform = "牙痛三天", OperTime = DateTime.Now });
            OuClinicScene.Add(new ToothDiagnose { RecordId = emr.ID, Diagnose = "龋齿" });

            ToothEmr record = charge.GetBeforeHistory(s.Patient.ID).Single();

            Assert.Equal("牙痛三天", record.MainInform);
            Assert.Equal("龋齿", DBClientService.GetList<ToothDiagnose>("RecordId = @0", record.ID).Single().Diagnose);
        }

        /// <summary>
        /// 修改导检单（客人详情的体检情况，ModifyGuideTipsViewModel）：只列就诊的体检（特检）处方明细
        /// </summary>
        [Fact]
        public void GuideTipsListOnlyTheVisitsCheckItems()
        {
            OuRecipe check = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID, LsRepType = (int)AlneDor.Model.EnumDefine.EnumOuPatType.TeJin, RecipeTime = DateTime.Now });
            OuRecipe western = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID, RecipeTime = DateTime.Now });
            OuClinicScene.Add(new OuRecipeDtl { RecipeId = check.ID, ItemName = "血常规" });
            OuClinicScene.Add(new OuRecipeDtl { RecipeId = western.ID, ItemName = "阿莫西林" });

            Assert.Equal("血常规", business.GetTjOuRecipeDtl(s.Visit.ID).Single().ItemName);
        }
    }
}
