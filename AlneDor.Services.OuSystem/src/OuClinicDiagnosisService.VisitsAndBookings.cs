using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊诊断服务类：就诊病人列表、预约与回访
    /// </summary>
    public partial class OuClinicDiagnosisService
    {
        /// <summary>
        /// 本服务自身的数据访问
        /// </summary>
        private DBServiceBase _db
        {
            get { return this; }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        public int Delete<T>(IEnumerable<T> list) where T : class
        {
            return Delete(list, false);
        }

        #region 就诊病人

        /// <summary>
        /// 就诊病人状态：已收费 3，已就诊 4，已到 2，预约未到 1
        /// </summary>
        private static int GetPatientStatus(OuHosInfo hos)
        {
            if (hos.IsCharge)
                return 3;
            if (hos.DiagnDept != 0)
                return 4;
            if (hos.RegTime != DateTime.MinValue)
                return 2;
            return 1;
        }

        /// <summary>
        /// 预约状态：未到且已过预约时段的为超时（2），未到的为 1，已到的为 0
        /// </summary>
        private static int GetBookedPatientStatus(OuHosInfo hos, DateTime now)
        {
            if (!hos.IsPreReg || hos.RegTime != DateTime.MinValue)
                return 0;
            DateTime end = hos.PRERegTime.Date.AddDays(1);
            TimeSpan timeEnd;
            if (!string.IsNullOrWhiteSpace(hos.TimeEnd) && TimeSpan.TryParse(hos.TimeEnd, out timeEnd))
                end = hos.PRERegTime.Date.Add(timeEnd);
            return end < now ? (int)BookedPatientStatusEnum.OutOfTime : 1;
        }

        /// <summary>
        /// 按条件查询门诊就诊记录（未隐藏），带病人、医生、诊室与会员卡信息
        /// </summary>
        private List<uspHisOuPatientQry> QueryHisOuPatient(Expression<Func<OuHosInfo, bool>> filter)
        {
            var query = from h in DataRepository.GetQueryable<OuHosInfo>().Where(filter)
                        join p in DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                        from d in DataRepository.GetQueryable<BsUser>().Where(u => u.ID == h.DoctorId).DefaultIfEmpty()
                        from l in DataRepository.GetQueryable<BsLocation>().Where(x => x.ID == h.RegDept).DefaultIfEmpty()
                        where !h.IsHide && !p.IsHide
                        select new { h, p, DoctorName = d.Name, DoctorCode = d.Code, LocationName = l.Name };
            var rows = query.ToList();
            List<int> patIds = rows.Select(t => t.p.ID).Distinct().ToList();
            List<VipCard> cards = patIds.Count == 0 ? new List<VipCard>()
                : DataRepository.GetQueryable<VipCard>().Where(t => patIds.Contains(t.PatID)).ToList();
            DateTime now = GetServerTime();
            return rows.Select(t =>
            {
                VipCard card = cards.Where(c => c.PatID == t.p.ID).OrderByDescending(c => c.ID).FirstOrDefault();
                TimeSpan begin;
                return new uspHisOuPatientQry
                {
                    ID = t.h.ID,
                    PatId = t.p.ID,
                    PatientName = t.p.Name,
                    Sex = t.p.Sex,
                    Age = t.p.Age,
                    AgeMonth = t.p.AgeMonth,
                    AgeDay = t.p.AgeDay,
                    AgeString = string.IsNullOrEmpty(t.h.AgeString) ? t.p.AgeString : t.h.AgeString,
                    BirthDate = t.p.BirthDate,
                    CardNo = t.p.CardNo,
                    Mobile = t.p.Mobile,
                    IdCardNo = t.p.IdCardNo,
                    AddressHome = t.p.AddressHome,
                    MedicareNo = t.p.MedicareNo,
                    NationId = t.p.NationId,
                    PyCode = t.p.PyCode,
                    WbCode = t.p.WbCode,
                    PersonHistory = t.p.PersonHistory,
                    IsHideIllness = t.p.IsHideIllness,
                    IsWebBinding = t.p.IsWebBinding,
                    IsBaby = t.h.IsBaby,
                    EndMenstruationTime = t.h.EndMenstruationTime,
                    DoctorId = t.h.DoctorId,
                    DoctorName = t.DoctorName,
                    DoctorCode = t.DoctorCode,
                    NurseId = t.h.NurseID,
                    RegDept = t.h.RegDept,
                    DiagnDept = t.h.DiagnDept,
                    DepartmentID = t.h.DepartmentID,
                    LocationName = t.LocationName,
                    RegTime = t.h.RegTime,
                    PreRegTime = t.h.PRERegTime,
                    BeginTime = TimeSpan.TryParse(t.h.TimeBegin, out begin) ? (t.h.RegTime != DateTime.MinValue ? t.h.RegTime : t.h.PRERegTime).Date.Add(begin) : t.h.RegTime,
                    OperTime = t.h.OperTime,
                    IsPreReg = t.h.IsPreReg,
                    IsCharge = t.h.IsCharge,
                    IsTjOver = t.h.IsTjOver,
                    MzRegNo = t.h.MzRegNo,
                    PatTypeId = t.h.PatTypeId,
                    PatTypeName = t.h.PatTypeName,
                    RegTypeId = t.h.RegTypeId,
                    RegFee = t.h.RegFee,
                    TimeSpanId = t.h.TimeSpanId,
                    TimeSpanSubName = t.h.TimeSpanSubName,
                    Height = t.h.Height,
                    Weight = t.h.Weight,
                    MainInform = t.h.MainInform,
                    Pathography = t.h.Pathography,
                    TreatmentAdvise = t.h.TreatmentAdvise,
                    Comments = t.h.Comments,
                    BookingPurpose = t.h.BookingPurpose,
                    CnBookingPurpose = t.h.CnBookingPurpose,
                    AdviserStatus = t.h.AdviserStatus,
                    PatientStatus = GetPatientStatus(t.h),
                    BookedPatientStatus = GetBookedPatientStatus(t.h, now),
                    IsVip = card != null,
                    VipCardID = card == null ? 0 : card.ID,
                    VipCardNo = card == null ? null : card.VipCardNo,
                    VipDiscount = card == null ? 0 : card.Discount
                };
            }).ToList();
        }

        /// <summary>
        /// 诊室与医生的就诊病人：isAlready 为已诊（DiagnDept 非 0），否则未诊；按挂号时间在 [fromTime, toTime) 内；
        /// isPreReg 为 true 时只要由预约来的，否则全部（已到的预约也在内）
        /// </summary>
        public List<uspHisOuPatientQry> GetRegisterList(int locationId, int doctorId, bool isAlready, bool isPreReg, DateTime fromTime, DateTime toTime)
        {
            return QueryHisOuPatient(t => (locationId == 0 || t.RegDept == locationId) && (doctorId == 0 || t.DoctorId == doctorId)
                && (!isPreReg || t.IsPreReg) && t.IsCancel == 0 && t.RegTime >= fromTime && t.RegTime < toTime
                && (isAlready ? t.DiagnDept != 0 : t.DiagnDept == 0))
                .OrderBy(t => t.RegTime).ToList();
        }

        /// <summary>
        /// 今日就诊病人（今日挂号或今日预约）：doctorId 为 0 时全诊室；不能查看隐私病情的去掉隐私病人；
        /// partName 为参与人（医生之外参与此次就诊的人）
        /// </summary>
        public List<uspHisOuPatientQry> GetAllRegisterList(int locationId, int doctorId, bool CanSeeIllness, string partName)
        {
            DateTime today = GetServerDate();
            DateTime tomorrow = today.AddDays(1);
            bool hasPart = doctorId != 0 && !string.IsNullOrEmpty(partName);
            List<uspHisOuPatientQry> list = QueryHisOuPatient(t => (locationId == 0 || t.RegDept == locationId) && t.IsCancel == 0
                && ((t.RegTime >= today && t.RegTime < tomorrow) || (t.IsPreReg && t.PRERegTime >= today && t.PRERegTime < tomorrow))
                && (doctorId == 0 || t.DoctorId == doctorId || (hasPart && ("," + t.Participants.Replace(", ", ",") + ",").Contains("," + partName + ","))));
            if (!CanSeeIllness)
                list = list.Where(t => !t.IsHideIllness).ToList();
            return list.OrderBy(t => t.RegTime == DateTime.MinValue ? t.PreRegTime : t.RegTime).ToList();
        }

        /// <summary>
        /// 病人的全部就诊记录（今天以前没来的预约不算），新的在前，以后的预约排在最后
        /// </summary>
        public List<uspHisOuPatientQry> GetAllRegisterListByPatID(int patID)
        {
            DateTime today = GetServerTime().Date;
            return QueryHisOuPatient(t => t.PatId == patID && t.IsCancel == 0 && (t.RegTime != DateTime.MinValue || t.PRERegTime >= today))
                .OrderBy(t => t.RegTime == DateTime.MinValue && t.PreRegTime >= today.AddDays(1))
                .ThenByDescending(t => t.RegTime == DateTime.MinValue ? t.PreRegTime : t.RegTime).ToList();
        }

        /// <summary>
        /// 一次就诊的病人信息，没有时为 null
        /// </summary>
        public uspHisOuPatientQry GetOuPatientQry(int mzRegID)
        {
            return QueryHisOuPatient(t => t.ID == mzRegID).FirstOrDefault();
        }

        /// <summary>
        /// 日期段内的就诊病人：挂号或预约时间在 [startTime, endTime) 内（今天以前没来的预约不算）；doctorID 为 0 时不限医生，partName 为参与人
        /// </summary>
        public List<uspHisOuPatientQry> SearchOuPatientQryByDate(DateTime startTime, DateTime endTime, int doctorID, int locationID, string partName)
        {
            bool hasPart = doctorID != 0 && !string.IsNullOrEmpty(partName);
            DateTime today = GetServerTime().Date;
            return QueryHisOuPatient(t => (locationID == 0 || t.RegDept == locationID) && t.IsCancel == 0
                && ((t.RegTime >= startTime && t.RegTime < endTime) || (t.IsPreReg && t.RegTime == DateTime.MinValue && t.PRERegTime >= startTime && t.PRERegTime >= today && t.PRERegTime < endTime))
                && (doctorID == 0 || t.DoctorId == doctorID || (hasPart && ("," + t.Participants.Replace(", ", ",") + ",").Contains("," + partName + ","))))
                .OrderByDescending(t => t.RegTime == DateTime.MinValue ? t.PreRegTime : t.RegTime).ToList();
        }

        #endregion

        #region 预约日历

        /// <summary>
        /// 医生预约（含隐藏与否的条件），预约日期（回收站按放入时间）在 [startTime, endTime] 内
        /// </summary>
        private List<UspPreRegInfoQry> QueryPreRegInfo(int doctorId, DateTime startTime, DateTime endTime, bool isHide)
        {
            var query = from h in DataRepository.GetQueryable<OuHosInfo>()
                        join p in DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                        from d in DataRepository.GetQueryable<BsUser>().Where(u => u.ID == h.DoctorId).DefaultIfEmpty()
                        where h.IsPreReg && h.IsCancel == 0 && h.IsHide == isHide && (doctorId == 0 || h.DoctorId == doctorId)
                            && (isHide ? h.HideOperTime : h.PRERegTime) >= startTime && (isHide ? h.HideOperTime : h.PRERegTime) <= endTime
                        select new { h, p, DoctorName = d.Name };
            return query.ToList().Select(t => new UspPreRegInfoQry
            {
                ID = t.h.ID,
                PatID = t.p.ID,
                PatName = t.p.Name,
                PatSex = t.p.Sex,
                PatCardNo = t.p.CardNo,
                Mobile = t.p.Mobile,
                AgeString = t.p.AgeString,
                IsWebBinding = t.p.IsWebBinding,
                DoctorName = t.DoctorName,
                PreRegTime = t.h.PRERegTime,
                TimeBegin = t.h.TimeBegin,
                PreRegTimeSpan = t.h.TimeBegin + "-" + t.h.TimeEnd,
                IsReg = t.h.RegTime != DateTime.MinValue,
                OperTime = t.h.OperTime,
                HideOperTime = t.h.HideOperTime
            }).ToList();
        }

        /// <summary>
        /// 医生在时间段内的预约（未取消、未放入回收站）
        /// </summary>
        public List<UspPreRegInfoQry> GetPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime)
        {
            return QueryPreRegInfo(doctorId, startTime, endTime, false);
        }

        /// <summary>
        /// 预约回收站：医生被放入回收站而未删除的预约，放入时间到 endTime 当天为止
        /// </summary>
        public List<UspPreRegInfoQry> GetOutPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime)
        {
            return QueryPreRegInfo(doctorId, startTime, endTime.Date.AddDays(1).AddSeconds(-1), true);
        }

        /// <summary>
        /// 清空预约回收站：本人放入回收站的预约全部置为取消
        /// </summary>
        public bool ClearOutPreRegInfo(int userId)
        {
            try
            {
                DateTime time = GetServerTime();
                Commit(() => Update<OuHosInfo>(new { IsCancel = 1, CancelTime = time, CancelOperId = userId },
                    t => t.IsPreReg && t.IsHide && t.IsCancel == 0 && t.HideOperID == userId));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region 回访

        /// <summary>
        /// 病人的回访记录，新的在前
        /// </summary>
        public List<UspFollowPatientQry> GetFollowPatientQry(int patId)
        {
            return GetList<FollowPatient>(t => t.PatID == patId && !t.IsDeleted)
                .OrderByDescending(t => t.FollowTime)
                .Select(t => new UspFollowPatientQry { ID = t.ID })
                .ToList();
        }

        /// <summary>
        /// 医生到今天为止尚未回访的病人（本人建立或本人就诊的回访，就诊不在回收站）
        /// </summary>
        public List<FollowPatient> GetNoFollowPatientList(int doctorID)
        {
            DateTime tomorrow = GetServerDate().AddDays(1);
            int appointment = (int)EnumFollowStatus.Appointment;
            var query = from f in DataRepository.GetQueryable<FollowPatient>()
                        from h in DataRepository.GetQueryable<OuHosInfo>().Where(x => x.ID == f.MzRegID).DefaultIfEmpty()
                        from p in DataRepository.GetQueryable<BsPatient>().Where(x => x.ID == f.PatID).DefaultIfEmpty()
                        where f.FollowStatus == appointment && !f.IsDeleted && f.FollowTime < tomorrow
                            && (f.OperID == doctorID || h.DoctorId == doctorID)
                        select new { f, PatName = p.Name, IsHideIllness = p.IsHideIllness, IsWebBinding = p.IsWebBinding, VisitIsHide = h.IsHide };
            return query.ToList().Where(t => !t.VisitIsHide).Select(t =>
            {
                t.f.PatientName = t.PatName ?? t.f.PatientName;
                t.f.IsHideIllness = t.IsHideIllness;
                t.f.IsWebBinding = t.IsWebBinding;
                return t.f;
            }).OrderBy(t => t.FollowTime).ToList();
        }

        #endregion

        #region 医生

        /// <summary>
        /// 我的主页：医生资料，非医生（没有此用户或不开处方）时为 null
        /// </summary>
        public UspMyBlogDoctorInfo GetMyBlogDoctorInfo(int userId)
        {
            BsUser user = GetModelByID<BsUser>(userId);
            if (user == null || !user.IsRecipe)
                return null;
            return new UspMyBlogDoctorInfo
            {
                ID = user.ID,
                DoctorName = user.Name,
                DocLevelID = user.DocLevId,
                LocationID = user.LocationId,
                Introduce = user.Introduce,
                PictureSource = user.PictureSource
            };
        }

        /// <summary>
        /// 医生某日已得红包金额
        /// </summary>
        public double GetMoneywx(DateTime dateday, int docid)
        {
            DateTime begin = dateday.Date;
            DateTime end = begin.AddDays(1);
            return DataRepository.GetQueryable<BsWeChatMoney>()
                .Where(t => t.DoctorId == docid && t.Opertime >= begin && t.Opertime < end)
                .ToList().Sum(t => t.Money);
        }

        #endregion
    }
}
