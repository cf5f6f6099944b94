using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊病人服务：病人档案、挂号排班与回收站
    /// </summary>
    public partial class OuPatientService : IServicesOuPatient
    {
        #region 病人档案

        /// <summary>
        /// 按卡号查病人（有效、未隐藏）；isGetByIDcard 时按身份证号查
        /// </summary>
        public List<BsPatient> SelectByCardNo(string cardNo, bool isGetByIDcard)
        {
            cardNo = (cardNo ?? "").Trim();
            if (cardNo == "")
                return new List<BsPatient>();
            if (isGetByIDcard)
                return db.GetList<BsPatient>(t => (t.IDNO == cardNo || t.IdCardNo == cardNo) && t.IsActive && !t.IsHide);
            return db.GetList<BsPatient>(t => t.CardNo == cardNo && t.IsActive && !t.IsHide);
        }

        /// <summary>
        /// 病人详情：病人档案（带网站用户编码）与照片；没有此病人时为 null
        /// </summary>
        public uspBsPatient GetUspBsPatient(int patID, int locationID)
        {
            BsPatient patient = db.GetModelByID<BsPatient>(patID);
            if (patient == null)
                return null;
            uspBsPatient result = new EmitService.EmitService().ConvertTo<BsPatient, uspBsPatient>(patient);
            BsPatientPhoto photo = db.Get<BsPatientPhoto>(t => t.PatientId == patID);
            result.PatientPhoto = photo == null ? null : photo.Photo;
            return result;
        }

        /// <summary>
        /// 发票号是否已用：已有同号的有效单据时 ErrorCode 为 -1 并说明，否则为 0
        /// </summary>
        public ReturnValue CheckInvoNoHasBeenUse(GblInvTypeEnum InvoiceType, string invoNo)
        {
            ReturnValue result = new ReturnValue();
            OuInvoice invoice = db.Get<OuInvoice>(t => t.InvoNo == invoNo && !t.IsCancel);
            if (invoice == null)
            {
                result.ErrorCode = 0;
            }
            else
            {
                result.ErrorCode = -1;
                result.ErrorMsg = string.Format("发票号【{0}】已被使用！", invoNo);
            }
            return result;
        }

        #endregion

        #region 挂号与排班

        /// <summary>
        /// 重复预约：病人同一天同一时段同一医生已有的未取消预约 ID，没有时为 0
        /// </summary>
        public int CheckPatientRepeatBooking(int patID, int TimeSpanId, int doctorID, DateTime PreRegTime)
        {
            DateTime begin = PreRegTime.Date;
            DateTime end = begin.AddDays(1);
            OuHosInfo info = db.GetList<OuHosInfo>(t => t.PatId == patID && t.TimeSpanId == TimeSpanId && t.DoctorId == doctorID
                && t.IsPreReg && t.IsCancel == 0 && !t.IsHide && t.PRERegTime >= begin && t.PRERegTime < end)
                .OrderBy(t => t.ID).LastOrDefault();
            return info == null ? 0 : info.ID;
        }

        /// <summary>
        /// 挂号费用标准
        /// </summary>
        public List<uspBsRegPatAmountQry> GetBsRegPatAmount()
        {
            return db.GetAllList<BsRegPatAmount>().Select(t => new uspBsRegPatAmountQry
            {
                ID = t.ID,
                RegTypeID = t.RegTypeID,
                PatTypeID = t.PatTypeID,
                RegFee = t.RegFee,
                DiagnoFee = t.DiagnoFee,
                OtherFee1 = t.OtherFee1,
                OtherFee2 = t.OtherFee2,
                TotalDiagnoFee = t.RegFee + t.DiagnoFee + t.OtherFee1 + t.OtherFee2
            }).ToList();
        }

        /// <summary>
        /// 诊室今日起排班的医生（有效排班与有效用户）
        /// </summary>
        public List<uspOuDoctorQry> GetBsUserWitnGroup(int locationID)
        {
            DateTime today = db.GetServerDate();
            return (from ouday in db.DataRepository.GetQueryable<OuDaySchedule>()
                    join bsuse in db.DataRepository.GetQueryable<BsUser>() on ouday.DoctorId equals bsuse.ID
                    where ouday.LocationId == locationID && ouday.ScheduleDate >= today && ouday.IsActive && bsuse.IsActive
                    select new uspOuDoctorQry
                    {
                        ID = bsuse.ID,
                        Name = bsuse.Name,
                        WeekPlanID = ouday.WeekPlanID,
                        TimeSpanId = ouday.TimeSpanId,
                        RegTypeId = ouday.RegTypeId,
                        LocationId = ouday.LocationId,
                        DepartmentID = bsuse.DepartmentID,
                        IsCancel = ouday.IsStop
                    }).ToList().OrderBy(t => t.ID).ThenBy(t => t.TimeSpanId).ToList();
        }

        /// <summary>
        /// 医生周排班：每个医生、时段一行，周一至周日各列为当天的挂号类别与限号（"类别/限号"，不排为空）；
        /// weekday 为 -1 时不限星期，否则只要这一天排了的；行 ID 为排班（BsDocRegType）ID；addRoomName 时带诊室名称
        /// </summary>
        public List<uspGetDocRegTypeQry> GetUspGetDocRegType(int locationID, int timeSpanID, int doctorID, int regTypeID, int? weekday, bool addRoomName)
        {
            var rows = (from d in db.DataRepository.GetQueryable<BsDocRegType>()
                        from s in db.DataRepository.GetQueryable<BsRegTimeSpan>().Where(x => x.ID == d.TimeSpanId).DefaultIfEmpty()
                        from l in db.DataRepository.GetQueryable<BsLocation>().Where(x => x.ID == d.LocationId).DefaultIfEmpty()
                        where d.IsActive && (locationID == 0 || d.LocationId == locationID) && (timeSpanID == 0 || d.TimeSpanId == timeSpanID)
                            && (doctorID == 0 || d.DoctorId == doctorID) && (regTypeID == 0 || d.RegTypeId == regTypeID)
                        select new { d, TimeSpanName = s.Name, LocationName = l.Name }).ToList();
            var result = new List<uspGetDocRegTypeQry>();
            foreach (var group in rows.GroupBy(t => new { t.d.DoctorId, t.d.TimeSpanId, t.d.LocationId }))
            {
                // 星期日存 7（EnumWeekDay）或 0
                Func<int, BsDocRegType> plan = w => group.Where(t => t.d.WeekDay % 7 == w % 7).Select(t => t.d).FirstOrDefault();
                if (weekday.HasValue && weekday.Value >= 0 && plan(weekday.Value) == null)
                    continue;
                Func<int, string> day = w =>
                {
                    var item = plan(w);
                    return item == null ? "" : item.RegTypeId + "/" + item.LimitNum;
                };
                var first = group.First();
                result.Add(new uspGetDocRegTypeQry
                {
                    // 行 ID 为周一至周日第一个排了的那天的排班 ID（删除、修改按它）
                    ID = Enumerable.Range(1, 7).Select(plan).First(t => t != null).ID,
                    TimeSpanName = first.TimeSpanName,
                    LocationName = addRoomName ? first.LocationName : null,
                    SUDInfo = day(7),
                    MDInfo = day(1),
                    TDInfo = day(2),
                    WDInfo = day(3),
                    TUDInfo = day(4),
                    FDInfo = day(5),
                    STDInfo = day(6)
                });
            }
            return result;
        }

        #endregion

        #region 回收站

        /// <summary>
        /// 回收站：时段内隐藏（删除到回收站）的病人、就诊、预约与收费记录；category 为类别（病人基本信息、病人就诊信息、
        /// 病人预约信息、病人收费信息，空为全部），patientName 为姓名的一部分，doctorId 为 0 时不限医生
        /// </summary>
        public List<UspRecycleItem> GetUspRecycleItem(DateTime begingTime, DateTime endTime, string patientName, int doctorId, string category)
        {
            category = category ?? "";
            patientName = (patientName ?? "").Trim();
            List<UspRecycleItem> result = new List<UspRecycleItem>();
            if (category == "" || category == "病人基本信息")
            {
                var patients = db.GetList<BsPatient>(t => t.IsHide && t.HideOperTime >= begingTime && t.HideOperTime <= endTime
                    && (doctorId == 0 || t.DoctorId == doctorId) && (patientName == "" || t.Name.Contains(patientName)));
                result.AddRange(patients.Select(t => NewRecycleItem(t, t.ID, t.Status, t.HideOperTime, "客人基本信息")));
            }
            bool visits = category == "" || category == "病人就诊信息";
            bool bookings = category == "" || category == "病人预约信息";
            if (visits || bookings)
            {
                var hosInfos = (from h in db.DataRepository.GetQueryable<OuHosInfo>()
                                join p in db.DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                                where h.IsHide && !p.IsHide && h.HideOperTime >= begingTime && h.HideOperTime <= endTime
                                    && (doctorId == 0 || h.DoctorId == doctorId) && (patientName == "" || p.Name.Contains(patientName))
                                select h).ToList();
                foreach (OuHosInfo h in hosInfos)
                {
                    bool isBooking = h.IsPreReg && h.RegTime == DateTime.MinValue;
                    if (isBooking ? bookings && h.IsCancel == 0 : visits)
                        result.Add(NewRecycleItem(h, h.ID, h.Status, h.HideOperTime, isBooking ? "客人预约信息" : "客人就诊信息"));
                }
            }
            if (category == "" || category == "病人收费信息")
            {
                var invoices = (from i in db.DataRepository.GetQueryable<OuInvoice>()
                                join p in db.DataRepository.GetQueryable<BsPatient>() on i.PatId equals p.ID
                                where i.IsHide && !p.IsHide && i.HideOperTime >= begingTime && i.HideOperTime <= endTime
                                    && (doctorId == 0 || i.DoctorId == doctorId) && (patientName == "" || p.Name.Contains(patientName))
                                select i).ToList();
                foreach (OuInvoice i in invoices)
                {
                    OuHosInfo h = db.GetModelByID<OuHosInfo>(i.MzRegId);
                    if (h == null || !h.IsHide)
                        result.Add(NewRecycleItem(i, i.ID, i.InvoStatus, i.HideOperTime, "客人收费信息"));
                }
            }
            return result;
        }

        private static UspRecycleItem NewRecycleItem(BaseModel model, int id, int status, DateTime time, string tableType)
        {
            return new UspRecycleItem { ID = id, ModelItem = model, StatusValue = status, delectTime = time, TableType = tableType };
        }

        #endregion

        #region 会员

        /// <summary>
        /// 会员卡的积分记录（有效的）
        /// </summary>
        public List<VipIntegral> GetLstVipIntegralListByCardID(int cardId)
        {
            return db.GetList<VipIntegral>(t => t.VipCardID == cardId && t.IsActive).OrderByDescending(t => t.OperTime).ToList();
        }

        /// <summary>
        /// 会员卡的优惠项目
        /// </summary>
        public List<VipReckoningCharge> GetVipReckoningChargeListByCardId(int cardId)
        {
            return db.GetList<VipReckoningCharge>(t => t.VipCardID == cardId).OrderBy(t => t.ID).ToList();
        }

        /// <summary>
        /// 会员卡的充值记录，新的在前
        /// </summary>
        public List<OuRecharge> GetOuRechargeListByVipCardID(int vipCardID)
        {
            return db.GetList<OuRecharge>(t => t.VipCardID == vipCardID).OrderByDescending(t => t.ID).ToList();
        }

        /// <summary>
        /// 病人的充值记录，新的在前（第一条的余额为当前余额）
        /// </summary>
        public List<OuRecharge> GetOuRechargeListByPatID(int patID)
        {
            return db.GetList<OuRecharge>(t => t.PatID == patID).OrderByDescending(t => t.ID).ToList();
        }

        /// <summary>
        /// 病人的会员卡（patID 非 0 时按病人），或指定的一张卡（vipCardID 非 0 时）
        /// </summary>
        public List<VipCard> GetLstVipCardByPatIDOrVipCardID(int patID, int vipCardID)
        {
            return db.GetList<VipCard>(t => (patID == 0 || t.PatID == patID) && (vipCardID == 0 || t.ID == vipCardID) && (patID != 0 || vipCardID != 0))
                .OrderByDescending(t => t.ID).ToList();
        }

        /// <summary>
        /// 会员卡消费记录：充值、优惠项目、积分与家庭成员
        /// </summary>
        public PMVIPConsumingRecords GetVIPConsumingRecordsByVIPCardID(int vipCardID)
        {
            return new PMVIPConsumingRecords
            {
                RechargeDtl = GetOuRechargeListByVipCardID(vipCardID),
                VipReckoningChargeDtl = GetVipReckoningChargeListByCardId(vipCardID),
                VipIntegralDtl = GetLstVipIntegralListByCardID(vipCardID),
                MemberDtl = db.GetList<VipBinding>(t => t.VipCardID == vipCardID),
                VIPCardLogDtl = new List<VipCardLog>()
            };
        }

        #endregion
    }
}
