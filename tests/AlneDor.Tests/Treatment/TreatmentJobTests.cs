using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Tests.OuClinic;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.Treatment
{
    /// <summary>
    /// 诊疗各项工作：经代理与桥，按诊疗界面的调用方式调用门诊诊疗、门诊收费与门诊病人业务（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class TreatmentJobTests
    {
        readonly ProxyFor_IOuClinicDiagnosisService clinic = new ProxyFor_IOuClinicDiagnosisService();
        readonly ProxyFor_IOuChargeService charge = new ProxyFor_IOuChargeService();
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        TjItemRecord QcResult(int itemId, string result, DateTime time)
        {
            return OuClinicScene.Add(new TjItemRecord { PatID = s.Patient.ID, MzRegId = s.Visit.ID, ItemId = itemId, ItemName = "质控项目", TjResult = result, OperTime = time });
        }

        [Fact]
        public void QualityControlSearchGivesTheResultsWithMeanAndLimits()
        {
            int itemId = new Random().Next(100000, 999999);
            QcResult(itemId, "10", DateTime.Now.AddDays(-1));
            QcResult(itemId, "12", DateTime.Now);
            QcResult(itemId, "14", DateTime.Now);

            List<uspQCDetection> list = clinic.SearchQualityControl(DateTime.Today.AddDays(-1), DateTime.Today, s.Patient.ID, itemId, 0, 0, null);

            Assert.Equal(3, list.Count);
            Assert.All(list, t => Assert.Equal(12, t.Theaverage, 6));
            Assert.All(list, t => Assert.Equal(2, t.SD, 6));
            Assert.All(list, t => Assert.Equal(16, t.QCstandardadd2, 6));
            Assert.All(list, t => Assert.Equal(8, t.QCstandardremove2, 6));
            // 变异系数为标准差占均值的百分数（质控界面的靶值 CV 取它）
            Assert.All(list, t => Assert.Equal(2.0 / 12 * 100, t.CV, 6));
        }

        [Fact]
        public void QualityControlSearchLeavesOutOtherDaysAndOtherItems()
        {
            int itemId = new Random().Next(100000, 999999);
            QcResult(itemId, "10", DateTime.Now);
            QcResult(itemId, "11", DateTime.Now.AddDays(-5));
            QcResult(itemId + 1, "12", DateTime.Now);
            // 别的病人（非质控病人）同一项目的结果不算
            OuClinicScene.Add(new TjItemRecord { PatID = s.NewPatient().ID, MzRegId = s.Visit.ID, ItemId = itemId, ItemName = "质控项目", TjResult = "13", OperTime = DateTime.Now });

            List<uspQCDetection> list = clinic.SearchQualityControl(DateTime.Today, DateTime.Today, s.Patient.ID, itemId, 0, 0, "");

            Assert.Equal("10", list.Single().TjResult);
            Assert.Equal(0, list.Single().SD);
            // 选了质控标准（检验结果录入按组合项目写入）只列该标准的结果
            TjItemRecord std = OuClinicScene.Add(new TjItemRecord { PatID = s.Patient.ID, MzRegId = s.Visit.ID, ItemId = itemId, ItemName = "质控项目", TjResult = "15", OperTime = DateTime.Now, QCstandId = 2 });
            Assert.Equal("15", clinic.SearchQualityControl(std.OperTime.Date, std.OperTime.Date, s.Patient.ID, itemId, 0, 2, "").Single().TjResult);
        }

        [Fact]
        public void QualityControlResultsEditedOnTheChartAreSavedToTheRecords()
        {
            TjItemRecord record = QcResult(1, "10", DateTime.Now);

            var result = clinic.SaveQC(new List<uspQCDetection> { new uspQCDetection { TjItemRecordId = record.ID, TjResult = "10.5" } });

            Assert.Equal(0, result.ErrorCode);
            Assert.Equal("10.5", OuClinicScene.Reload<TjItemRecord>(record.ID).TjResult);
        }

        [Fact]
        public void QualityControlStandardsAreDeletedAndSavedInOneCall()
        {
            QCstandard old = OuClinicScene.Add(new QCstandard { QCCode = OuClinicScene.Tag("Q"), QCName = "旧标准" });
            QCstandard added = new QCstandard { QCCode = OuClinicScene.Tag("Q"), QCName = "新标准", CKMId = 3 };

            var result = clinic.SaveBsQCstandard(new List<QCstandard> { old }, new List<QCstandard> { added });

            Assert.Equal(0, result.ErrorCode);
            Assert.Null(OuClinicScene.Reload<QCstandard>(old.ID));
            Assert.Contains(OuClinicScene.Db.GetAllList<QCstandard>(), t => t.QCCode == added.QCCode && t.CKMId == 3);
        }

        [Fact]
        public void ReagentBatchesAreSavedForTheirStandard()
        {
            string lot = OuClinicScene.Tag("LOT");
            var batch = new QCReagentBatches { QCReagentlot = lot, QCReagentName = "试剂", QCstandId = 7, QCNum = 20, DueTime = DateTime.Today.AddMonths(6) };
            QCReagentBatches old = OuClinicScene.Add(new QCReagentBatches { QCReagentlot = OuClinicScene.Tag("LOT"), QCReagentName = "旧试剂", QCstandId = 7 });

            var result = clinic.SaveQCReagentBatches(new List<QCReagentBatches> { old }, new List<QCReagentBatches> { batch });

            Assert.Equal(0, result.ErrorCode);
            Assert.Null(OuClinicScene.Reload<QCReagentBatches>(old.ID));
            QCReagentBatches saved = OuClinicScene.Db.GetAllList<QCReagentBatches>().Single(t => t.QCReagentlot == lot);
            Assert.Equal(7, saved.QCstandId);
            Assert.Equal(20, saved.QCNum);
        }

        [Fact]
        public void DetectionItemsAreSavedAndListed()
        {
            string code = OuClinicScene.Tag("T");
            QCDetection old = OuClinicScene.Add(new QCDetection { TjItemCode = OuClinicScene.Tag("T"), QCstandId = 5, CkmId = 2 });

            var result = clinic.SaveQCDetection(new List<QCDetection> { old }, new List<QCDetection> { new QCDetection { TjItemCode = code, QCstandId = 5, CkmId = 2 } });

            Assert.Equal(0, result.ErrorCode);
            Assert.Null(OuClinicScene.Reload<QCDetection>(old.ID));
            QCDetection saved = clinic.GetQCDetection().Single(t => t.TjItemCode == code);
            Assert.Equal(5, saved.QCstandId);
        }

        [Fact]
        public void MedicalHistoryDeletionAlsoSavesTheRowsToSave()
        {
            MedicalHistory old = OuClinicScene.Add(new MedicalHistory { PatId = s.Patient.ID, MedicalTime = DateTime.Today.AddYears(-2) });

            var result = clinic.SaveMedicalHistory(new List<MedicalHistory> { old }, new List<MedicalHistory> { new MedicalHistory { PatId = s.Patient.ID, MedicalTime = DateTime.Today } });

            Assert.Equal(0, result.ErrorCode);
            Assert.Equal(DateTime.Today, OuClinicScene.Db.GetAllList<MedicalHistory>().Single(t => t.PatId == s.Patient.ID).MedicalTime);
        }

        [Fact]
        public void ElectronicRecordOfThePatientComesWithItsDetails()
        {
            ToothEmr older = OuClinicScene.Add(new ToothEmr { PatID = s.Patient.ID, MzRegId = s.Visit.ID - 1, MainInform = "旧主诉", OperTime = DateTime.Now.AddDays(-3) });
            ToothEmr emr = OuClinicScene.Add(new ToothEmr { PatID = s.Patient.ID, MzRegId = s.Visit.ID, MainInform = "牙痛三天", OperTime = DateTime.Now });
            OuClinicScene.Add(new ToothCheck { CaseID = emr.ID, PatId = s.Patient.ID, CheckCT = "叩痛" });

            List<UspMedicalRecord> records = charge.GetMyMedicalRecord(s.Patient.ID);

            Assert.Equal(new[] { emr.ID, older.ID }, records.Select(t => t.MainToothEmr.ID).ToArray());
            UspMedicalRecord current = records.Single(t => t.MainToothEmr.MzRegId == s.Visit.ID);
            Assert.Equal("牙痛三天", current.MainToothEmr.MainInform);
            Assert.Equal("叩痛", current.ChildToothCheck.Single().CheckCT);
            Assert.Empty(records.Single(t => t.MainToothEmr.ID == older.ID).ChildToothCheck);
        }

        [Fact]
        public void TreatmentRecordOfTheVisitIsLoaded()
        {
            AdEmr emr = OuClinicScene.Add(new AdEmr { PatID = s.Patient.ID, MzRegId = s.Visit.ID, Diagnosis = "头痛" });

            AdEmr loaded = clinic.LoadAllDocPatient(s.Visit.ID, s.Patient.ID, true);

            Assert.Equal(emr.ID, loaded.ID);
            Assert.Equal("头痛", loaded.Diagnosis);
        }

        [Fact]
        public void NewVisitWithoutRecordStartsFromTheLastRecordAsANewOne()
        {
            OuClinicScene.Add(new AdEmr { PatID = s.Patient.ID, MzRegId = s.Visit.ID, AllErgy = "青霉素" });
            OuHosInfo next = s.NewVisit(s.Patient, DateTime.Now);

            AdEmr loaded = clinic.LoadAllDocPatient(next.ID, s.Patient.ID, true);

            Assert.Equal(0, loaded.ID);
            Assert.Equal("青霉素", loaded.AllErgy);
        }

        [Fact]
        public void SimpleTreatmentSavesTheNewPatientAndVisit()
        {
            BsPatient newPatient = new BsPatient { Name = OuClinicScene.Tag("简易"), Sex = "M", Mobile = "13700000000" };
            OuHosInfo visit = new OuHosInfo { RegDept = s.Location.ID, DoctorId = s.Doctor.ID, RegTime = DateTime.Now };

            var result = business.SavePatAndHos(newPatient, visit, "host", "guid");

            Assert.Equal(0, result.ErrorCode);
            string[] values = (string[])result.Returns;
            OuHosInfo saved = OuClinicScene.Reload<OuHosInfo>(int.Parse(values[2]));
            Assert.Equal(int.Parse(values[0]), saved.PatId);
            Assert.Equal(newPatient.Name, OuClinicScene.Reload<BsPatient>(saved.PatId).Name);
        }
    }
}
