using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Tests.OuClinic;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.Treatment
{
    /// <summary>
    /// 诊疗界面的工作中尚无测试的部分：门诊首页的以往病人与新病人提醒、命名版本诊疗的检查结果、诊疗的处方模板、质控项目、知情同意书模板、病历短语；
    /// 按界面的调用方式经客户端服务或代理与桥（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class TreatmentScreenJobTests
    {
        readonly ProxyFor_IOuClinicDiagnosisService clinic = new ProxyFor_IOuClinicDiagnosisService();
        readonly OuClinicScene s = new OuClinicScene();

        [Fact]
        public void TreatmentIndexListsThePastVisitsAndNamesTheItemsOfANewPatient()
        {
            OuHosInfo past = s.NewVisit(s.Patient, DateTime.Today.AddDays(-2));
            // 那天没来的预约不是就诊
            s.NewBooking(s.Patient, DateTime.Today.AddDays(-2).AddHours(9), 1);
            // 别的医生的、本医生在别的诊所的就诊不列
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID + 100000, RegTime = DateTime.Today.AddDays(-3) });
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = OuClinicScene.Add(new BsLocation { Code = OuClinicScene.Tag("L"), Name = OuClinicScene.Tag("别的诊所"), IsActive = true }).ID, DoctorId = s.Doctor.ID, RegTime = DateTime.Today.AddDays(-3) });
            // 作废了的就诊不列
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID, RegTime = DateTime.Today.AddDays(-4), IsCancel = 1 });
            // 本医生参与的别的医生的就诊列着
            OuHosInfo joined = OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID + 100000, Participants = s.Doctor.Name, RegTime = DateTime.Today.AddDays(-3) });
            OuRecipe recipe = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID });
            OuClinicScene.Add(new OuRecipeDtl { RecipeId = recipe.ID, MzRegId = s.Visit.ID, ItemName = "洁牙" });

            List<uspHisOuPatientQry> old = clinic.SearchOuPatientQryByDate(DateTime.Today.AddDays(-7), DateTime.Today, s.Doctor.ID, s.Location.ID, s.Doctor.Name);

            Assert.Equal(new[] { past.ID, joined.ID }, old.Select(t => t.ID).OrderBy(t => t).ToArray());
            Assert.Contains("洁牙", clinic.GetNewPatientItemName(s.Visit.ID));
            // 只列这次就诊的项目，不列病人其他就诊的
            OuRecipe pastRecipe = OuClinicScene.Add(new OuRecipe { MzRegId = past.ID, PatId = s.Patient.ID });
            OuClinicScene.Add(new OuRecipeDtl { RecipeId = pastRecipe.ID, MzRegId = past.ID, ItemName = "拔牙" });
            Assert.DoesNotContain("拔牙", clinic.GetNewPatientItemName(s.Visit.ID));
        }

        [Fact]
        public void NamedTreatmentPrintsTheCheckResultsOfTheVisitInItsCheckRoom()
        {
            int room = new Random().Next(100000, 999999);
            TjItemRecord record = OuClinicScene.Add(new TjItemRecord { PatID = s.Patient.ID, MzRegId = s.Visit.ID, TjLocationID = room, ItemName = "血常规", TjResult = "正常", IsApproval = true });
            OuClinicScene.Add(new TjItemRecord { PatID = s.Patient.ID, MzRegId = s.Visit.ID, TjLocationID = room + 1, ItemName = "尿常规", IsApproval = true });

            List<uspTjItemRecordResult> results = new ProxyFor_IOuPatientBusiness().GetTjItemRecordResultBY(s.Visit.ID, 30, "F", room);

            Assert.Equal(new[] { record.ID }, results.Select(t => t.ID).ToArray());
            Assert.True(results.Single().IsApproval);
        }

        [Fact]
        public void TreatmentListsThePrescriptionTemplatesOfTheClinicWithTheirItems()
        {
            int templateId = DBClientService.Add(new TmpRecipeEmr { TMPName = OuClinicScene.Tag("感冒"), LocationId = s.Location.ID, IsActive = true, LsOpenType = 1 });
            DBClientService.Add(new TmpRecipeEmr { TMPName = OuClinicScene.Tag("停用"), LocationId = s.Location.ID, IsActive = false });
            DBClientService.Add(new TmpRecipeEmrDtl { TmpRecipeEmrId = templateId, ItemID = 7, Dosage = 2 });

            List<TmpRecipeEmr> templates = DBClientService.GetList<TmpRecipeEmr>("(LocationId=@0 and IsActive) or (MemoOperID=@1 and IsActive and LocationId=@0)", new object[] { s.Location.ID, s.Doctor.ID });

            Assert.Equal(new[] { templateId }, templates.Select(t => t.ID).ToArray());
            Assert.Equal(7, DBClientService.GetList<TmpRecipeEmrDtl>("TmpRecipeEmrId=@0", templateId).Single().ItemID);
        }

        [Fact]
        public void QualityControlListsTheActiveItemsOfTheMachine()
        {
            int machine = new Random().Next(100000, 999999);
            BsTjItem item = OuClinicScene.Add(new BsTjItem { Code = OuClinicScene.Tag("Q"), Name = "血糖", CKMachineID = machine, ClassId = 130, IsActive = true });
            OuClinicScene.Add(new BsTjItem { Code = OuClinicScene.Tag("Q"), Name = "停用", CKMachineID = machine, ClassId = 130, IsActive = false });

            Assert.Equal(new[] { item.ID }, clinic.GetListbstjitem(machine, 130).Select(t => t.ID).ToArray());
        }

        [Fact]
        public void ConsentFormSavedAsTemplateIsListedUnderItsParentUntilDeleted()
        {
            int parentId = DBClientService.Add(new EmrTemplate { FileName = OuClinicScene.Tag("同意书"), ParentId = 0, IsActive = true });
            string fileName = OuClinicScene.Tag("拔牙同意书");
            byte[] content = { 7, 8, 9 };

            Assert.Equal(@"Emr\" + fileName + ".emt", CommonServices.SaveFileStream(fileName + ".emt", content));
            DBClientService.Add(new EmrTemplate { FileName = fileName, ParentId = parentId, IsActive = true, Code = DateTime.Now.ToString("yyyyMMddHHmmss") });

            EmrTemplate child = DBClientService.GetList<EmrTemplate>("ParentId =@0", parentId).Single();
            Assert.Equal(content, CommonServices.GetFileStream(child.FileName + ".emt"));
            child.IsModify = true;
            child.IsActive = false;
            Assert.True(DBClientService.Update(child));
            Assert.DoesNotContain(DBClientService.GetList<EmrTemplate>("ParentId =@0", parentId), t => t.IsActive);
        }

        [Fact]
        public void ConsentOnAFreshDatabaseListsACategoryToHoldTemplatesAndAPatientsFormIsReadBack()
        {
            // 知情同意列出的类别（起始数据），另存的模板在其下列出
            EmrTemplate category = DBClientService.GetList<EmrTemplate>("ParentId =@0", 0).First(t => t.FileName == "治疗知情同意书");
            // 同 FrmConsentDisplay.FileInfo：读得到类别的表单，另存的模板才记在该类别下
            Assert.NotNull(CommonServices.GetFileStream(category.FileName + ".emt"));
            string fileName = OuClinicScene.Tag("拔牙同意书");
            CommonServices.SaveFileStream(fileName + ".emt", new byte[] { 1, 2 });
            EmrTemplate template = new EmrTemplate { FileName = fileName, ParentId = category.ID, IsActive = true, Code = DateTime.Now.ToString("yyyyMMddHHmmss") };
            template.ID = DBClientService.Add(template);
            Assert.Contains(DBClientService.GetList<EmrTemplate>("ParentId =@0", category.ID).FindAll(t => t.IsActive), t => t.FileName == fileName);

            // 病人填好的同意书（保存病历）读回
            string record = @"MedicalRecord\" + s.Patient.ID + "_" + DateTime.Now.ToString("yyyy年MM月dd日_HH时mm分ss秒") + ".emt";
            CommonServices.SaveFileStream(record, new byte[] { 3, 4 });
            Assert.Equal(new byte[] { 3, 4 }, CommonServices.GetFileStream(record));

            // 同删除：类别下不留测试的模板
            template.IsModify = true;
            template.IsActive = false;
            DBClientService.Update(template);
        }

        [Fact]
        public void RecordPhrasesAreListedPerContentTypeAndDeletedWithTheirNode()
        {
            string typeName = OuClinicScene.Tag("短语");
            int typeId = DBClientService.Add(new ToothCaseContentType { Name = "主诉", TypeName = typeName });
            int nodeId = DBClientService.Add(new ToothCaseHistoryType { Name = OuClinicScene.Tag("牙体"), ParentId = 0 });
            DBClientService.Add(new ToothCaseContent { Name = "牙痛三天", ParentId = nodeId, TypeID = typeId });

            ToothCaseContentType type = DBClientService.GetList<ToothCaseContentType>("TypeName = @0", new object[] { typeName }).Single();
            Assert.Equal("牙痛三天", DBClientService.GetList<ToothCaseContent>("ParentId = @0 && TypeID = @1", new object[] { nodeId, type.ID }).Single().Name);

            DBClientService.Delete<ToothCaseContent>("t=>t.ParentId ==" + nodeId, new string[] { typeof(ToothCaseContent).Namespace });
            DBClientService.DeleteModelByID<ToothCaseHistoryType>(nodeId);

            Assert.Empty(DBClientService.GetList<ToothCaseContent>("ParentId = @0", nodeId));
            Assert.Null(DBClientService.GetModelByID<ToothCaseHistoryType>(nodeId));
        }
    }
}
