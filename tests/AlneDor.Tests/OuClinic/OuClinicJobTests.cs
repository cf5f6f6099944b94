using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.OuSystem;
using Xunit;

namespace AlneDor.Tests.OuClinic
{
    /// <summary>
    /// 门诊诊疗各项工作：经代理与桥，按界面的调用方式调用门诊诊疗、门诊病人服务与门诊病人业务（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class OuClinicJobTests
    {
        readonly ProxyFor_IOuClinicDiagnosisService clinic = new ProxyFor_IOuClinicDiagnosisService();
        readonly ProxyFor_IServicesOuPatient patient = new ProxyFor_IServicesOuPatient();
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly OuClinicScene s = new OuClinicScene();

        static PMTreatmentPlan NewPlan(uspHisOuPatientQry current)
        {
            return new PMTreatmentPlan
            {
                CurrentPatient = current,
                ademr = new AdEmr(),
                RecipeList = new List<OuRecipe>(),
                RecipeDtlList = new List<OuRecipeDtl>(),
                RecipeChinList = new List<OuRecipeChin>(),
                ExecuteList = new List<OuExecute>(),
                TjRecordList = new List<TjItemRecord>(),
                TjSummaryList = new List<TjSummary>(),
                DelRecipeChinIDs = new List<int>(),
                DelExecuteIDs = new List<int>()
            };
        }

        [Fact]
        public void PatientArchiveIsSavedWithANewCardNumberThatItKeepsAndFoundByIt()
        {
            // 网站建档的病人身份证号存在 IdCardNo：读身份证也找得到他
            string idCard = OuClinicScene.Tag("ID");
            var result = business.SaveBsPatient2(new BsPatient { Name = OuClinicScene.Tag("建档"), Sex = "M", Mobile = "13900000000", IdCardNo = idCard });

            Assert.Equal(0, result.ErrorCode);
            string[] values = (string[])result.Returns;
            Assert.False(string.IsNullOrEmpty(values[1]));
            BsPatient found = patient.SelectByCardNo(values[1], false).Single(t => t.ID == int.Parse(values[0]));
            Assert.True(found.IsActive);
            Assert.StartsWith("jd", found.PyCode);

            // 居民健康档案清空卡号框后保存：卡号不变；疾病史随之保存，再存时替换原有的
            found.CardNo = "";
            var diseases = new List<BsPatDisease> { new BsPatDisease { DhName = "高血压", DhDate = DateTime.Today } };
            Assert.Equal(0, business.SavePatientEx(found, diseases).ErrorCode);
            Assert.Equal(values[1], OuClinicScene.Reload<BsPatient>(found.ID).CardNo);
            Assert.Equal("高血压", OuClinicScene.Db.GetList<BsPatDisease>(t => t.Patid == found.ID).Single().DhName);
            Assert.Equal(0, business.SavePatientEx(found, diseases).ErrorCode);
            Assert.Single(OuClinicScene.Db.GetList<BsPatDisease>(t => t.Patid == found.ID));
            Assert.Equal(found.ID, patient.SelectByCardNo(idCard, true).Single().ID);
            // 删进回收站的病人按卡号查不到
            Assert.Equal(0, patient.DelectBsPatient(found.ID, s.Doctor.ID).ErrorCode);
            Assert.DoesNotContain(patient.SelectByCardNo(values[1], false), t => t.ID == found.ID);
        }

        [Fact]
        public void ANewPatientsCardNumberFollowsTheClinicsCardNumberRule()
        {
            int locationId = OuClinicScene.Add(new BsLocation { Name = OuClinicScene.Tag("诊所"), IsActive = true }).ID;
            OuClinicScene.Add(new SysSequenceConfig { SequenceName = "11", LocationId = locationId, CurrentValue = 0, ResetType = 1, SequenceLen = 8, DateFormat = "YY" });

            var result = business.SaveBsPatient2(new BsPatient { Name = OuClinicScene.Tag("建档"), Sex = "M", LocationId = locationId });

            Assert.Equal(DateTime.Today.ToString("yy") + "00000001", ((string[])result.Returns)[1]);
        }

        [Fact]
        public void ThePatientPhotoIsSavedToThePhotoTableAndDeletedWithAnEmptyOne()
        {
            s.Patient.Photo = new byte[] { 1, 2, 3 };
            Assert.Equal(0, business.SavePatientEx(s.Patient, null).ErrorCode);
            Assert.Equal(new byte[] { 1, 2, 3 }, OuClinicScene.Db.GetList<BsPatientPhoto>(t => t.PatientId == s.Patient.ID).Single().Photo);

            s.Patient.Photo = new byte[0];
            Assert.Equal(0, business.SavePatientEx(s.Patient, null).ErrorCode);
            Assert.Empty(OuClinicScene.Db.GetList<BsPatientPhoto>(t => t.PatientId == s.Patient.ID));
        }

        [Fact]
        public void RegistrationSavesPatientAndVisitForTheDoctorsList()
        {
            int patType = OuClinicScene.Add(new BsPatType { Name = OuClinicScene.Tag("类"), IsActive = true }).ID;
            BsPatient newPatient = new BsPatient { Name = OuClinicScene.Tag("挂号"), Sex = "F", PatTypeId = patType };
            // 挂号类别的费用标准：未给挂号费时按它与病人的类别取（别的病人类别、别的挂号类别的不取）
            int regType = OuClinicScene.Add(new BsRegType { Name = OuClinicScene.Tag("号"), IsActive = true }).ID;
            int otherRegType = OuClinicScene.Add(new BsRegType { Name = OuClinicScene.Tag("号"), IsActive = true }).ID;
            OuClinicScene.Add(new BsRegPatAmount { RegTypeID = otherRegType, PatTypeID = patType, RegFee = 30, DiagnoFee = 9 });
            OuClinicScene.Add(new BsRegPatAmount { RegTypeID = regType, PatTypeID = 0, RegFee = 20, DiagnoFee = 5 });
            BsRegPatAmount fee = OuClinicScene.Add(new BsRegPatAmount { RegTypeID = regType, PatTypeID = patType, RegFee = 8, DiagnoFee = 2 });
            OuHosInfo visit = new OuHosInfo { RegDept = s.Location.ID, DoctorId = s.Doctor.ID, RegTypeId = regType, RegTime = DateTime.Now };

            var result = business.SaveRegPatient(newPatient, visit);

            Assert.Equal(0, result.ErrorCode);
            // 服务端生成的档案号抄回调用方手里的病人
            Assert.False(string.IsNullOrEmpty(newPatient.CardNo));
            string[] values = (string[])result.Returns;
            Assert.Equal(OuClinicScene.Reload<BsPatient>(int.Parse(values[0])).CardNo, newPatient.CardNo);
            uspHisOuPatientQry qry = clinic.GetOuPatientQry(int.Parse(values[2]));
            Assert.Equal(newPatient.Name, qry.PatientName);
            Assert.Equal(s.Doctor.Name, qry.DoctorName);
            Assert.Equal(s.Location.Name, qry.LocationName);
            Assert.Equal(int.Parse(values[0]), qry.PatId);
            Assert.Equal(s.Location.ID, OuClinicScene.Reload<BsPatient>(qry.PatId).LocationId);
            Assert.Equal(2, qry.PatientStatus);
            Assert.False(string.IsNullOrEmpty(OuClinicScene.Reload<OuHosInfo>(qry.ID).MzRegNo));
            Assert.Equal(fee.RegFee, OuClinicScene.Reload<OuHosInfo>(qry.ID).RegFee);
            // 就诊记下病人的性别（短信的【客人性别】取它）
            Assert.Equal("F", OuClinicScene.Reload<OuHosInfo>(qry.ID).Sex);
        }

        [Fact]
        public void BookingShowsInTheCalendarAndIsFoundAsARepeat()
        {
            DateTime tomorrow = DateTime.Today.AddDays(1).AddHours(9);
            OuHosInfo booking = s.NewBooking(s.Patient, tomorrow, 3);
            // 所查日子之后的预约、放入回收站的预约不列
            s.NewBooking(s.Patient, tomorrow.AddDays(2), 3);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true, HideOperTime = DateTime.Now }, t => t.ID == s.NewBooking(s.Patient, tomorrow.AddHours(1), 5).ID);

            UspPreRegInfoQry info = clinic.GetPreRegInfoByDoctorIDTime(s.Doctor.ID, tomorrow.Date, tomorrow.Date.AddDays(1)).Single();

            Assert.Equal(booking.ID, info.ID);
            Assert.Equal(s.Patient.Name, info.PatName);
            Assert.Equal("09:00-09:30", info.PreRegTimeSpan);
            // 预约日历列出病人的手机（也按手机查）
            Assert.Equal(s.Patient.Mobile, info.Mobile);
            Assert.False(info.IsReg);
            // 医生预约界面列出当天的预约（9 点，不在零点）
            Assert.Equal(booking.ID, clinic.GetBookingPats(tomorrow, s.Doctor.ID).Single().ID);
            Assert.Equal(booking.ID, patient.CheckPatientRepeatBooking(s.Patient.ID, 3, s.Doctor.ID, tomorrow));
            // 同一医生同一天的别的时段不算重复
            Assert.Equal(0, patient.CheckPatientRepeatBooking(s.Patient.ID, 4, s.Doctor.ID, tomorrow));
            // 前一天同一时段的预约也不算重复
            Assert.Equal(0, patient.CheckPatientRepeatBooking(s.Patient.ID, 3, s.Doctor.ID, tomorrow.AddDays(-1)));
            // 到了的预约在日历上标为已到
            OuClinicScene.Db.Update<OuHosInfo>(new { RegTime = DateTime.Now }, t => t.ID == booking.ID);
            Assert.True(clinic.GetPreRegInfoByDoctorIDTime(s.Doctor.ID, tomorrow.Date, tomorrow.Date.AddDays(1)).Single().IsReg);
            // 取消了的预约不再算重复
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == booking.ID);
            Assert.Equal(0, patient.CheckPatientRepeatBooking(s.Patient.ID, 3, s.Doctor.ID, tomorrow));
        }

        [Fact]
        public void TodaysPatientListAndAllInformationWindowShowTheVisit()
        {
            uspHisOuPatientQry today = clinic.GetAllRegisterList(s.Location.ID, 0, true, "").Single();
            Assert.Equal(s.Visit.ID, today.ID);
            Assert.False(today.IsCharge);
            // 就诊记下的年龄（挂号那时的）先于病人档案的
            OuClinicScene.Db.Update<OuHosInfo>(new { AgeString = "29岁" }, t => t.ID == s.Visit.ID);
            Assert.Equal("29岁", clinic.GetOuPatientQry(s.Visit.ID).AgeString);

            Assert.Equal(s.Patient.ID, patient.GetUspBsPatient(s.Patient.ID, s.Location.ID).ID);
            Assert.Equal(s.Visit.ID, clinic.GetAllRegisterListByPatID(s.Patient.ID).Single().ID);
            Assert.Single(business.GetLstVistRecordByPatID(s.Patient.ID));
            // 病人在诊室最近的就诊：别的诊室更新的就诊不算
            BsLocation other = OuClinicScene.Add(new BsLocation { Code = OuClinicScene.Tag("L"), Name = OuClinicScene.Tag("别的诊室"), IsActive = true });
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, Name = s.Patient.Name, RegDept = other.ID, DoctorId = s.Doctor.ID, RegTime = DateTime.Now, OperTime = DateTime.Now });
            Assert.Equal(s.Visit.ID, business.GetOuHosInfoByID(s.Patient.ID, s.Location.ID).ID);
            // 取的是最近的一次
            BsPatient twice = s.NewPatient();
            OuHosInfo earliest = s.NewVisit(twice, DateTime.Today.AddDays(-10));
            OuHosInfo latest = s.NewVisit(twice, DateTime.Today.AddDays(-2));
            Assert.Equal(latest.ID, business.GetOuHosInfoByID(twice.ID, s.Location.ID).ID);
            // 到诊记录不列未到的预约
            s.NewBooking(twice, DateTime.Today.AddDays(2).AddHours(9), 1);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true }, t => t.ID == s.NewVisit(twice, DateTime.Today.AddDays(-5)).ID); // 回收站里的也不列
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == s.NewVisit(twice, DateTime.Today.AddDays(-4)).ID); // 作废的也不列
            Assert.Equal(new[] { latest.ID, earliest.ID }, business.GetLstVistRecordByPatID(twice.ID).Select(t => t.ID));
            // 作废了的就诊不在今日病人里
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCancel = 1 }, t => t.ID == s.Visit.ID);
            Assert.Empty(clinic.GetAllRegisterList(s.Location.ID, 0, true, ""));
            // 医生参与的别的医生的就诊也在他的今日病人里
            OuHosInfo joined = OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID + 100000, Participants = s.Doctor.Name, RegTime = DateTime.Now });
            // 别的医生的（他没参与的）就诊不在他的今日病人里
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID + 100000, RegTime = DateTime.Now });
            Assert.Equal(joined.ID, clinic.GetAllRegisterList(s.Location.ID, s.Doctor.ID, true, s.Doctor.Name).Single().ID);
        }

        [Fact]
        public void AVisitWhoseParticipantOnlyContainsTheDoctorsNameIsNotInHisList()
        {
            // 参与人是逗号分隔的人名，按整名比：名字里含着医生名字的别人不算他参与
            OuHosInfo joined = OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID + 100000, Participants = "张三," + s.Doctor.Name, RegTime = DateTime.Now });
            OuClinicScene.Add(new OuHosInfo { PatId = s.Patient.ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID + 100000, Participants = s.Doctor.Name + "丰", RegTime = DateTime.Now });
            Assert.Equal(new[] { s.Visit.ID, joined.ID }, clinic.GetAllRegisterList(s.Location.ID, s.Doctor.ID, true, s.Doctor.Name).Select(t => t.ID).OrderBy(t => t));
            Assert.Equal(new[] { s.Visit.ID, joined.ID }, clinic.SearchOuPatientQryByDate(DateTime.Today, DateTime.Today.AddDays(1), s.Doctor.ID, s.Location.ID, s.Doctor.Name).Select(t => t.ID).OrderBy(t => t));
        }

        [Fact]
        public void MedicalRecordIsSavedWithItsDiagnosesAndTemplateAdvice()
        {
            TjSuggestion template = OuClinicScene.Add(new TjSuggestion { Name = "龋齿", DiseaseCode = "K02", Suggestion = "定期复查", IsActive = true });
            uspHisOuPatientQry current = clinic.GetOuPatientQry(s.Visit.ID);
            var record = new OuMedicalRecord { MzRegId = s.Visit.ID, MainInform = "牙痛三天", TreatmentAdvise = "忌甜食", OnsetDate = DateTime.Today };
            var diagnoses = new List<OuDiagnosis>
            {
                new OuDiagnosis { TJSuggestionId = template.ID, DiseaseCode = "K02", DiseaseName = "龋齿" },
                new OuDiagnosis { DiseaseName = "牙龈炎" }
            };
            var vitals = new OuVitalSigns { PatId = s.Patient.ID, MzRegId = s.Visit.ID, Height = 170, Weight = 60 };

            var result = clinic.SaveTreatmentPlanForClinic(NewPlan(current), record, diagnoses, new List<int>(), vitals);

            Assert.Equal(0, result.ErrorCode);
            OuMedicalRecord saved = OuClinicScene.Db.Get<OuMedicalRecord>(t => t.MzRegId == s.Visit.ID);
            List<DiagnosisTempate> list = patient.GetDiagnosisList(saved.ID);
            Assert.Equal(new[] { 1, 2 }, list.Select(t => t.Index));
            Assert.Equal("定期复查", list[0].Opinion);
            Assert.Equal(template.ID, list[0].Id);
            Assert.Equal("牙龈炎", list[1].Name);
            Assert.Equal("牙痛三天", OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).MainInform);
            Assert.Equal("忌甜食", OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).TreatmentAdvise);
            // 就诊的身高取自体征
            Assert.Equal(170, OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).Height);

            // 再次保存：删去一条诊断，改体重
            OuVitalSigns savedVitals = OuClinicScene.Db.Get<OuVitalSigns>(t => t.MzRegId == s.Visit.ID);
            savedVitals.Weight = 65;
            int gum = OuClinicScene.Db.Get<OuDiagnosis>(t => t.MedicalRecordId == saved.ID && t.DiseaseName == "牙龈炎").ID;
            Assert.Equal(0, clinic.SaveTreatmentPlanForClinic(NewPlan(current), saved, new List<OuDiagnosis>(), new List<int> { gum }, savedVitals).ErrorCode);
            Assert.Equal("龋齿", patient.GetDiagnosisList(saved.ID).Single().Name);
            Assert.Equal(65, OuClinicScene.Reload<OuVitalSigns>(savedVitals.ID).Weight);
        }

        [Fact]
        public void PrescriptionIsSavedAndListedForTheCashierUntilCharged()
        {
            uspHisOuPatientQry current = clinic.GetOuPatientQry(s.Visit.ID);
            var lines = new List<UspToothChargeRecipeDtl>
            {
                new UspToothChargeRecipeDtl { Name = "补牙", ItemID = 1, Amount = 2, PriceDiag = 50 },
                new UspToothChargeRecipeDtl()
            };

            var result = clinic.SaveOuClinicDiagnosis(lines, current, s.Location.ID, 0, s.Doctor.ID, false);

            Assert.Equal(0, result.ErrorCode);
            UspOuRecipeDtl dtl = clinic.GetTreatmentPlanByHosID(s.Visit.ID).Single();
            Assert.Equal("补牙", dtl.ItemName);
            Assert.Equal((int)EnumOuPatType.MedicalFee, dtl.LsRepType);
            Assert.Single(clinic.GetTreatmentPlanByHosIDForCashier(s.Visit.ID));
            OuClinicScene.Db.Update<OuRecipeDtl>(new { IsCharged = true }, t => t.ID == dtl.ID);
            Assert.Empty(clinic.GetTreatmentPlanByHosIDForCashier(s.Visit.ID));
            Assert.True(clinic.GetTreatmentPlanByHosID(s.Visit.ID).Single().IsCharge);
            Assert.Equal(s.Location.ID, OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).DiagnDept);
        }

        [Fact]
        public void TreatmentPlanIsSavedAndMarksThePhysiotherapyVisit()
        {
            uspHisOuPatientQry current = clinic.GetOuPatientQry(s.Visit.ID);
            current.MainInform = "腰痛一周";
            current.Weight = 60;
            current.Height = 1.7;
            current.TreatmentAdvise = "热敷";
            // 个人史留空：存着的个人史不被清空
            OuClinicScene.Db.Update<BsPatient>(new { PersonHistory = "吸烟" }, t => t.ID == s.Patient.ID);
            current.PersonHistory = "";
            current.Sensitive = "青霉素";
            // 已收费的就诊又加了未收费的明细：回到收费处
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCharge = true }, t => t.ID == s.Visit.ID);
            // 未指定医生的就诊：门诊就诊保存时记作当前医生的（界面把 CurrentPatient.DoctorId 填成登录医生）
            OuClinicScene.Db.Update<OuHosInfo>(new { DoctorId = 0 }, t => t.ID == s.Visit.ID);
            PMTreatmentPlan plan = NewPlan(current);
            plan.ademr = new AdEmr { MzRegId = s.Visit.ID, PatID = s.Patient.ID, Diagnosis = "腰肌劳损" };
            plan.RecipeList.Add(new OuRecipe { LsRepType = (int)EnumOuPatType.BCTreatment, MzRegId = s.Visit.ID, PatId = s.Patient.ID, DoctorId = s.Doctor.ID });
            plan.RecipeDtlList.Add(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.BCTreatment, ItemName = "理疗", ItemId = 2, Totality = 1, UnitDiagId = 3 });

            var result = clinic.SaveTreatmentPlan(plan);

            Assert.Equal(0, result.ErrorCode);
            UspOuRecipeDtl loaded = clinic.GetTreatmentPlanByHosID(s.Visit.ID).Single(t => t.IsShow == (int)EnumIsShow.ShowData);
            Assert.Equal("理疗", loaded.ItemName);
            // 界面以 RecipeDtlId 认已存的明细
            Assert.Equal(loaded.ID, loaded.RecipeDtlId);
            Assert.Equal(3, loaded.UnitDiagID);
            UspOuRecipeDtl ll = clinic.GetLLOuRecipeDtl(s.Visit.ID, s.Doctor.ID).Single();
            Assert.Equal("理疗", ll.ItemName);
            Assert.Equal(ll.ID, ll.RecipeDtlId);
            OuHosInfo visit = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            Assert.True(visit.IsLL);
            Assert.Equal(s.Location.ID, visit.DiagnDept);
            Assert.Equal("腰痛一周", visit.MainInform);
            Assert.Equal(60, visit.Weight);
            Assert.Equal(1.7, visit.Height);
            Assert.Equal("热敷", visit.TreatmentAdvise);
            Assert.Equal(s.Doctor.ID, visit.DoctorId);
            // 咨询师界面的“已诊”
            Assert.Equal(3, visit.AdviserStatus);
            Assert.False(visit.IsCharge);
            Assert.Equal("吸烟", OuClinicScene.Reload<BsPatient>(s.Patient.ID).PersonHistory);
            // 新的治疗记录随方案加上
            Assert.Equal("腰肌劳损", clinic.LoadAllDocPatient(s.Visit.ID, s.Patient.ID, true).Diagnosis);

            // 中药处方：煎药信息挂在存下的处方上（门诊就诊再载入、药房发药按处方 ID 找它）
            PMTreatmentPlan herbPlan = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            string herbNum = OuClinicScene.Tag("C");
            var herb = new OuRecipe { LsRepType = (int)EnumOuPatType.ChineseMedicine, RecipeNum = herbNum, MzRegId = s.Visit.ID, PatId = s.Patient.ID, DoctorId = s.Doctor.ID };
            herbPlan.RecipeList.Add(herb);
            herbPlan.RecipeDtlList.Add(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.ChineseMedicine, RecipeNum = herbNum, ItemName = "当归", ItemId = 2, Totality = 1 });
            herbPlan.RecipeChinList.Add(new OuRecipeChin { RecipeNum = herbNum });
            Assert.Equal(0, clinic.SaveTreatmentPlan(herbPlan).ErrorCode);
            int herbId = OuClinicScene.Db.Get<OuRecipe>(t => t.RecipeNum == herbNum).ID;
            Assert.Equal(herbNum, OuClinicScene.Db.GetList<OuRecipeChin>(t => t.RecipeId == herbId).Single().RecipeNum);

            // 预约的病人：接诊时就诊时间取今天的预约开始时间（09:00）
            OuHosInfo booking = s.NewBooking(s.Patient, DateTime.Today, 1);
            DateTime day = DateTime.Today;
            Assert.Equal(0, clinic.SaveTreatmentPlan(NewPlan(clinic.GetOuPatientQry(booking.ID))).ErrorCode);
            Assert.InRange(OuClinicScene.Reload<OuHosInfo>(booking.ID).RegTime, day.AddHours(9), DateTime.Today.AddHours(9));
        }

        [Fact]
        public void TreatmentPlanGivesEachLineItsExecutionOrders()
        {
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            foreach (int type in new[] { (int)EnumOuPatType.MedicalFee, (int)EnumOuPatType.TeJin })
            {
                plan.RecipeList.Add(new OuRecipe { LsRepType = type, MzRegId = s.Visit.ID, PatId = s.Patient.ID, DoctorId = s.Doctor.ID });
                plan.RecipeDtlList.Add(new OuRecipeDtl { LsRepType = type, ItemName = "项目" + type, ItemId = 2, Totality = 2, SpecimenCode = "S1" });
            }
            plan.TjRecordList.Add(new TjItemRecord { MzRegId = s.Visit.ID, PatID = s.Patient.ID, ItemId = 2, ItemName = "项目3", OperTime = DateTime.Now });

            Assert.Equal(0, clinic.SaveTreatmentPlan(plan).ErrorCode);

            List<OuRecipeDtl> rows = clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true);
            Assert.Equal(new[] { "项目1", "项目1", "项目3" }, rows.Select(t => t.ItemName).OrderBy(t => t));
            Assert.DoesNotContain(rows, t => t.TypeTokenCode == "0");

            // 删去体检明细：它的体检记录一起删去
            PMTreatmentPlan del = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            del.DelRecipeDtlIDs.Add(rows.Single(t => t.ItemName == "项目3").RecipeDtlId);
            Assert.Equal(0, clinic.SaveTreatmentPlan(del).ErrorCode);
            Assert.Empty(OuClinicScene.Db.GetList<TjItemRecord>(t => t.MzRegId == s.Visit.ID));
        }

        [Fact]
        public void ALineRaisedAfterThePlanIsLoadedIsSavedWithAnotherOrder()
        {
            SaveFeeLine(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.MedicalFee, ItemName = "推拿", ItemId = 2, Totality = 1 });
            // 门诊就诊再加一次已存的项目：载入的明细（查询结果类）数量加一后保存
            UspOuRecipeDtl loaded = clinic.GetTreatmentPlanByHosID(s.Visit.ID).Single();
            loaded.Totality = 2;
            loaded.IsModify = true;
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            plan.RecipeList.Add(OuClinicScene.Reload<OuRecipe>(loaded.RecipeId));
            plan.RecipeDtlList.Add(loaded);

            Assert.Equal(0, clinic.SaveTreatmentPlan(plan).ErrorCode);
            Assert.Equal(2, clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true).Count);
        }

        [Fact]
        public void APartlyExecutedLineIsNotDeletedFromThePlan()
        {
            OuRecipeDtl dtl = SaveFeeLine(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.MedicalFee, ItemName = "推拿", ItemId = 2, Totality = 3 }).First();
            int executed = int.Parse(dtl.TypeTokenCode);
            OuClinicScene.Db.Update<BsExecutiveorder>(new { IsExecutive = true }, t => t.ID == executed);
            // 医嘱执行取消了另一次完成后，门诊就诊又能删这条明细：执行过的明细不能删，保存失败
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            plan.DelRecipeDtlIDs.Add(dtl.RecipeDtlId);

            Assert.Contains("已执行1次，不能删除", clinic.SaveTreatmentPlan(plan).ErrorMsg);
            Assert.Single(OuClinicScene.Db.GetList<BsExecutiveorder>(t => t.ID == executed));
        }

        /// <summary>
        /// 医生保存一张只有这条明细的治疗费处方，返回本次就诊待执行的医嘱行
        /// </summary>
        List<OuRecipeDtl> SaveFeeLine(OuRecipeDtl line)
        {
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            plan.RecipeList.Add(new OuRecipe { LsRepType = (int)EnumOuPatType.MedicalFee, MzRegId = s.Visit.ID, PatId = s.Patient.ID, DoctorId = s.Doctor.ID });
            plan.RecipeDtlList.Add(line);
            Assert.Equal(0, clinic.SaveTreatmentPlan(plan).ErrorCode);
            return clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true);
        }

        [Fact]
        public void SearchingByNameOrPhoneFiltersTheCurrentVisitOnly()
        {
            // 同一手机号的两位病人：女儿昨天挂号（疗程未完），母亲今天挂号；护士在女儿的就诊上按手机号查
            BsPatient daughter = s.NewPatient();
            OuHosInfo visit = s.NewVisit(daughter, DateTime.Now.AddDays(-1));
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(visit.ID));
            plan.RecipeList.Add(new OuRecipe { LsRepType = (int)EnumOuPatType.MedicalFee, MzRegId = visit.ID, PatId = daughter.ID, DoctorId = s.Doctor.ID });
            plan.RecipeDtlList.Add(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.MedicalFee, ItemName = "推拿", ItemId = 2, Totality = 1 });
            Assert.Equal(0, clinic.SaveTreatmentPlan(plan).ErrorCode);

            Assert.Equal("推拿", clinic.GetAllRecipeDtl(s.Location.ID, visit.ID, true, patPhone: "13800000000").Single().ItemName);
            Assert.Empty(clinic.GetAllRecipeDtl(s.Location.ID, visit.ID, true, patName: s.Patient.Name));
            Assert.Empty(clinic.GetAllRecipeDtl(s.Location.ID, visit.ID, true, patPhone: "13900000000"));
        }

        [Fact]
        public void TreatmentPlanGivesNoOrdersToAChargeInfoLine()
        {
            // 收费信息新加的明细已完成、没有医嘱；医生随后保存的方案带回该明细
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "挂号费", ItemID = 1, Amount = 2, PriceDiag = 10 } };
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            plan.RecipeList.Add(OuClinicScene.Db.GetList<OuRecipe>(t => t.MzRegId == s.Visit.ID).Single());
            plan.RecipeDtlList.AddRange(clinic.GetVisitOuRecipeDtl(s.Visit.ID));

            Assert.Equal(0, clinic.SaveTreatmentPlan(plan).ErrorCode);

            Assert.Empty(clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true));
        }

        [Fact]
        public void TheChargeInfoSavesItsOwnTreatmentLineAgainWithNoOrders()
        {
            // 收费信息所加的治疗费明细（完成、没有执行单）经医生的方案保存后带上处方类型，收费信息再保存
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "挂号费", ItemID = 1, Amount = 2, PriceDiag = 10 } };
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            OuRecipeDtl line = OuClinicScene.Db.GetList<OuRecipeDtl>(t => t.RecipeId == OuClinicScene.Db.GetList<OuRecipe>(r => r.MzRegId == s.Visit.ID).Single().ID).Single();
            OuClinicScene.Db.Update<OuRecipeDtl>(new { LsRepType = (int)EnumOuPatType.MedicalFee }, t => t.ID == line.ID);
            lines[0].RecipeId = line.RecipeId;
            lines[0].RecipeDtlId = line.ID;

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);

            Assert.Empty(OuClinicScene.Db.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == line.ID));
        }

        [Fact]
        public void SavingTheChargeInfoKeepsALoadedLineAndItsPendingOrder()
        {
            OuRecipeDtl dtl = SaveFeeLine(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.MedicalFee, ItemName = "推拿", ItemId = 2, Totality = 1 }).Single();
            // 收费信息界面载入该明细（带明细 ID），改数量为 2 后保存
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "推拿", ItemID = 2, Amount = 2, RecipeId = dtl.RecipeId, RecipeDtlId = dtl.RecipeDtlId } };

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);

            // 治疗费明细按数量各有一条待执行的医嘱
            List<OuRecipeDtl> pending = clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true);
            Assert.Equal(2, pending.Count);
            Assert.All(pending, t => { Assert.Equal(dtl.RecipeDtlId, t.RecipeDtlId); Assert.Equal(2, t.Totality); });
        }

        [Fact]
        public void LoweringALoadedLinesQuantityOnTheChargeInfoDropsItsSurplusPendingOrdersButNotItsExecutedOnes()
        {
            OuRecipeDtl dtl = SaveFeeLine(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.MedicalFee, ItemName = "推拿", ItemId = 2, Totality = 3 }).First();
            int executed = int.Parse(dtl.TypeTokenCode);
            OuClinicScene.Db.Update<BsExecutiveorder>(new { IsExecutive = true }, t => t.ID == executed);
            // 收费信息把数量从 3 改为 2：已执行的一条留下，待执行的只剩一条
            var lines = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "推拿", ItemID = 2, Amount = 2, RecipeId = dtl.RecipeId, RecipeDtlId = dtl.RecipeDtlId } };

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);

            Assert.Single(clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true));
            Assert.Equal(2, clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true, checkNoAttach: false).Count);
            Assert.False(OuClinicScene.Reload<OuRecipeDtl>(dtl.RecipeDtlId).IsAttach);

            // 删去这一行（另加一行针灸）：执行过的明细不能删，保存失败
            var others = new List<UspToothChargeRecipeDtl> { new UspToothChargeRecipeDtl { Name = "针灸", ItemID = 1, Amount = 1, RecipeId = dtl.RecipeId } };
            Assert.Contains("已执行1次，不能删除", clinic.SaveOuClinicDiagnosis(others, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorMsg);
            Assert.Equal(2, OuClinicScene.Reload<OuRecipeDtl>(dtl.RecipeDtlId).Totality);

            // 再改为 1：只剩已执行的一条，明细即执行完毕
            lines[0].Amount = 1;
            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);
            Assert.True(OuClinicScene.Reload<OuRecipeDtl>(dtl.RecipeDtlId).IsAttach);

            // 不能少于已执行的次数：保存失败，数量不变
            lines[0].Amount = 0;
            Assert.Contains("数量不能少于已执行次数", clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorMsg);
            Assert.Equal(1, OuClinicScene.Reload<OuRecipeDtl>(dtl.RecipeDtlId).Totality);
        }

        [Fact]
        public void SavingTheChargeInfoStoresTheAmountOfNewAndChangedLines()
        {
            OuRecipeDtl dtl = SaveFeeLine(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.MedicalFee, ItemName = "推拿", ItemId = 2, Totality = 1, PriceDiag = 50, Amount = 50 }).Single();
            // 载入的推拿改为 3，另加针灸 2 个，单价都是 50
            var lines = new List<UspToothChargeRecipeDtl>
            {
                new UspToothChargeRecipeDtl { Name = "推拿", ItemID = 2, Amount = 3, PriceDiag = 50, DiscDiag = 80, RecipeId = dtl.RecipeId, RecipeDtlId = dtl.RecipeDtlId },
                new UspToothChargeRecipeDtl { Name = "针灸", ItemID = 1, Amount = 2, PriceDiag = 50, DiscDiag = 90, Usage = "每日一次" }
            };

            Assert.Equal(0, clinic.SaveOuClinicDiagnosis(lines, clinic.GetOuPatientQry(s.Visit.ID), s.Location.ID, 0, s.Doctor.ID, false).ErrorCode);

            List<OuRecipeDtl> saved = OuClinicScene.Db.GetList<OuRecipeDtl>(t => t.RecipeId == dtl.RecipeId);
            Assert.Equal(150, saved.Single(t => t.ItemName == "推拿").Amount);
            Assert.Equal(100, saved.Single(t => t.ItemName == "针灸").Amount);
            // 折扣与用法（再载入时取自备注）随明细存下
            Assert.Equal(80, saved.Single(t => t.ItemName == "推拿").DiscDiag);
            Assert.Equal(90, saved.Single(t => t.ItemName == "针灸").DiscDiag);
            Assert.Equal("每日一次", saved.Single(t => t.ItemName == "针灸").Memo);
        }

        [Fact]
        public void BookingPlanGivesItsLinesExecutionOrdersAndLeavesTheVisitToCharge()
        {
            OuHosInfo booking = s.NewBooking(s.Patient, DateTime.Today, 1);
            // 库里的就诊已收费：方案有未收费明细时仍回到未收费
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCharge = true }, t => t.ID == booking.ID);
            OuHosInfo charged = OuClinicScene.Reload<OuHosInfo>(booking.ID);
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(booking.ID));
            plan.RecipeList.Add(new OuRecipe { LsRepType = (int)EnumOuPatType.TeJin, DoctorId = s.Doctor.ID });
            plan.RecipeDtlList.Add(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.TeJin, ItemName = "项目3", ItemId = 2, Totality = 1 });
            // 西药的明细进西药处方（各类明细进各自的处方）；体检项目的记录对上它的明细；科室小结记在这次就诊
            plan.RecipeList.Add(new OuRecipe { LsRepType = (int)EnumOuPatType.WesternMedicine, DoctorId = s.Doctor.ID });
            plan.RecipeDtlList.Add(new OuRecipeDtl { LsRepType = (int)EnumOuPatType.WesternMedicine, ItemName = "阿莫西林", ItemId = 3, Totality = 1 });
            plan.TjRecordList.Add(new TjItemRecord { ItemId = 2, ItemName = "项目3", OperTime = DateTime.Now });
            plan.TjSummaryList.Add(new TjSummary { TjLocationID = 1, Summary = OuClinicScene.Tag("预约小结"), OperTime = DateTime.Now });

            Assert.Equal(0, business.SavePatAndHos(OuClinicScene.Reload<BsPatient>(s.Patient.ID), charged, plan, "h", "ip").ErrorCode);

            List<OuRecipe> recipes = OuClinicScene.Db.GetList<OuRecipe>(t => t.MzRegId == booking.ID);
            Assert.Equal(2, recipes.Count);
            foreach (OuRecipe recipe in recipes)
                Assert.Equal(new[] { recipe.LsRepType }, OuClinicScene.Db.GetList<OuRecipeDtl>(t => t.RecipeId == recipe.ID).Select(t => t.LsRepType));
            int tjRecipe = recipes.Single(t => t.LsRepType == (int)EnumOuPatType.TeJin).ID;
            Assert.Equal(OuClinicScene.Db.Get<OuRecipeDtl>(t => t.RecipeId == tjRecipe).ID, OuClinicScene.Db.Get<TjItemRecord>(t => t.MzRegId == booking.ID).OuRecipeDtlID);
            Assert.Contains(OuClinicScene.Db.GetList<TjSummary>(t => t.MzRegId == booking.ID), t => t.Summary == plan.TjSummaryList[0].Summary);

            Assert.NotEqual("0", clinic.GetAllRecipeDtl(s.Location.ID, booking.ID, true).Single().TypeTokenCode);
            Assert.False(OuClinicScene.Reload<OuHosInfo>(booking.ID).IsCharge);
        }

        [Fact]
        public void TreatmentPlanSavesItsDepartmentSummaries()
        {
            PMTreatmentPlan plan = NewPlan(clinic.GetOuPatientQry(s.Visit.ID));
            plan.TjSummaryList.Add(new TjSummary { MzRegId = s.Visit.ID, PatID = s.Patient.ID, TjLocationID = 1, IsOver = true, Summary = "自动小结", OperTime = DateTime.Now });

            Assert.Equal(0, clinic.SaveTreatmentPlan(plan).ErrorCode);

            Assert.Equal("自动小结", OuClinicScene.Db.Get<TjSummary>(t => t.MzRegId == s.Visit.ID).Summary);
        }

        [Fact]
        public void HealthCheckResultsSummaryAndTotalCheckAreSaved()
        {
            BsTjLocation tjLocation = OuClinicScene.Add(new BsTjLocation { Name = OuClinicScene.Tag("内科"), IsActive = true });
            TjSuggestion disease = OuClinicScene.Add(new TjSuggestion { Name = "高血压", Suggestion = "低盐饮食", IsActive = true });
            TjItemRecord record = OuClinicScene.Add(new TjItemRecord { MzRegId = s.Visit.ID, PatID = s.Patient.ID, TjLocationID = tjLocation.ID, ItemName = "血压", OperTime = DateTime.Now });
            record.TjResult = "150/95";
            var summary = new TjSummary { Summary = "血压偏高", Suggestion = "复查", DoctorId = s.Doctor.ID, IsOver = true };

            var saved = business.SaveTjItemResult(s.Visit.ID, tjLocation.ID, s.Patient.ID, new List<TjDisease>(), new List<TjItemRecord> { record }, summary, new List<TjResultImage> { new TjResultImage() });

            Assert.Equal(0, saved.ErrorCode);
            Assert.NotNull(OuClinicScene.Db.Get<TjResultImage>(t => t.MzRegId == s.Visit.ID));
            // 别的科室后存的小结不算这条结果的
            OuClinicScene.Add(new TjSummary { MzRegId = s.Visit.ID, PatID = s.Patient.ID, TjLocationID = tjLocation.ID + 1, Summary = "别科小结", DoctorId = s.Doctor.ID });
            uspTjItemRecordResult result = business.GetTjItemRecordResult(s.Visit.ID).Single();
            Assert.Equal("150/95", result.TjResult);
            Assert.Equal("血压偏高", result.Summary);
            Assert.Equal(tjLocation.Name, result.TjLocationName);
            Assert.Equal(s.Doctor.Name, result.DoctorName);

            OuHosInfo visit = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            visit.IsTjOver = true;
            visit.ZjSummary = "注意血压";
            // 科室的疾病不随总检的疾病删去
            TjSuggestion roomFinding = OuClinicScene.Add(new TjSuggestion { Name = "脂肪肝", Suggestion = "少油", IsActive = true });
            TjDisease roomDisease = OuClinicScene.Add(new TjDisease { MzRegId = s.Visit.ID, PatID = s.Patient.ID, SID = roomFinding.ID, TjLocationID = tjLocation.ID });
            Assert.Equal(0, business.SaveTjTotalResult(visit, new List<TjDisease> { new TjDisease { SID = disease.ID } }).ErrorCode);
            Assert.NotNull(OuClinicScene.Reload<TjDisease>(roomDisease.ID));
            uspTjTotalSummary total = business.GetTjTotalSummary(s.Visit.ID);
            Assert.True(total.IsTjOver);
            Assert.Equal("高血压", total.TotalDiagnosis);
            Assert.Equal("低盐饮食", total.PreventingSuggestion);
            // 患者全部信息的体检记录只列有体检的就诊
            OuClinicScene.Db.Update<OuHosInfo>(new { IsTj = true }, t => t.ID == s.Visit.ID);
            s.NewVisit(s.Patient, DateTime.Now);
            Assert.Equal(new[] { s.Visit.ID }, business.GetTJRecordsByPatID(s.Patient.ID).Select(t => t.MZRegID));
        }

        /// <summary>
        /// 科室分检（FrmInputResultViewModel）：保存由读出的记录拼成的结果，记录的科室、处方明细与收费标志不变
        /// </summary>
        [Fact]
        public void SavingHealthCheckResultsKeepsTheRecordsLocationAndRecipeLine()
        {
            BsTjLocation tjLocation = OuClinicScene.Add(new BsTjLocation { Name = OuClinicScene.Tag("内科"), IsActive = true });
            TjItemRecord record = OuClinicScene.Add(new TjItemRecord { MzRegId = s.Visit.ID, PatID = s.Patient.ID, TjLocationID = tjLocation.ID, OuRecipeDtlID = 7, IsCharge = true, OperTime = DateTime.Now });
            uspTjItemRecord shown = business.GetTjItemRecordByLocationIDAndMzRegID(tjLocation.ID, s.Visit.ID, 30, "F").Single();
            var edited = new TjItemRecord { ID = shown.ID, TjItemCode = shown.ItemCode, TjResult = "120/80", OperTime = shown.OperTime, IsOver = true };

            Assert.Equal(0, business.SaveTjItemResult(s.Visit.ID, tjLocation.ID, s.Patient.ID, new List<TjDisease>(), new List<TjItemRecord> { edited }, new TjSummary(), new List<TjResultImage>()).ErrorCode);

            TjItemRecord stored = OuClinicScene.Reload<TjItemRecord>(record.ID);
            Assert.Equal("120/80", stored.TjResult);
            Assert.Equal(tjLocation.ID, stored.TjLocationID);
            Assert.Equal(7, stored.OuRecipeDtlID);
            Assert.True(stored.IsCharge);
            // 完成的标记随结果存下
            Assert.True(stored.IsOver);
        }

        /// <summary>
        /// 科室分检：开方时生成的体检记录不存项目名，列出时取体检项目的名称
        /// </summary>
        [Fact]
        public void HealthCheckRecordsWithoutANameShowTheirItemsName()
        {
            BsTjLocation tjLocation = OuClinicScene.Add(new BsTjLocation { Name = OuClinicScene.Tag("内科"), IsActive = true });
            BsTjItem item = OuClinicScene.Add(new BsTjItem { Code = OuClinicScene.Tag("T"), Name = "血压", IsActive = true, TjLocationID = tjLocation.ID });
            OuClinicScene.Add(new TjItemRecord { MzRegId = s.Visit.ID, PatID = s.Patient.ID, TjLocationID = tjLocation.ID, TjItemCode = item.Code, OperTime = DateTime.Now });
            // 别的科室的记录不列
            OuClinicScene.Add(new TjItemRecord { MzRegId = s.Visit.ID, PatID = s.Patient.ID, TjLocationID = tjLocation.ID + 1, ItemName = "尿常规", OperTime = DateTime.Now });

            uspTjItemRecord shown = business.GetTjItemRecordByLocationIDAndMzRegID(tjLocation.ID, s.Visit.ID, 30, "F").Single();

            Assert.Equal("血压", shown.ItemName);
        }

        /// <summary>
        /// 科室分检：用户没有体检科室（传 0）时，小结存在所选科室下，总检的诊断不删
        /// </summary>
        [Fact]
        public void HealthCheckSummaryWithoutTheUsersLocationIsFiledUnderThePickedOne()
        {
            BsTjLocation tjLocation = OuClinicScene.Add(new BsTjLocation { Name = OuClinicScene.Tag("内科"), IsActive = true });
            OuClinicScene.Add(new TjDisease { MzRegId = s.Visit.ID, PatID = s.Patient.ID, SID = 1, TjLocationID = 0 });

            // 界面按用户的科室（0）记下所加的疾病
            Assert.Equal(0, business.SaveTjItemResult(s.Visit.ID, 0, s.Patient.ID, new List<TjDisease> { new TjDisease { SID = 2, TjLocationID = 0 } }, new List<TjItemRecord>(), new TjSummary { TjLocationID = tjLocation.ID, Summary = "未见异常" }, new List<TjResultImage>()).ErrorCode);

            Assert.Equal(tjLocation.ID, business.GetTjSummaryByMzRegID(s.Visit.ID).Single().TjLocationID);
            Assert.NotNull(OuClinicScene.Db.Get<TjDisease>(t => t.MzRegId == s.Visit.ID && t.TjLocationID == 0));
            // 所加的疾病也记在选中的科室下，不成总检的疾病
            Assert.Equal(tjLocation.ID, OuClinicScene.Db.Get<TjDisease>(t => t.MzRegId == s.Visit.ID && t.SID == 2).TjLocationID);
        }

        [Fact]
        public void HealthCheckFormIsSavedWithHospitalStaysAndDrugs()
        {
            var plan = new PMHealthCheckPlan
            {
                HealthCheckBase = new OuHealthCheckBase { PatId = s.Patient.ID, MzRegId = s.Visit.ID },
                AuxiliaryCheck = new OuAuxiliaryCheck { PatId = s.Patient.ID, MzRegId = s.Visit.ID },
                HealthCheckHit = new OuHealthCheckHit { PatId = s.Patient.ID, MzRegId = s.Visit.ID },
                HealthCheckUse = new OuHealthCheckUse { PatId = s.Patient.ID, MzRegId = s.Visit.ID },
                Hospitalizations = new List<OuHospitalization> { new OuHospitalization { HospitalizationType = 1 } },
                UseDrugs = new List<OuUseDrug> { new OuUseDrug() },
                AntiHistories = new List<OuAntiHistory>()
            };

            var result = clinic.SaveHealthCheckData(plan);

            Assert.Equal(0, result.ErrorCode);
            OuHealthCheckHit hit = OuClinicScene.Db.Get<OuHealthCheckHit>(t => t.MzRegId == s.Visit.ID);
            OuHealthCheckUse use = OuClinicScene.Db.Get<OuHealthCheckUse>(t => t.MzRegId == s.Visit.ID);
            Assert.Single(OuClinicScene.Db.GetList<OuHospitalization>(t => t.HealthCheckHitId == hit.ID));
            Assert.Single(OuClinicScene.Db.GetList<OuUseDrug>(t => t.HealthCheckUseId == use.ID));
        }

        [Fact]
        public void ConsultationAppointmentIsSavedAndShownForTheAdviser()
        {
            DateTime about = DateTime.Today.AddHours(10);
            var counselor = new OuHealthCounselor { CardNo = s.Patient.CardNo, Content = "饮食咨询", AdviserId = s.Doctor.ID, LocationId = s.Location.ID, AboutTime = about, AboutStartTime = about, AboutEndTime = about.AddMinutes(30) };

            var result = business.SaveHealthCounselor(counselor);

            Assert.Equal(0, result.ErrorCode);
            int id = Convert.ToInt32(result.Returns);
            Assert.Equal("饮食咨询", business.GetHealthCounselorById(id).Content);
            // 别的顾问同一时间的预约不列
            OuClinicScene.Add(new OuHealthCounselor { CardNo = s.Patient.CardNo, Content = "别的顾问", AdviserId = s.Doctor.ID + 100000, LocationId = s.Location.ID, AboutTime = about, AboutStartTime = about, AboutEndTime = about.AddMinutes(30) });
            // 他明天的预约不列在今天
            OuClinicScene.Add(new OuHealthCounselor { CardNo = s.Patient.CardNo, Content = "明天", AdviserId = s.Doctor.ID, LocationId = s.Location.ID, AboutTime = about.AddDays(1), AboutStartTime = about.AddDays(1), AboutEndTime = about.AddDays(1).AddMinutes(30) });
            // 他在别的诊室同一时间的预约不列在本诊室
            OuClinicScene.Add(new OuHealthCounselor { CardNo = s.Patient.CardNo, Content = "别的诊室", AdviserId = s.Doctor.ID, LocationId = OuClinicScene.Add(new BsLocation { Code = OuClinicScene.Tag("L"), Name = OuClinicScene.Tag("别的诊室"), IsActive = true }).ID, AboutTime = about, AboutStartTime = about, AboutEndTime = about.AddMinutes(30) });
            uspOuHosInfoEx shown = business.GetLstOuHosInfoExOfHealth(s.Location.ID, s.Doctor.ID, about, about).Single();
            Assert.Equal(s.Patient.Name, shown.PatientName);
            Assert.Equal("10:00", shown.TimeBegin);
        }

        [Fact]
        public void FollowUpIsListedUntilDone()
        {
            FollowPatient follow = OuClinicScene.Add(new FollowPatient { PatID = s.Patient.ID, MzRegID = s.Visit.ID, OperID = s.Doctor.ID, FollowTime = DateTime.Today, FollowStatus = (int)EnumFollowStatus.Appointment, FollowType = (int)EnumFollowType.Other, FollowContent = "术后回访", PatientName = "改名前" });
            OuHosInfo binned = s.NewVisit(s.Patient, DateTime.Now);
            FollowPatient binnedFollow = OuClinicScene.Add(new FollowPatient { PatID = s.Patient.ID, MzRegID = binned.ID, OperID = s.Doctor.ID, FollowTime = DateTime.Today, FollowStatus = (int)EnumFollowStatus.Appointment, FollowType = (int)EnumFollowType.Other });
            OuClinicScene.Db.Update<OuHosInfo>(new { IsHide = true }, t => t.ID == binned.ID); // 放入回收站的就诊，其回访不再列出

            FollowPatient due = clinic.GetNoFollowPatientList(s.Doctor.ID).Single();
            Assert.Equal(new object[] { follow.ID, s.Patient.Name }, new object[] { due.ID, due.PatientName });
            // 回访管理界面的默认条件：状态与类型都为“--全部--”（-1、0）；按病人现在的姓名查得到改名前建的回访
            uspFollowPatient listed = business.GetFollowPatientList(DateTime.Today, DateTime.Today, -1, 0, s.Patient.Name, s.Location.ID).Single(t => t.ID == follow.ID);
            Assert.Equal(s.Patient.Name, listed.PatientName);
            Assert.Equal(s.Doctor.ID, listed.DoctorID);
            Assert.DoesNotContain(business.GetFollowPatientList(DateTime.Today, DateTime.Today, -1, 0, "", s.Location.ID), t => t.ID == binnedFollow.ID);
            // 按状态查：只列该状态的回访
            Assert.Contains(business.GetFollowPatientList(DateTime.Today, DateTime.Today, (int)EnumFollowStatus.Appointment, 0, s.Patient.Name, s.Location.ID), t => t.ID == follow.ID);
            Assert.DoesNotContain(business.GetFollowPatientList(DateTime.Today, DateTime.Today, (int)EnumFollowStatus.Backfeed, 0, s.Patient.Name, s.Location.ID), t => t.ID == follow.ID);
            // 已删除的回访不列；别的诊所就诊的回访不列在本诊所
            FollowPatient deleted = OuClinicScene.Add(new FollowPatient { PatID = s.Patient.ID, MzRegID = s.Visit.ID, OperID = s.Doctor.ID, FollowTime = DateTime.Today, FollowStatus = (int)EnumFollowStatus.Appointment, FollowType = (int)EnumFollowType.Other, IsDeleted = true });
            OuClinicScene other = new OuClinicScene();
            FollowPatient elsewhere = OuClinicScene.Add(new FollowPatient { PatID = other.Patient.ID, MzRegID = other.Visit.ID, OperID = other.Doctor.ID, FollowTime = DateTime.Today, FollowStatus = (int)EnumFollowStatus.Appointment, FollowType = (int)EnumFollowType.Other });
            Assert.DoesNotContain(business.SearchFollowPatientList(DateTime.Today, DateTime.Today, 3, 2, s.Patient.ID, "", s.Location.ID), t => t.ID == deleted.ID);
            Assert.DoesNotContain(business.GetFollowPatientList(DateTime.Today, DateTime.Today, -1, 0, "", s.Location.ID), t => t.ID == deleted.ID);
            // 按别的姓名查不到他的回访
            Assert.DoesNotContain(business.GetFollowPatientList(DateTime.Today, DateTime.Today, -1, 0, OuClinicScene.Tag("无此人"), s.Location.ID), t => t.ID == follow.ID);
            // 患者全部信息的回访记录也不列已删除的
            Assert.DoesNotContain(clinic.GetFollowPatientQry(s.Patient.ID), t => t.ID == deleted.ID);
            // 也不列别的病人的
            Assert.DoesNotContain(clinic.GetFollowPatientQry(s.Patient.ID), t => t.ID == elsewhere.ID);
            Assert.DoesNotContain(business.GetFollowPatientList(DateTime.Today, DateTime.Today, -1, 0, "", s.Location.ID), t => t.ID == elsewhere.ID);
            Assert.DoesNotContain(business.SearchFollowPatientList(DateTime.Today, DateTime.Today, 3, 2, 0, "", s.Location.ID), t => t.ID == elsewhere.ID);
            // 按状态查：他没有已回访的回访
            Assert.Empty(business.SearchFollowPatientList(DateTime.Today, DateTime.Today, (int)EnumFollowStatus.Backfeed, 2, s.Patient.ID, "", s.Location.ID));
            // 按病人查：本诊所别的病人的回访不列
            BsPatient another = s.NewPatient();
            OuClinicScene.Add(new FollowPatient { PatID = another.ID, MzRegID = s.NewVisit(another, DateTime.Now).ID, OperID = s.Doctor.ID, FollowTime = DateTime.Today, FollowStatus = (int)EnumFollowStatus.Backfeed, FollowType = (int)EnumFollowType.Other });
            Assert.Equal(s.Patient.Name, business.SearchFollowPatientList(DateTime.Today, DateTime.Today, 3, 2, s.Patient.ID, "", s.Location.ID).Single().PatientName);

            OuClinicScene.Db.Update<FollowPatient>(new { FollowStatus = (int)EnumFollowStatus.Backfeed }, t => t.ID == follow.ID);
            Assert.Empty(clinic.GetNoFollowPatientList(s.Doctor.ID));
            // 别人为本医生的就诊建的回访也列给他；明天才到期的还不列
            FollowPatient byOther = OuClinicScene.Add(new FollowPatient { PatID = s.Patient.ID, MzRegID = s.Visit.ID, OperID = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = OuClinicScene.Tag("别的医生"), IsActive = true }).ID, FollowTime = DateTime.Today, FollowStatus = (int)EnumFollowStatus.Appointment, FollowType = (int)EnumFollowType.Other });
            FollowPatient tomorrow = OuClinicScene.Add(new FollowPatient { PatID = s.Patient.ID, MzRegID = s.Visit.ID, OperID = s.Doctor.ID, FollowTime = DateTime.Today.AddDays(1), FollowStatus = (int)EnumFollowStatus.Appointment, FollowType = (int)EnumFollowType.Other });
            // 回访管理按今天查也不列明天的
            Assert.DoesNotContain(business.GetFollowPatientList(DateTime.Today, DateTime.Today, -1, 0, "", s.Location.ID), t => t.ID == tomorrow.ID);
            Assert.DoesNotContain(business.SearchFollowPatientList(DateTime.Today, DateTime.Today, 3, 2, s.Patient.ID, "", s.Location.ID), t => t.ID == tomorrow.ID);
            Assert.Equal(byOther.ID, clinic.GetNoFollowPatientList(s.Doctor.ID).Single().ID);
            // 隐私病人的回访带着标记（界面按它对没有查看隐私病情权限的人隐去）
            OuClinicScene.Db.Update<BsPatient>(new { IsHideIllness = true }, t => t.ID == s.Patient.ID);
            Assert.True(clinic.GetNoFollowPatientList(s.Doctor.ID).Single().IsHideIllness);
            // 他为别的医生的就诊建的回访也列给他
            FollowPatient forOther = OuClinicScene.Add(new FollowPatient { PatID = other.Patient.ID, MzRegID = other.Visit.ID, OperID = s.Doctor.ID, FollowTime = DateTime.Today, FollowStatus = (int)EnumFollowStatus.Appointment, FollowType = (int)EnumFollowType.Other });
            Assert.Contains(clinic.GetNoFollowPatientList(s.Doctor.ID), t => t.ID == forOther.ID);
        }

        [Fact]
        public void NurseStationCallsThePatientAndCancelsTheCall()
        {
            // 已收费或已接诊的就诊不在候诊病人中
            OuHosInfo paid = s.NewVisit(s.NewPatient(), DateTime.Now);
            OuClinicScene.Db.Update<OuHosInfo>(new { IsCharge = true }, t => t.ID == paid.ID);
            OuHosInfo seen = s.NewVisit(s.NewPatient(), DateTime.Now);
            OuClinicScene.Db.Update<OuHosInfo>(new { DiagnDept = s.Location.ID }, t => t.ID == seen.ID);
            // 别的医生的候诊病人不列给本医生
            OuClinicScene.Add(new OuHosInfo { PatId = s.NewPatient().ID, RegDept = s.Location.ID, DoctorId = s.Doctor.ID + 100000, RegTime = DateTime.Now, OperTime = DateTime.Now });
            // 本医生在别的诊室的候诊病人不列在本诊室
            OuClinicScene.Add(new OuHosInfo { PatId = s.NewPatient().ID, RegDept = OuClinicScene.Add(new BsLocation { Code = OuClinicScene.Tag("L"), Name = OuClinicScene.Tag("别的诊室"), IsActive = true }).ID, DoctorId = s.Doctor.ID, RegTime = DateTime.Now, OperTime = DateTime.Now });
            // 后到的病人排在先到的后面（医生端候诊列表照此顺序显示）
            OuHosInfo earlier = s.NewVisit(s.NewPatient(), s.Visit.RegTime.Date);
            Assert.Equal(new[] { earlier.ID, s.Visit.ID }, business.GetLstQueueSystem(s.Location.ID, DateTime.Today, DateTime.Today, s.Doctor.ID).Select(t => t.MzRegID));
            OuHosInfo visit = OuClinicScene.Reload<OuHosInfo>(s.Visit.ID);
            visit.IsVoice = true;
            visit.ZjOperTime = DateTime.Now.AddSeconds(60);
            // 界面以所选诊室（楼层）的 ID 为叫号记录的 Floor
            Func<int> newFloor = () => OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("F"), Name = OuClinicScene.Tag("诊室"), IsActive = true }).ID;
            var call = new QuerySystem { MzregId = visit.ID, Name = s.Patient.Name, DoctorId = s.Doctor.ID, DoctorName = s.Doctor.Name, Floor = newFloor() };

            // 已播报（停用）的叫号不再列出
            OuClinicScene.Add(new QuerySystem { MzregId = visit.ID, Name = s.Patient.Name, DoctorId = s.Doctor.ID, IsActive = false, OperTime = DateTime.Now });
            Assert.Equal(0, business.VoiceQueueSystem(visit, call).ErrorCode);
            QuerySystem saved = business.GetLstQueueSystemx(0, s.Doctor.ID).Single();
            // 按所选诊室（楼层）查：别的诊室的叫号记录不列
            Assert.Equal(saved.ID, business.GetLstQueueSystemx(call.Floor, s.Doctor.ID).Single().ID);
            Assert.Empty(business.GetLstQueueSystemx(newFloor(), s.Doctor.ID));
            Assert.False(business.GetIsCanAddQuerySystem());

            Assert.Equal(0, business.DeleteQueueSystem(saved).ErrorCode);
            Assert.Empty(business.GetLstQueueSystemx(0, s.Doctor.ID));
            Assert.False(OuClinicScene.Reload<OuHosInfo>(s.Visit.ID).IsVoice);
            // 叫号时间已过的就诊不挡下一次叫号
            OuClinicScene.Db.Update<OuHosInfo>(new { IsVoice = true, ZjOperTime = DateTime.Now.AddMinutes(-1) }, t => t.ID == s.Visit.ID);
            Assert.True(business.GetIsCanAddQuerySystem());
        }

        [Fact]
        public void TreatmentRecordsAreListedPerOrderAndSaved()
        {
            OuRecipe recipe = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID, LsRepType = (int)EnumOuPatType.BCTreatment, RecipeTime = DateTime.Now, RecipeNum = "R1", DoctorId = s.Doctor.ID });
            OuRecipeDtl dtl = OuClinicScene.Add(new OuRecipeDtl { RecipeId = recipe.ID, ItemName = "针灸", LsRepType = recipe.LsRepType, Totality = 2, InputTime = DateTime.Now, IsCharged = true });
            BsExecutiveorder order = OuClinicScene.Add(new BsExecutiveorder { Ourecipedtlid = dtl.ID });
            // 西药不是要执行的医嘱
            OuRecipe western = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID, LsRepType = (int)EnumOuPatType.WesternMedicine, RecipeTime = DateTime.Now });
            OuClinicScene.Add(new OuRecipeDtl { RecipeId = western.ID, ItemName = "阿莫西林", LsRepType = western.LsRepType, Totality = 1, InputTime = DateTime.Now, IsCharged = true });
            // 中药、中成药也不是
            foreach (int drugType in new[] { (int)EnumOuPatType.ChineseMedicine, (int)EnumOuPatType.ChinesePatentMedicine })
            {
                OuRecipe drugs = OuClinicScene.Add(new OuRecipe { MzRegId = s.Visit.ID, PatId = s.Patient.ID, LsRepType = drugType, RecipeTime = DateTime.Now });
                OuClinicScene.Add(new OuRecipeDtl { RecipeId = drugs.ID, ItemName = "药" + drugType, LsRepType = drugType, Totality = 1, InputTime = DateTime.Now, IsCharged = true });
            }

            OuRecipeDtl row = clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true).Single();

            Assert.Equal(order.ID.ToString(), row.TypeTokenCode);
            Assert.Equal(dtl.ID, row.RecipeDtlId);
            // 明细没有自己的处方号与医生时取其处方的
            Assert.Equal(new object[] { "R1", s.Doctor.ID }, new object[] { row.RecipeNum, row.DoctorId });
            row.Memo = "加做一次";
            row.ClinicNo = 3;
            Assert.Equal((int)EReturnValue.Success, clinic.SaveRecipeExecute(new List<OuRecipeDtl> { row }, false, s.Doctor.ID).resultCode);
            OuRecipeDtl saved = OuClinicScene.Reload<OuRecipeDtl>(dtl.ID);
            Assert.Equal("加做一次", saved.Memo);
            Assert.Equal(s.Doctor.ID, saved.MemoOperID);
            // 不可修改时执行安排（诊疗室）不写
            Assert.Equal(0, saved.ClinicNo);
            row.ClinicNo = 5;
            DateTime planned = new DateTime(2030, 5, 6, 15, 0, 0);
            row.PlanExecuteTime = planned;
            Assert.Equal("保存成功！", patient.SaveOuRecipeDtl(new List<OuRecipeDtl> { row }, s.Doctor.ID));
            Assert.Equal(5, OuClinicScene.Reload<OuRecipeDtl>(dtl.ID).ClinicNo);
            Assert.Equal(planned, OuClinicScene.Reload<OuRecipeDtl>(dtl.ID).PlanExecuteTime);
            // 理疗执行只列理疗
            Assert.Equal(dtl.ID, clinic.GetLLOuRecipeDtl(s.Visit.ID, s.Doctor.ID).Single().ID);
            // 按诊疗室查只列该室的
            Assert.Empty(clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true, 3));
            // 执行了的带着执行人
            DateTime executed = DateTime.Today.AddHours(9);
            OuClinicScene.Db.Update<BsExecutiveorder>(new { IsExecutive = true, Executiveid = s.Doctor.ID, Executivetime = executed }, t => t.ID == order.ID);
            OuRecipeDtl done = clinic.GetAllRecipeDtl(s.Location.ID, s.Visit.ID, true, checkNoAttach: false).Single();
            Assert.Equal(new object[] { s.Doctor.ID, executed }, new object[] { done.ExecOperID, done.OverTime });
        }

        [Fact]
        public void VipChargeConfigIsReplacedAndRechargeBalancePaysACharge()
        {
            BsItem item = OuClinicScene.Add(new BsItem { Code = OuClinicScene.Tag("I"), Name = OuClinicScene.Tag("洁牙"), IsActive = true, PriceDiag = 200 });
            VipChargeConfig config = OuClinicScene.Add(new VipChargeConfig { VipLevelID = 1 });
            var items = new List<VipChargeItem> { new VipChargeItem { ItemId = item.ID, TotalCount = 3, IsDiscount = true, DiscountPrice = 150 } };

            Assert.Equal(0, patient.SaveVipChargeConfig(config, items).ErrorCode);
            VipReckoningCharge charge = patient.GetVipReckoningChargeListByVccID(config.ID).Single();
            Assert.Equal(item.Name, charge.ItemName);
            Assert.Equal(150, charge.DiscountPrice);
            // 再存一次：原有的优惠项目换成新的
            items[0].DiscountPrice = 120;
            Assert.Equal(0, patient.SaveVipChargeConfig(config, items).ErrorCode);
            Assert.Equal(120, patient.GetVipReckoningChargeListByVccID(config.ID).Single().DiscountPrice);
            // 新增的方案（ID 为 0）与其项目一起存下，项目记在新方案下
            VipChargeConfig fresh = new VipChargeConfig { VipLevelID = 1 };
            Assert.Equal(0, patient.SaveVipChargeConfig(fresh, new List<VipChargeItem> { new VipChargeItem { ItemId = item.ID, TotalCount = 1, IsDiscount = true, DiscountPrice = 180 } }).ErrorCode);
            Assert.Equal(180, patient.GetVipReckoningChargeListByVccID(fresh.ID).Single().DiscountPrice);

            // 余额为 100 − 64.4（存为 35.599999999999994），按分付清
            int vipCard = OuClinicScene.Add(new VipCard { CardNo = OuClinicScene.Tag("V") }).ID;
            OuClinicScene.Add(new OuRecharge { PatID = s.Patient.ID, VipCardID = vipCard, Amount = 100, Balance = 100 - 64.4, OperTime = DateTime.Now });
            Assert.Equal(100 - 64.4, business.GetRechargeBalance(s.Patient.ID));
            Assert.Equal(0, business.PayByRecharge(s.Patient.ID, s.Patient.CardNo, 35.6, s.Doctor.ID).ErrorCode);
            Assert.Equal(0, business.GetRechargeBalance(s.Patient.ID));
            Assert.Equal(-35.6, patient.GetOuRechargeListByPatID(s.Patient.ID).First().Amount);
            // 会员卡的余额也随之付清
            Assert.Equal(0, business.GetRechargeBalanceByVipCardID(vipCard));
        }

        [Fact]
        public void DeletedVisitGoesToTheRecycleBinAndIsRestored()
        {
            OuInvoice invoice = OuClinicScene.Add(new OuInvoice { InvoNo = OuClinicScene.Tag("I"), PatId = s.Patient.ID, MzRegId = s.Visit.ID, DoctorId = s.Doctor.ID, LocationId = s.Location.ID, OperTime = DateTime.Now, InvoTime = DateTime.Now });
            Assert.Equal(0, patient.DelectOuHosInfo(s.Visit.ID, s.Doctor.ID).ErrorCode);
            Assert.Empty(clinic.GetAllRegisterList(s.Location.ID, 0, true, ""));
            // 就诊的收费单随它进回收站，但不另列一条；按别的医生查不到这次就诊
            Assert.True(OuClinicScene.Reload<OuInvoice>(invoice.ID).IsHide);
            Assert.Empty(patient.GetUspRecycleItem(DateTime.Today, DateTime.Now.AddMinutes(1), s.Patient.Name, 0, "病人收费信息"));
            int otherDoctor = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = OuClinicScene.Tag("医生"), IsActive = true }).ID;
            Assert.Empty(patient.GetUspRecycleItem(DateTime.Today, DateTime.Now.AddMinutes(1), s.Patient.Name, otherDoctor, "病人就诊信息"));

            UspRecycleItem item = patient.GetUspRecycleItem(DateTime.Today, DateTime.Now.AddMinutes(1), s.Patient.Name, 0, "病人就诊信息").Single();
            Assert.Equal(s.Visit.ID, item.ID);

            Assert.Equal(0, patient.ReductionRecycle(new List<UspRecycleItem> { item }).ErrorCode);
            Assert.Single(clinic.GetAllRegisterList(s.Location.ID, 0, true, ""));
            Assert.False(OuClinicScene.Reload<OuInvoice>(invoice.ID).IsHide);

            // 再删，并从回收站彻底删除：收费单一并删去
            Assert.Equal(0, patient.DelectOuHosInfo(s.Visit.ID, s.Doctor.ID).ErrorCode);
            Assert.Equal(0, patient.DelectRecycle(new List<UspRecycleItem> { item }).ErrorCode);
            Assert.Null(OuClinicScene.Reload<OuInvoice>(invoice.ID));
        }

        [Fact]
        public void MyHomePageShowsTheTitleTheDoctorSaved()
        {
            BsUser doctor = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("D"), Name = "主治", IsActive = true, IsRecipe = true, DocLevId = 5 });
            Assert.Equal(5, clinic.GetMyBlogDoctorInfo(doctor.ID).DocLevelID);
            // 不开处方的（非医生）没有医生主页
            Assert.Null(clinic.GetMyBlogDoctorInfo(OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("N"), Name = "护士", IsActive = true }).ID));
        }

        [Fact]
        public void AMissingVipCardGivesAnEmptyCard()
        {
            Assert.Equal(0, patient.GetLstVipCardInfo(-1).ID);
        }
    }
}
