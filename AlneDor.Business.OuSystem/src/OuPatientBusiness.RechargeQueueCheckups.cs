using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Business.OuSystem
{
    /// <summary>
    /// 门诊病人业务：充值余额、叫号与体检
    /// </summary>
    public partial class OuPatientBusiness : IOuPatientBusiness
    {
        #region 充值余额

        /// <summary>
        /// 病人的充值余额：最后一条充值记录的余额，没有时为 0
        /// </summary>
        public double GetRechargeBalance(int patID)
        {
            OuRecharge last = _db.GetList<OuRecharge>(t => t.PatID == patID).OrderByDescending(t => t.ID).FirstOrDefault();
            return last == null ? 0 : last.Balance;
        }

        /// <summary>
        /// 会员卡的充值余额：最后一条充值记录的余额，没有时为 0
        /// </summary>
        public double GetRechargeBalanceByVipCardID(int vipCardID)
        {
            OuRecharge last = _db.GetList<OuRecharge>(t => t.VipCardID == vipCardID).OrderByDescending(t => t.ID).FirstOrDefault();
            return last == null ? 0 : last.Balance;
        }

        /// <summary>
        /// 收费单据的充值支付记录，没有时为 null
        /// </summary>
        public OuRecharge GetRechargeBalancbyinvoid(int invoid)
        {
            return _db.GetList<OuRecharge>(t => t.InvoID == invoid).OrderByDescending(t => t.ID).FirstOrDefault();
        }

        /// <summary>
        /// 用充值余额支付：余额不足时 ErrorCode 为 -1 且不扣；否则记一条支出（Amount 为负），余额减去支付金额
        /// </summary>
        public ReturnValue PayByRecharge(int patID, string cardNo, double amount, int operID)
        {
            try
            {
                double balance = GetRechargeBalance(patID);
                // 金额按分比较与结存（余额是多次加减的结果，如 100 − 64.4 存为 35.599999999999994）
                if (Math.Round(balance, 2) < Math.Round(amount, 2))
                    return new ReturnValue { ErrorCode = -1, ErrorMsg = string.Format("充值余额不足！余额【{0}】，需支付【{1}】。", balance, amount) };
                DateTime time = _db.GetServerTime();
                OuRecharge last = _db.GetList<OuRecharge>(t => t.PatID == patID).OrderByDescending(t => t.ID).FirstOrDefault();
                OuRecharge pay = new OuRecharge
                {
                    PatID = patID,
                    CardNo = cardNo,
                    VipCardID = last == null ? 0 : last.VipCardID,
                    Amount = -amount,
                    PayOut = amount,
                    Balance = Math.Round(balance - amount, 2),
                    OperId = operID,
                    OperatorID = operID,
                    OperTime = time,
                    RDate = time.Date,
                    RTime = time,
                    Comments = "充值余额支付"
                };
                int id = _db.Add(pay);
                return new ReturnValue { ErrorCode = 0, Returns = id };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        #endregion

        #region 叫号

        /// <summary>
        /// 就诊排队信息：挂号时间在 [beginDate, endDate] 当天内的到诊病人（未隐藏、未取消），带医生与诊室
        /// </summary>
        private List<uspOuHosInfoEx> QueryOuHosInfoEx(int locationID, int doctorID, DateTime beginDate, DateTime endDate, bool withBookings)
        {
            DateTime begin = beginDate.Date;
            DateTime end = endDate.Date.AddDays(1);
            DateTime now = _db.GetServerTime();
            var rows = (from h in _db.DataRepository.GetQueryable<OuHosInfo>()
                        join p in _db.DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                        from u in _db.DataRepository.GetQueryable<BsUser>().Where(x => x.ID == h.DoctorId).DefaultIfEmpty()
                        from l in _db.DataRepository.GetQueryable<BsLocation>().Where(x => x.ID == h.RegDept).DefaultIfEmpty()
                        where !h.IsHide && h.IsCancel == 0 && (locationID == 0 || h.RegDept == locationID) && (doctorID == 0 || h.DoctorId == doctorID)
                            && ((h.RegTime >= begin && h.RegTime < end) || (withBookings && h.IsPreReg && h.PRERegTime >= begin && h.PRERegTime < end))
                        select new { h, PatName = p.Name, DoctorName = u.Name, RoomName = l.Name }).ToList();
            return rows.OrderBy(t => t.h.RegTime).Select(t =>
            {
                DateTime time = t.h.RegTime == DateTime.MinValue ? t.h.PRERegTime : t.h.RegTime;
                return new uspOuHosInfoEx
                {
                    ID = t.h.ID,
                    MzRegID = t.h.ID,
                    PatNo = t.h.PatId,
                    PatientName = t.PatName,
                    DoctorID = t.h.DoctorId,
                    DoctorName = t.DoctorName,
                    DiagRoomId = t.h.RegDept,
                    DiagRoomName = t.RoomName,
                    RegTime = time,
                    QueryTime = t.h.ZjOperTime,
                    IsVoice = t.h.IsVoice,
                    TimeBegin = t.h.TimeBegin,
                    TimeEnd = t.h.TimeEnd,
                    LongTime = t.h.RegTime == DateTime.MinValue ? "" : Math.Max(0, (int)(now - t.h.RegTime).TotalMinutes) + "分钟"
                };
            }).ToList();
        }

        /// <summary>
        /// 医生在诊室的挂号与预约（日期在 [beginDate, endDate] 当天内）
        /// </summary>
        public List<uspOuHosInfoEx> GetLstOuHosInfoEx(int locationID, int doctorID, DateTime beginDate, DateTime endDate)
        {
            return QueryOuHosInfoEx(locationID, doctorID, beginDate, endDate, true);
        }

        /// <summary>
        /// 诊室的候诊病人（尚未就诊、尚未收费）
        /// </summary>
        public List<uspOuHosInfoEx> GetLstQueueSystem(int locationID, DateTime beginDate, DateTime endDate)
        {
            return GetLstQueueSystem(locationID, beginDate, endDate, 0);
        }

        /// <summary>
        /// 诊室的候诊病人，docId 非 0 时只要该医生的
        /// </summary>
        public List<uspOuHosInfoEx> GetLstQueueSystem(int locationID, DateTime beginDate, DateTime endDate, int docId)
        {
            List<int> waiting = _db.GetList<OuHosInfo>(t => t.DiagnDept == 0 && !t.IsCharge && t.RegTime >= beginDate.Date && t.RegTime < endDate.Date.AddDays(1))
                .Select(t => t.ID).ToList();
            return QueryOuHosInfoEx(locationID, docId, beginDate, endDate, false).FindAll(t => waiting.Contains(t.MzRegID));
        }

        /// <summary>
        /// 叫号记录（有效的）：roomId 非 0 时按诊室（楼层），docId 非 0 时按医生
        /// </summary>
        public List<QuerySystem> GetLstQueueSystemx(int roomId, int docId)
        {
            return _db.GetList<QuerySystem>(t => t.IsActive && (roomId == 0 || t.Floor == roomId) && (docId == 0 || t.DoctorId == docId))
                .OrderBy(t => t.OperTime).ToList();
        }

        /// <summary>
        /// 叫号：改写就诊（叫号标记与时间），记一条叫号记录
        /// </summary>
        public ReturnValue VoiceQueueSystem(OuHosInfo OuHosInfo, QuerySystem QuerySystem)
        {
            try
            {
                _db.Commit(() =>
                {
                    _db.Update(OuHosInfo);
                    QuerySystem.IsActive = true;
                    if (QuerySystem.OperTime == DateTime.MinValue)
                        QuerySystem.OperTime = _db.GetServerTime();
                    _db.Add(QuerySystem);
                });
                return new ReturnValue { ErrorCode = 0, Returns = QuerySystem.ID };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 取消叫号：删去叫号记录，就诊回到未叫号
        /// </summary>
        public ReturnValue DeleteQueueSystem(QuerySystem QuerySystem)
        {
            try
            {
                int id = QuerySystem.ID;
                int mzRegId = QuerySystem.MzregId;
                _db.Commit(() =>
                {
                    _db.Delete<QuerySystem>(t => t.ID == id, false);
                    _db.Update<OuHosInfo>(new { IsVoice = false }, t => t.ID == mzRegId);
                });
                return new ReturnValue { ErrorCode = 0 };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 能否再叫号：没有正在叫号（叫号时间未过）的就诊时可以
        /// </summary>
        public bool GetIsCanAddQuerySystem()
        {
            DateTime now = _db.GetServerTime();
            return !_db.DataRepository.GetQueryable<OuHosInfo>().Any(t => t.IsVoice && t.ZjOperTime > now);
        }

        #endregion

        #region 体检

        /// <summary>
        /// 体检科室名称
        /// </summary>
        private Dictionary<int, BsTjLocation> GetTjLocations()
        {
            return _db.GetAllList<BsTjLocation>().ToDictionary(t => t.ID);
        }

        /// <summary>
        /// 一次就诊在体检科室的体检记录（tjLocationID 为 0 时全部科室），没存项目名的取体检项目的名称
        /// </summary>
        public List<uspTjItemRecord> GetTjItemRecordByLocationIDAndMzRegID(int tjLocationID, int mzRegID, int age, string sex)
        {
            ILookup<string, string> itemNames = _db.GetAllList<BsTjItem>().ToLookup(t => t.Code, t => t.Name);
            return _db.GetList<TjItemRecord>(t => t.MzRegId == mzRegID && (tjLocationID == 0 || t.TjLocationID == tjLocationID))
                .OrderBy(t => t.ID)
                .Select(t => new uspTjItemRecord
                {
                    ID = t.ID,
                    CKMId = t.CKMId,
                    DoctorID = t.DoctorId,
                    GroupItemCode = t.GroupItemCode,
                    IsApproval = t.IsApproval,
                    IsGroup = t.IsGroup,
                    IsOver = t.IsOver,
                    ItemCode = t.TjItemCode,
                    ItemId = t.ItemId,
                    ItemName = string.IsNullOrEmpty(t.ItemName) ? itemNames[t.TjItemCode].FirstOrDefault() : t.ItemName,
                    OperTime = t.OperTime,
                    SampleNum = t.SampleNum,
                    SendStatus = t.SendStatus,
                    TjResult = t.TjResult
                }).ToList();
        }

        /// <summary>
        /// 一次就诊的体检结果，带所在科室的小结、建议、小结医生与时间
        /// </summary>
        public List<uspTjItemRecordResult> GetTjItemRecordResult(int mzRegID)
        {
            return GetTjItemRecordResultBY(mzRegID, 0, null, 0);
        }

        /// <summary>
        /// 一次就诊在体检科室的体检结果（LocationID 为 0 时全部科室）
        /// </summary>
        public List<uspTjItemRecordResult> GetTjItemRecordResultBY(int mzRegID, int age, string sex, int LocationID)
        {
            List<TjItemRecord> records = _db.GetList<TjItemRecord>(t => t.MzRegId == mzRegID && (LocationID == 0 || t.TjLocationID == LocationID));
            List<TjSummary> summaries = _db.GetList<TjSummary>(t => t.MzRegId == mzRegID);
            Dictionary<int, BsTjLocation> locations = GetTjLocations();
            Dictionary<int, string> users = _db.GetAllList<BsUser>().ToDictionary(t => t.ID, t => t.Name);
            OuHosInfo hosInfo = _db.GetModelByID<OuHosInfo>(mzRegID);
            BsPatient patient = hosInfo == null ? null : _db.GetModelByID<BsPatient>(hosInfo.PatId);
            return records.OrderBy(t => t.ID).Select(t =>
            {
                TjSummary summary = summaries.Where(s => s.TjLocationID == t.TjLocationID).OrderByDescending(s => s.ID).FirstOrDefault();
                BsTjLocation location;
                locations.TryGetValue(t.TjLocationID, out location);
                string doctorName;
                users.TryGetValue(summary == null ? t.DoctorId : summary.DoctorId, out doctorName);
                return new uspTjItemRecordResult
                {
                    ID = t.ID,
                    mzRegID = t.MzRegId,
                    OuRecipeDtlID = t.OuRecipeDtlID,
                    TjLocationID = t.TjLocationID,
                    TjLocationName = location == null ? null : location.Name,
                    TjResult = t.TjResult,
                    TjResultLevel = t.IsAbNormal ? 1 : 0,
                    IsApproval = t.IsApproval,
                    IsCharge = t.IsCharge,
                    IsGroup = t.IsGroup,
                    OperTime = t.OperTime,
                    IsOver = summary != null && summary.IsOver,
                    Summary = summary == null ? null : summary.Summary,
                    Suggestion = summary == null ? null : summary.Suggestion,
                    SummaryOperTime = summary == null ? DateTime.MinValue : summary.SaveTime,
                    DoctorName = doctorName,
                    IsHideIllness = patient != null && patient.IsHideIllness
                };
            }).ToList();
        }

        /// <summary>
        /// 总检：就诊的总检结论、医生与时间，总检诊断为各疾病的名称（顿号分隔）
        /// </summary>
        public uspTjTotalSummary GetTjTotalSummary(int mzRegID)
        {
            return QueryTjTotalSummary(_db.GetList<OuHosInfo>(t => t.ID == mzRegID)).FirstOrDefault();
        }

        /// <summary>
        /// 病人的体检记录（有体检的就诊），新的在前
        /// </summary>
        public List<uspTjTotalSummary> GetTJRecordsByPatID(int patID)
        {
            return QueryTjTotalSummary(_db.GetList<OuHosInfo>(t => t.PatId == patID && t.IsTj && !t.IsHide && t.IsCancel == 0))
                .OrderByDescending(t => t.RegTime).ToList();
        }

        private List<uspTjTotalSummary> QueryTjTotalSummary(List<OuHosInfo> hosInfos)
        {
            List<uspTjTotalSummary> result = new List<uspTjTotalSummary>();
            foreach (OuHosInfo h in hosInfos)
            {
                BsPatient patient = _db.GetModelByID<BsPatient>(h.PatId);
                BsUser doctor = h.ZjDoctorID == 0 ? null : _db.GetModelByID<BsUser>(h.ZjDoctorID);
                int mzRegId = h.ID;
                List<int> suggestionIds = _db.GetList<TjDisease>(t => t.MzRegId == mzRegId && t.TjLocationID == 0).Select(t => t.SID).ToList();
                List<TjSuggestion> suggestions = suggestionIds.Count == 0 ? new List<TjSuggestion>()
                    : _db.GetList<TjSuggestion>(t => suggestionIds.Contains(t.ID));
                result.Add(new uspTjTotalSummary
                {
                    ID = h.ID,
                    MZRegID = h.ID,
                    PatientName = patient == null ? h.Name : patient.Name,
                    Sex = patient == null ? h.Sex : patient.Sex,
                    AgeString = string.IsNullOrEmpty(h.AgeString) && patient != null ? patient.AgeString : h.AgeString,
                    CardNo = patient == null ? h.CardNo : patient.CardNo,
                    RegTime = h.RegTime,
                    IsTjOver = h.IsTjOver,
                    ZjSummary = h.ZjSummary,
                    ZjOperTime = h.ZjOperTime,
                    ZjDoctorName = doctor == null ? null : doctor.Name,
                    TotalDiagnosis = string.Join("、", suggestions.Select(t => t.Name)),
                    PreventingSuggestion = string.Join(Environment.NewLine, suggestions.Where(t => !string.IsNullOrEmpty(t.Suggestion)).Select(t => t.Suggestion))
                });
            }
            return result;
        }

        /// <summary>
        /// 待审与已审的体检结果：体检时间在 [startdate, enddate] 内，LocationID 非 0 时只要该诊室就诊的
        /// </summary>
        public List<TjItemRecord> GetTjSummary(DateTime startdate, DateTime enddate, int LocationID)
        {
            return (from r in _db.DataRepository.GetQueryable<TjItemRecord>()
                    join h in _db.DataRepository.GetQueryable<OuHosInfo>() on r.MzRegId equals h.ID
                    where r.OperTime >= startdate && r.OperTime <= enddate && !h.IsHide && (LocationID == 0 || h.RegDept == LocationID)
                    select r).ToList().OrderBy(t => t.OperTime).ToList();
        }

        /// <summary>
        /// 一次就诊的各科室小结
        /// </summary>
        public List<TjSummary> GetTjSummaryByMzRegID(int mzRegID)
        {
            return _db.GetList<TjSummary>(t => t.MzRegId == mzRegID).OrderBy(t => t.TjLocationID).ToList();
        }

        /// <summary>
        /// 保存体检结果：改写各体检记录中界面所录的列（结果、异常、医生、操作员、时间、完成与审核），科室（为 0 时取小结的科室）的疾病先删后加，保存科室小结，加上结果图片
        /// </summary>
        public ReturnValue SaveTjItemResult(int mzRegID, int tjLocationID, int patID, List<TjDisease> lstTjDisease, List<TjItemRecord> lstTjItemRecord, TjSummary tjSummary, List<TjResultImage> lstResultImage)
        {
            try
            {
                DateTime time = _db.GetServerTime();
                if (tjLocationID == 0 && tjSummary != null)
                    tjLocationID = tjSummary.TjLocationID;
                _db.Commit(() =>
                {
                    foreach (TjItemRecord record in lstTjItemRecord ?? new List<TjItemRecord>())
                        _db.Update(record, new[] { "TjResult", "IsAbNormal", "AbnormalTips", "DoctorId", "OperId", "OperTime", "IsOver", "IsApproval" });
                    _db.Delete<TjDisease>(t => t.MzRegId == mzRegID && t.TjLocationID == tjLocationID, false);
                    foreach (TjDisease disease in lstTjDisease ?? new List<TjDisease>())
                    {
                        disease.ID = 0;
                        disease.MzRegId = mzRegID;
                        disease.PatID = patID;
                        disease.TjLocationID = tjLocationID;
                        _db.Add(disease);
                    }
                    if (tjSummary != null)
                    {
                        tjSummary.MzRegId = mzRegID;
                        tjSummary.PatID = patID;
                        tjSummary.TjLocationID = tjLocationID;
                        tjSummary.SaveTime = time;
                        tjSummary.IsModify = true;
                        _db.Save(tjSummary);
                    }
                    foreach (TjResultImage image in (lstResultImage ?? new List<TjResultImage>()).Where(t => t.ID == 0))
                    {
                        image.PatID = patID;
                        image.MzRegId = mzRegID;
                        _db.Add(image);
                    }
                });
                return new ReturnValue { ErrorCode = 0, ErrorMsg = "保存成功！" };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 审核（或取消审核）体检结果：改写所给的体检记录
        /// </summary>
        public ReturnValue SaveTjSummary(List<TjItemRecord> tjSummary)
        {
            return SaveTjItemRecord(tjSummary);
        }

        /// <summary>
        /// 保存体检记录（新的新增，其余改写）
        /// </summary>
        public ReturnValue SaveTjItemRecord(List<TjItemRecord> TjItemRecord)
        {
            try
            {
                TjItemRecord.ForEach(t => t.IsModify = true);
                _db.Save(TjItemRecord, true);
                return new ReturnValue { ErrorCode = 0, ErrorMsg = "保存成功！" };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 保存总检：改写就诊的总检结论与完成标记，总检疾病（科室为 0）先删后加
        /// </summary>
        public ReturnValue SaveTjTotalResult(OuHosInfo ouhosInfo, List<TjDisease> lstTjDisease)
        {
            try
            {
                int mzRegId = ouhosInfo.ID;
                _db.Commit(() =>
                {
                    _db.Update(ouhosInfo);
                    _db.Delete<TjDisease>(t => t.MzRegId == mzRegId && t.TjLocationID == 0, false);
                    foreach (TjDisease disease in lstTjDisease ?? new List<TjDisease>())
                    {
                        disease.ID = 0;
                        disease.MzRegId = mzRegId;
                        disease.PatID = ouhosInfo.PatId;
                        disease.TjLocationID = 0;
                        _db.Add(disease);
                    }
                });
                return new ReturnValue { ErrorCode = 0, ErrorMsg = "保存成功！" };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        #endregion
    }
}
