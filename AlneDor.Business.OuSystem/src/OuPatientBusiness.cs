using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;

namespace AlneDor.Business.OuSystem
{
    /// <summary>
    /// 门诊病人业务：病人建档、挂号与预约、就诊记录
    /// </summary>
    public partial class OuPatientBusiness : IOuPatientBusiness
    {
        private DBServiceBase _db = new DBServiceBase();

        #region 建档与挂号

        /// <summary>
        /// 保存病人：新病人没有卡号时按病人科室的卡号生成规则（卡号设置，SysSequenceConfig '11'）取号，没有规则时按卡号序列取号，
        /// 记建档时间；改过的病人记修改时间，卡号、姓名、性别带到他的就诊（与网页的保存相同）；拼音码、五笔码按姓名（小写）
        /// </summary>
        private void SavePatient(BsPatient patient, DateTime time)
        {
            patient.PyCode = PyWbHelper.SixBitPYCode(patient.Name).ToLower();
            patient.WbCode = PyWbHelper.SixBitWBCode(patient.Name).ToLower();
            if (patient.ID == 0)
            {
                if (string.IsNullOrWhiteSpace(patient.CardNo))
                    patient.CardNo = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNoLoactionID(((int)SequenceType.PatientCardNumber).ToString(), "", patient.LocationId);
                if (string.IsNullOrWhiteSpace(patient.CardNo))
                    patient.CardNo = ServiceTaker.GetService<ICommonServices>().GetSequenceNum(EnumSequenceNumType.CardNo).ToString();
                if (patient.OperTime == DateTime.MinValue)
                    patient.OperTime = time;
                patient.IsActive = true;
                _db.Add(patient);
            }
            else
            {
                patient.ModiTime = time;
                // 卡号框清空后保存：留原卡号
                if (string.IsNullOrWhiteSpace(patient.CardNo))
                    patient.CardNo = _db.GetModelByID<BsPatient>(patient.ID).CardNo;
                _db.Update(patient);
                _db.Update<OuHosInfo>(new { CardNo = patient.CardNo, Name = patient.Name, Sex = patient.Sex }, t => t.PatId == patient.ID);
            }
        }

        /// <summary>
        /// 保存就诊：新就诊按挂号号序列取号，带上病人的姓名、性别与卡号，挂号费未给时按挂号类别与病人类别取费用标准；
        /// 病人以前有过就诊的为复诊（与挂号界面的规则相同）
        /// </summary>
        private void SaveHosInfo(BsPatient patient, OuHosInfo hosInfo, DateTime time, bool unpaidPlan = false)
        {
            hosInfo.PatId = patient.ID;
            hosInfo.Name = patient.Name;
            hosInfo.Sex = patient.Sex;
            hosInfo.CardNo = patient.CardNo;
            if (hosInfo.PatTypeId == 0)
                hosInfo.PatTypeId = patient.PatTypeId;
            OuHosInfo stored = hosInfo.ID == 0 ? null : _db.GetModelByID<OuHosInfo>(hosInfo.ID);
            // 只给了今天日期的挂号（患者建档）记为到诊（保存）的时刻，排队与候诊按到诊先后；今天已到诊的再存时不变；
            // 没有时段起止的记到诊起半小时（挂号界面按起止核对已收费的就诊时间）
            if (hosInfo.RegTime == time.Date)
            {
                if (stored != null && stored.RegTime.Date == time.Date)
                    hosInfo.RegTime = stored.RegTime;
                else
                {
                    hosInfo.RegTime = time;
                    if (string.IsNullOrWhiteSpace(hosInfo.TimeBegin))
                    {
                        hosInfo.TimeBegin = time.ToString("HH:mm");
                        hosInfo.TimeEnd = time.AddMinutes(30).ToString("HH:mm");
                    }
                }
            }
            if (hosInfo.ID == 0)
            {
                if (string.IsNullOrWhiteSpace(hosInfo.MzRegNo))
                    hosInfo.MzRegNo = ServiceTaker.GetService<ICommonServices>().GetSequenceNum(EnumSequenceNumType.MzRegNo).ToString();
                if (hosInfo.OperTime == DateTime.MinValue)
                    hosInfo.OperTime = time;
                if (!hosInfo.IsReturnVisit)
                    hosInfo.IsReturnVisit = _db.GetList<OuHosInfo>(t => t.PatId == patient.ID).Count > 0;
                if (hosInfo.RegFee == 0 && hosInfo.DiagnoFee == 0)
                {
                    BsRegPatAmount amount = _db.Get<BsRegPatAmount>(t => t.RegTypeID == hosInfo.RegTypeId && t.PatTypeID == hosInfo.PatTypeId);
                    if (amount != null)
                    {
                        hosInfo.RegFee = amount.RegFee;
                        hosInfo.DiagnoFee = amount.DiagnoFee;
                        hosInfo.OtherFee1 = amount.OtherFee1;
                        hosInfo.OtherFee2 = amount.OtherFee2;
                    }
                }
                _db.Add(hosInfo);
            }
            else
            {
                // 接诊、收费与到诊由医生、收费的保存记下，挂号界面手里的是打开时读的就诊，不改回（预约方案有未收费明细时为未收费）
                if (stored != null)
                {
                    hosInfo.DiagnDept = stored.DiagnDept;
                    hosInfo.IsCharge = stored.IsCharge && !unpaidPlan;
                    // 已到诊的不因手里的预约再存变回未到（改到今天以后的日期除外）
                    if (stored.RegTime != DateTime.MinValue && hosInfo.RegTime == DateTime.MinValue && hosInfo.PRERegTime.Date <= time.Date)
                    {
                        hosInfo.RegTime = stored.RegTime;
                        hosInfo.AdviserStatus = stored.AdviserStatus;
                    }
                }
                _db.Update(hosInfo);
            }
        }

        /// <summary>
        /// 出错时的返回值
        /// </summary>
        private static ReturnValue Error(Exception ex)
        {
            return new ReturnValue { ErrorCode = -1, ErrorMsg = ex.Message };
        }

        /// <summary>
        /// 保存病人及其疾病史（原有的先删去）；给了照片时照片存入病人照片表（空的为删去照片），Returns 为 [病人 ID, 卡号]
        /// </summary>
        public ReturnValue SavePatientEx(BsPatient infoBsPatient, List<BsPatDisease> list)
        {
            try
            {
                DateTime time = _db.GetServerTime();
                _db.Commit(() =>
                {
                    SavePatient(infoBsPatient, time);
                    int patId = infoBsPatient.ID;
                    if (infoBsPatient.Photo != null)
                    {
                        _db.Delete<BsPatientPhoto>(t => t.PatientId == patId, false);
                        if (infoBsPatient.Photo.Length > 0)
                            _db.Add(new BsPatientPhoto { PatientId = patId, Photo = infoBsPatient.Photo });
                    }
                    _db.Delete<BsPatDisease>(t => t.Patid == patId, false);
                    foreach (BsPatDisease item in list ?? new List<BsPatDisease>())
                    {
                        item.ID = 0;
                        item.Patid = patId;
                        _db.Add(item);
                    }
                });
                return new ReturnValue { ErrorCode = 0, Returns = new[] { infoBsPatient.ID.ToString(), infoBsPatient.CardNo } };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 保存病人，Returns 为病人 ID
        /// </summary>
        public ReturnValue SaveBsPatient(BsPatient patientInfo)
        {
            try
            {
                DateTime time = _db.GetServerTime();
                _db.Commit(() => SavePatient(patientInfo, time));
                return new ReturnValue { ErrorCode = 0, Returns = patientInfo.ID };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 保存病人（不挂号），Returns 为 [病人 ID, 卡号, "0"]
        /// </summary>
        public ReturnValue SaveBsPatient2(BsPatient patientInfo)
        {
            try
            {
                DateTime time = _db.GetServerTime();
                _db.Commit(() => SavePatient(patientInfo, time));
                return new ReturnValue { ErrorCode = 0, Returns = new[] { patientInfo.ID.ToString(), patientInfo.CardNo, "0" } };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 保存病人并挂号（或预约），Returns 为 [病人 ID, 卡号, 就诊 ID]
        /// </summary>
        public ReturnValue SaveRegPatient(BsPatient patientInfo, OuHosInfo hosInfo)
        {
            try
            {
                DateTime time = _db.GetServerTime();
                _db.Commit(() =>
                {
                    // 没有科室的病人记在挂号科室（病人查询按科室）
                    if (patientInfo.LocationId == 0)
                        patientInfo.LocationId = hosInfo.RegDept;
                    SavePatient(patientInfo, time);
                    SaveHosInfo(patientInfo, hosInfo, time);
                });
                return new ReturnValue { ErrorCode = 0, Returns = new[] { patientInfo.ID.ToString(), patientInfo.CardNo, hosInfo.ID.ToString() } };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 挂号（同 SaveRegPatient）
        /// </summary>
        public ReturnValue SaveOuHosInfo(BsPatient patientInfo, OuHosInfo hosInfo)
        {
            return SaveRegPatient(patientInfo, hosInfo);
        }

        /// <summary>
        /// 保存病人与就诊（hostName、ip 为操作机器），Returns 为 [病人 ID, 卡号, 就诊 ID]
        /// </summary>
        public ReturnValue SavePatAndHos(BsPatient patientInfo, OuHosInfo hosInfo, string hostName, string ip)
        {
            return SavePatAndHos(patientInfo, hosInfo, null, hostName, ip);
        }

        /// <summary>
        /// 保存病人、就诊与预约的诊疗方案（处方、明细、体检记录与科室小结，及要删去的），Returns 为 [病人 ID, 卡号, 就诊 ID]
        /// </summary>
        public ReturnValue SavePatAndHos(BsPatient patientInfo, OuHosInfo hosInfo, PMTreatmentPlan treatmentPlan, string hostName, string ip)
        {
            try
            {
                DateTime time = _db.GetServerTime();
                _db.Commit(() =>
                {
                    // 没有科室的病人记在挂号科室（病人查询按科室）
                    if (patientInfo.LocationId == 0)
                        patientInfo.LocationId = hosInfo.RegDept;
                    SavePatient(patientInfo, time);
                    // 方案里有未收费的明细时，就诊回到未收费（同诊疗方案的保存）
                    bool unpaidPlan = treatmentPlan != null && (treatmentPlan.RecipeDtlList ?? new List<OuRecipeDtl>()).Any(t => !t.IsCharged);
                    if (unpaidPlan)
                        hosInfo.IsCharge = false;
                    SaveHosInfo(patientInfo, hosInfo, time, unpaidPlan);
                    if (treatmentPlan != null)
                        SaveBookingPlan(patientInfo, hosInfo, treatmentPlan, time);
                });
                return new ReturnValue { ErrorCode = 0, Returns = new[] { patientInfo.ID.ToString(), patientInfo.CardNo, hosInfo.ID.ToString() } };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 预约的诊疗方案：先删去要删的处方、明细（连同其体检记录、医嘱执行单）与小结，再按类别保存处方及其明细，体检记录按项目对上明细；
        /// 明细的医嘱执行单与门诊诊疗保存时一样补齐
        /// </summary>
        private void SaveBookingPlan(BsPatient patient, OuHosInfo hosInfo, PMTreatmentPlan plan, DateTime time)
        {
            foreach (int id in plan.DelRecipeIDs ?? new List<int>())
            {
                _db.Delete<OuRecipeDtl>(t => t.RecipeId == id, false);
                _db.Delete<OuRecipe>(t => t.ID == id, false);
            }
            foreach (KeyValuePair<int, int> pair in plan.DelRecipeDtlIDAndItemID ?? new List<KeyValuePair<int, int>>())
            {
                int dtlId = pair.Key;
                _db.Delete<OuRecipeDtl>(t => t.ID == dtlId, false);
                _db.Delete<TjItemRecord>(t => t.OuRecipeDtlID == dtlId, false);
                _db.Delete<BsExecutiveorder>(t => t.Ourecipedtlid == dtlId, false);
            }
            foreach (int id in plan.DelTjSummaryIDs ?? new List<int>())
                _db.Delete<TjSummary>(t => t.ID == id, false);

            List<OuRecipeDtl> details = plan.RecipeDtlList ?? new List<OuRecipeDtl>();
            List<TjItemRecord> records = plan.TjRecordList ?? new List<TjItemRecord>();
            foreach (OuRecipe recipe in plan.RecipeList ?? new List<OuRecipe>())
            {
                recipe.MzRegId = hosInfo.ID;
                recipe.PatId = patient.ID;
                if (recipe.RecipeTime == DateTime.MinValue)
                    recipe.RecipeTime = time;
                if (string.IsNullOrWhiteSpace(recipe.RecipeNum))
                    recipe.RecipeNum = ServiceTaker.GetService<ICommonServices>().GetSequenceNum(EnumSequenceNumType.OuRecipe).ToString();
                List<OuRecipeDtl> recipeDetails = details.FindAll(t => t.LsRepType == recipe.LsRepType);
                recipeDetails.ForEach(t =>
                {
                    t.RecipeNum = recipe.RecipeNum;
                    t.IsModify = true;
                    if (t.InputTime == DateTime.MinValue)
                        t.InputTime = time;
                });
                _db.SaveChild(recipe, recipeDetails, "RecipeId", false);
                foreach (TjItemRecord record in records)
                {
                    OuRecipeDtl dtl = recipeDetails.Find(t => t.ItemId == record.ItemId);
                    if (dtl != null)
                        record.OuRecipeDtlID = dtl.ID;
                }
            }
            foreach (TjItemRecord record in records)
            {
                record.MzRegId = hosInfo.ID;
                record.PatID = patient.ID;
                record.IsModify = true;
            }
            _db.Save(records, false);
            List<BsExecutiveorder> orders = new List<BsExecutiveorder>();
            foreach (OuRecipeDtl dtl in details)
            {
                int count = _db.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == dtl.ID).Count;
                int add = dtl.LsRepType == (int)EnumOuPatType.MedicalFee ? (int)dtl.Totality - count : (count == 0 ? 1 : 0);
                for (int i = 0; i < add; i++)
                    orders.Add(new BsExecutiveorder { IsExecutive = false, Ourecipedtlid = dtl.ID });
            }
            _db.Save(orders, false);
            List<TjSummary> summaries = plan.TjSummaryList ?? new List<TjSummary>();
            foreach (TjSummary summary in summaries)
            {
                summary.MzRegId = hosInfo.ID;
                summary.PatID = patient.ID;
                summary.IsModify = true;
            }
            _db.Save(summaries, false);
        }

        #endregion

        #region 就诊查询

        /// <summary>
        /// 就诊记录带上病人的隐私病情标记
        /// </summary>
        private List<OuHosInfo> QueryHosInfo(Expression<Func<OuHosInfo, bool>> filter)
        {
            var rows = (from h in _db.DataRepository.GetQueryable<OuHosInfo>().Where(filter)
                        join p in _db.DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                        where !h.IsHide && h.IsCancel == 0
                        select new { h, p.IsHideIllness, p.Name, p.Sex }).ToList();
            return rows.Select(t =>
            {
                t.h.IsHideIllness = t.IsHideIllness;
                if (string.IsNullOrEmpty(t.h.Name))
                    t.h.Name = t.Name;
                if (string.IsNullOrEmpty(t.h.Sex))
                    t.h.Sex = t.Sex;
                return t.h;
            }).ToList();
        }

        /// <summary>
        /// 卡号为 cardNo 的病人在 time 当天的预约，未到诊的在前（患者建档以首条的 RegTime 判断已挂号）
        /// </summary>
        public List<OuHosInfo> GetPreOuHosInfoList(DateTime time, string cardNo)
        {
            DateTime begin = time.Date;
            DateTime end = begin.AddDays(1);
            return QueryHosInfo(t => t.CardNo == cardNo && t.IsPreReg && t.PRERegTime >= begin && t.PRERegTime < end)
                .OrderBy(t => t.RegTime != DateTime.MinValue).ThenBy(t => t.PRERegTime).ToList();
        }

        /// <summary>
        /// 病人在 regTime 当天的挂号与预约，最近的在前
        /// </summary>
        public List<OuHosInfo> GetOuHosInfoLstByPatID(int patID, DateTime regTime)
        {
            DateTime begin = regTime.Date;
            DateTime end = begin.AddDays(1);
            return QueryHosInfo(t => t.PatId == patID && ((t.RegTime >= begin && t.RegTime < end) || (t.IsPreReg && t.PRERegTime >= begin && t.PRERegTime < end)))
                .OrderByDescending(t => t.ID).ToList();
        }

        /// <summary>
        /// 病人在诊室最近的一次就诊，没有时为 null
        /// </summary>
        public OuHosInfo GetOuHosInfoByID(int patID, int locationID)
        {
            return QueryHosInfo(t => t.PatId == patID && (locationID == 0 || t.RegDept == locationID)).OrderByDescending(t => t.ID).FirstOrDefault();
        }

        /// <summary>
        /// regTime 当天的挂号
        /// </summary>
        public List<OuHosInfo> GetOuHosInfo(DateTime regTime)
        {
            DateTime begin = regTime.Date;
            DateTime end = begin.AddDays(1);
            return QueryHosInfo(t => t.RegTime >= begin && t.RegTime < end).OrderBy(t => t.RegTime).ToList();
        }

        /// <summary>
        /// 医生某时段某星期几（0 为星期日，排班存的星期日 7 也算）的限号设置
        /// </summary>
        public List<BsDocRegType> GetDocLimitNum(int doctorID, int timeSpanID, int weekDay)
        {
            return _db.GetList<BsDocRegType>(t => t.DoctorId == doctorID && t.TimeSpanId == timeSpanID && (t.WeekDay == weekDay || (weekDay == 0 && t.WeekDay == 7)) && t.IsActive);
        }

        /// <summary>
        /// 医生在诊室某天某时段已挂的号
        /// </summary>
        public List<OuHosInfo> GetRegOuHosInfoLst(DateTime regTime, int timeSpanID, int regDept, int doctorID)
        {
            DateTime begin = regTime.Date;
            DateTime end = begin.AddDays(1);
            return _db.GetList<OuHosInfo>(t => t.DoctorId == doctorID && t.TimeSpanId == timeSpanID && t.RegDept == regDept && !t.IsHide && t.IsCancel == 0
                && ((t.RegTime >= begin && t.RegTime < end) || (t.IsPreReg && t.RegTime == DateTime.MinValue && t.PRERegTime >= begin && t.PRERegTime < end)));
        }

        /// <summary>
        /// 一次就诊（病人与挂号时间），没有时为 null
        /// </summary>
        public UspOuHosInfoQry GetUspOuHosInfoByID(int ouHosInfoID)
        {
            OuHosInfo info = _db.GetModelByID<OuHosInfo>(ouHosInfoID);
            return info == null ? null : new UspOuHosInfoQry { ID = info.ID, PatID = info.PatId, PatName = _db.GetModelByID<BsPatient>(info.PatId)?.Name, RegTime = info.RegTime };
        }

        /// <summary>
        /// 客人查询的病人条件：姓名框（姓名、拼音码、卡号或手机）、电话（手机或固话）与卡号，空的不限
        /// </summary>
        private static Expression<Func<BsPatient, bool>> PatientMatches(PMPatientQuery pmPatientQuery)
        {
            string name = (pmPatientQuery.Name ?? "").Trim();
            string py = name.ToLower();
            string phone = (pmPatientQuery.Phone ?? "").Trim();
            string cardNo = (pmPatientQuery.CardNo ?? "").Trim();
            return p => (name == "" || p.Name.Contains(name) || p.PyCode.Contains(py) || p.CardNo.Contains(name) || p.Mobile.Contains(name))
                && (phone == "" || p.Mobile == phone || p.Phone == phone) && (cardNo == "" || p.CardNo == cardNo);
        }

        /// <summary>
        /// 就诊记录查询：已到诊、挂号时间在条件时段内（截止日当天整天），按姓名（同客人查询的病人：姓名、拼音码、卡号或手机）、电话、卡号、医生与诊室；不能查看隐私病情的去掉隐私病人
        /// </summary>
        public List<UspOuHosInfoQry> GetVisitRecordList(PMPatientQuery pmPatientQuery, bool canSeeIllness)
        {
            DateTime start = pmPatientQuery.StartTime;
            DateTime end = pmPatientQuery.EndTime == DateTime.MinValue ? DateTime.MaxValue : pmPatientQuery.EndTime.Date.AddDays(1);
            int doctorId = pmPatientQuery.DoctorId;
            int locationId = pmPatientQuery.LocationId;
            var rows = (from h in _db.DataRepository.GetQueryable<OuHosInfo>()
                        join p in _db.DataRepository.GetQueryable<BsPatient>().Where(PatientMatches(pmPatientQuery)) on h.PatId equals p.ID
                        where !h.IsHide && h.IsCancel == 0 && h.RegTime > DateTime.MinValue && h.RegTime >= start && h.RegTime < end
                            && (doctorId == 0 || h.DoctorId == doctorId) && (locationId == 0 || h.RegDept == locationId)
                            && (canSeeIllness || !p.IsHideIllness)
                        select new { h.ID, h.PatId, p.Name, h.RegTime }).ToList();
            return rows.OrderByDescending(t => t.RegTime).Select(t => new UspOuHosInfoQry { ID = t.ID, PatID = t.PatId, PatName = t.Name, RegTime = t.RegTime }).ToList();
        }

        /// <summary>
        /// 客人查询（基本信息）：诊所的有效病人，按姓名、拼音码、卡号或手机检索，性别、年龄段（起止年龄为 0 的一端不限）、卡号、电话、
        /// 医生（在他那里到过诊的）；给了开始时间时只要建档或就诊在时段内（截止日当天整天）的，最近建档的在前
        /// </summary>
        public List<uspBsPatientQry> GetPatientList(PMPatientQuery pmPatientQuery)
        {
            bool byTime = pmPatientQuery.StartTime > DateTime.MinValue;
            DateTime start = pmPatientQuery.StartTime;
            DateTime end = pmPatientQuery.EndTime == DateTime.MinValue ? DateTime.MaxValue : pmPatientQuery.EndTime.Date.AddDays(1);
            string sex = (pmPatientQuery.Sex ?? "").Trim();
            int startAge = pmPatientQuery.StartAge, endAge = pmPatientQuery.EndAge;
            int doctorId = pmPatientQuery.DoctorId;
            int locationId = pmPatientQuery.LocationId;
            var visits = _db.DataRepository.GetQueryable<OuHosInfo>().Where(h => !h.IsHide && h.IsCancel == 0 && h.RegTime > DateTime.MinValue);
            return _db.DataRepository.GetQueryable<BsPatient>().Where(PatientMatches(pmPatientQuery))
                .Where(p => p.IsActive && !p.IsHide && (locationId == 0 || p.LocationId == locationId)
                    && (sex == "" || p.Sex == sex) && (startAge == 0 || p.Age >= startAge) && (endAge == 0 || p.Age <= endAge)
                    && (doctorId == 0 || visits.Any(h => h.PatId == p.ID && h.DoctorId == doctorId))
                    && (!byTime || (p.OperTime >= start && p.OperTime < end) || visits.Any(h => h.PatId == p.ID && h.RegTime >= start && h.RegTime < end)))
                .OrderByDescending(p => p.ID)
                .Select(p => new uspBsPatientQry { ID = p.ID, CardNo = p.CardNo, Name = p.Name, Sex = p.Sex, Age = p.Age, Mobile = p.Mobile, OperTime = p.OperTime })
                .ToList();
        }

        /// <summary>
        /// 病人的到诊记录，新的在前
        /// </summary>
        public List<uspPatVisitRecord> GetLstVistRecordByPatID(int patID)
        {
            return _db.GetList<OuHosInfo>(t => t.PatId == patID && !t.IsHide && t.IsCancel == 0 && t.RegTime > DateTime.MinValue)
                .OrderByDescending(t => t.RegTime)
                .Select(t => new uspPatVisitRecord { ID = t.ID, PatOuHosInfo = new UspOuHosInfoQry { ID = t.ID, PatID = t.PatId, RegTime = t.RegTime } })
                .ToList();
        }

        /// <summary>
        /// 健康顾问的病人：顾问为 adviserID 的就诊，adviserStatus 非 0 时只要该顾问状态的
        /// </summary>
        public List<uspHisOuPatientQry> GetAdviserList(int adviserID, int locationID, int adviserStatus)
        {
            var rows = (from h in _db.DataRepository.GetQueryable<OuHosInfo>()
                        join p in _db.DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                        where h.AdviserID == adviserID && !h.IsHide && h.IsCancel == 0
                            && (locationID == 0 || h.RegDept == locationID) && (adviserStatus == 0 || h.AdviserStatus == adviserStatus)
                        select new { h, p }).ToList();
            return rows.OrderByDescending(t => t.h.ID).Select(t => new uspHisOuPatientQry
            {
                ID = t.h.ID,
                PatId = t.p.ID,
                PatientName = t.p.Name,
                Sex = t.p.Sex,
                Age = t.p.Age,
                AgeString = t.p.AgeString,
                CardNo = t.p.CardNo,
                Mobile = t.p.Mobile,
                IsHideIllness = t.p.IsHideIllness,
                DoctorId = t.h.DoctorId,
                RegDept = t.h.RegDept,
                RegTime = t.h.RegTime,
                PreRegTime = t.h.PRERegTime,
                IsPreReg = t.h.IsPreReg,
                IsCharge = t.h.IsCharge,
                AdviserStatus = t.h.AdviserStatus,
                MainInform = t.h.MainInform,
                TreatmentAdvise = t.h.TreatmentAdvise
            }).ToList();
        }

        /// <summary>
        /// 体检项目处方明细：一次就诊的体检（特检）明细
        /// </summary>
        public List<OuRecipeDtl> GetTjOuRecipeDtl(int mzRegID)
        {
            int tj = (int)EnumOuPatType.TeJin;
            return (from r in _db.DataRepository.GetQueryable<OuRecipe>()
                    join d in _db.DataRepository.GetQueryable<OuRecipeDtl>() on r.ID equals d.RecipeId
                    where r.MzRegId == mzRegID && r.LsRepType == tj
                    select d).ToList();
        }

        #endregion
    }
}
