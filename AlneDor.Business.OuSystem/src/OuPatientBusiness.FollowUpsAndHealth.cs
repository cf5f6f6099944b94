using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;

namespace AlneDor.Business.OuSystem
{
    /// <summary>
    /// 门诊病人业务：回访、短信记录、事务、周报、用户与健康管理
    /// </summary>
    public partial class OuPatientBusiness : IOuPatientBusiness
    {
        #region 回访

        /// <summary>
        /// 回访记录（未删除的，就诊不在回收站的）带病人现在的姓名（没有病人时为回访所记的）、隐私病情与就诊的诊室和医生
        /// </summary>
        private List<uspFollowPatient> QueryFollowPatient(IQueryable<FollowPatient> follows)
        {
            var rows = (from f in follows
                        from p in _db.DataRepository.GetQueryable<BsPatient>().Where(x => x.ID == f.PatID).DefaultIfEmpty()
                        from h in _db.DataRepository.GetQueryable<OuHosInfo>().Where(x => x.ID == f.MzRegID).DefaultIfEmpty()
                        where !f.IsDeleted
                        select new { f, PatName = p.Name, IsHideIllness = p.IsHideIllness, LocationID = h.RegDept, DoctorID = h.DoctorId, VisitIsHide = h.IsHide }).ToList();
            return rows.Where(t => !t.VisitIsHide).Select(t => new uspFollowPatient
            {
                ID = t.f.ID,
                MzRegID = t.f.MzRegID,
                LocationID = t.LocationID,
                DoctorID = t.DoctorID,
                PatientName = t.PatName ?? t.f.PatientName,
                FollowTime = t.f.FollowTime,
                FollowContent = t.f.FollowContent,
                FollowStatus = t.f.FollowStatus,
                IsHideIllness = t.IsHideIllness
            }).ToList();
        }

        /// <summary>
        /// 回访列表：回访日期在 [beginDate, endDate] 当天内，followStatus 为“所有回访”（3）或界面的“全部”、空白项（-1、-2）时不限状态，
        /// followType 为“所有回访”（2）或界面的“全部”（0）时不限类型，
        /// patName 为姓名的一部分，LocationID 非 0 时只要该诊室就诊的
        /// </summary>
        public List<uspFollowPatient> GetFollowPatientList(DateTime beginDate, DateTime endDate, int followStatus, int followType, string patName, int LocationID)
        {
            DateTime begin = beginDate.Date;
            DateTime end = endDate.Date.AddDays(1);
            bool allStatus = followStatus == (int)EnumFollowStatus.所有回访 || followStatus < 0;
            bool allType = followType == (int)EnumFollowType.所有回访 || followType == 0;
            patName = (patName ?? "").Trim();
            var follows = _db.DataRepository.GetQueryable<FollowPatient>()
                .Where(t => t.FollowTime >= begin && t.FollowTime < end && (allStatus || t.FollowStatus == followStatus) && (allType || t.FollowType == followType));
            return QueryFollowPatient(follows)
                .Where(t => (patName == "" || (t.PatientName ?? "").Contains(patName)) && (LocationID == 0 || t.LocationID == LocationID || t.MzRegID == 0))
                .OrderBy(t => t.FollowTime).ToList();
        }

        /// <summary>
        /// 病人的回访记录
        /// </summary>
        public List<uspFollowPatient> GetLstFollowPatient(int patID)
        {
            return QueryFollowPatient(_db.DataRepository.GetQueryable<FollowPatient>().Where(t => t.PatID == patID)).OrderByDescending(t => t.FollowTime).ToList();
        }

        /// <summary>
        /// 一条回访记录，没有时为 null
        /// </summary>
        public uspFollowPatient GetFollowPatientByID(int followPatientID)
        {
            return QueryFollowPatient(_db.DataRepository.GetQueryable<FollowPatient>().Where(t => t.ID == followPatientID)).FirstOrDefault();
        }

        /// <summary>
        /// 回访查询（就诊不在回收站的）：回访日期在 [beginDate, endDate] 当天内，状态与类型为“所有回访”时不限，patID 非 0 时按病人，否则按姓名的一部分
        /// </summary>
        public List<FollowPatient> SearchFollowPatientList(DateTime beginDate, DateTime endDate, int followStatus, int followType, int patID, string patName, int LocationID)
        {
            DateTime begin = beginDate.Date;
            DateTime end = endDate.Date.AddDays(1);
            bool allStatus = followStatus == (int)EnumFollowStatus.所有回访 || followStatus == 0;
            bool allType = followType == (int)EnumFollowType.所有回访 || followType == 0;
            patName = (patName ?? "").Trim();
            var rows = (from f in _db.DataRepository.GetQueryable<FollowPatient>()
                        from p in _db.DataRepository.GetQueryable<BsPatient>().Where(x => x.ID == f.PatID).DefaultIfEmpty()
                        from h in _db.DataRepository.GetQueryable<OuHosInfo>().Where(x => x.ID == f.MzRegID).DefaultIfEmpty()
                        where !f.IsDeleted && f.FollowTime >= begin && f.FollowTime < end
                            && (allStatus || f.FollowStatus == followStatus) && (allType || f.FollowType == followType)
                            && (patID == 0 || f.PatID == patID)
                        select new { f, PatName = p.Name, IsHideIllness = p.IsHideIllness, IsWebBinding = p.IsWebBinding, RegDept = h.RegDept, VisitIsHide = h.IsHide }).ToList();
            return rows.Where(t => !t.VisitIsHide && (patName == "" || (t.PatName ?? t.f.PatientName ?? "").Contains(patName)) && (LocationID == 0 || t.RegDept == LocationID || t.f.MzRegID == 0))
                .Select(t =>
                {
                    t.f.PatientName = t.PatName ?? t.f.PatientName;
                    t.f.IsHideIllness = t.IsHideIllness;
                    t.f.IsWebBinding = t.IsWebBinding;
                    return t.f;
                }).OrderBy(t => t.FollowTime).ToList();
        }

        #endregion

        #region 短信、事务与周报

        /// <summary>
        /// 保存一条沟通（短信）记录，没有操作时间时取服务器时间
        /// </summary>
        public ReturnValue SaveSmsOuCommunicateLogToDatabase(OuCommunicateLog infoOuCommunicateLog)
        {
            try
            {
                if (infoOuCommunicateLog.OperTime == DateTime.MinValue)
                    infoOuCommunicateLog.OperTime = _db.GetServerTime();
                infoOuCommunicateLog.IsModify = true;
                int id = _db.Save(infoOuCommunicateLog);
                return new ReturnValue { ErrorCode = 0, Returns = id };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 本人的事务（事务时间在 [beginDate, endDate] 当天内）
        /// </summary>
        public List<MyAffairs> GetLstMyAffairsByDateAndOperID(int operID, DateTime beginDate, DateTime endDate)
        {
            DateTime begin = beginDate.Date;
            DateTime end = endDate.Date.AddDays(1);
            return _db.GetList<MyAffairs>(t => (t.OperID == operID || t.RemindUserID == operID) && t.AffairTime >= begin && t.AffairTime < end)
                .OrderBy(t => t.AffairTime).ToList();
        }

        /// <summary>
        /// 周报（门诊病历中的周报类）：发布时间在 [beginDate, endDate) 内，operID 非 0 时只要本人的
        /// </summary>
        public List<uspWeeklyEmrQry> GetWeeklyList(DateTime beginDate, DateTime endDate, int operID)
        {
            return _db.GetList<InEMR>(t => t.CatalogId == 3 && t.RealeaseTime >= beginDate && t.RealeaseTime < endDate && (operID == 0 || t.OperId == operID))
                .OrderByDescending(t => t.RealeaseTime)
                .Select(t => new uspWeeklyEmrQry { ID = t.ID, IsAuth = t.IsAuth, OperId = t.OperId })
                .ToList();
        }

        #endregion

        #region 用户

        /// <summary>
        /// 保存员工，记修改人与时间；已有员工保留库里的密码（界面不改密码，由重置密码、修改密码改）；可登录诊所（LocationIDs，"3|7"）存为员工的诊所（BsUserLocation，登录按它列诊所）
        /// </summary>
        public ReturnValue SaveUser(BsUser bsUser, int operID)
        {
            try
            {
                DateTime time = _db.GetServerTime();
                bsUser.ModiOperId = operID;
                bsUser.ModiTime = time;
                if (bsUser.ID == 0)
                {
                    if (bsUser.OperTime == DateTime.MinValue)
                        bsUser.OperTime = time;
                    _db.Add(bsUser);
                }
                else
                {
                    bsUser.Password = _db.GetModelByID<BsUser>(bsUser.ID).Password;
                    _db.Update(bsUser);
                }
                int userId = bsUser.ID;
                _db.Delete<BsUserLocation>(t => t.OperId == userId, false);
                foreach (string locationId in bsUser.LocationIDs.Split('|'))
                    _db.Add(new BsUserLocation { OperId = userId, LocationId = int.Parse(locationId) });
                return new ReturnValue { ErrorCode = 0, Returns = bsUser.ID };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 重置密码（password 为加密后的密码）
        /// </summary>
        public ReturnValue ResetPassWord(string password, int userID)
        {
            try
            {
                int count = _db.Update<BsUser>(new { Password = password }, t => t.ID == userID);
                return count > 0 ? new ReturnValue { ErrorCode = 0 } : new ReturnValue { ErrorCode = -1, ErrorMsg = "没有此用户！" };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        #endregion

        #region 健康管理

        /// <summary>
        /// 健康管理登记的保存结果：成功为 1，出错为 -1
        /// </summary>
        private ReturnValue SaveFirst<T>(T entity, System.Linq.Expressions.Expression<Func<T, bool>> sameRecord) where T : BaseModel
        {
            try
            {
                T old = _db.Get(sameRecord);
                if (old != null)
                {
                    entity.ID = old.ID;
                    _db.Update(entity);
                }
                else
                {
                    entity.ID = 0;
                    _db.Add(entity);
                }
                return new ReturnValue { ErrorCode = 1, Returns = entity.ID };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 保存就诊的健康管理病人资料（每次就诊一份，已有的改写）
        /// </summary>
        public ReturnValue SaveFirstHmAdPatInfo(HmAdPatInfo patInfo)
        {
            return SaveFirst(patInfo, t => t.MzRegId == patInfo.MzRegId && t.PatId == patInfo.PatId);
        }

        /// <summary>
        /// 保存病人的生活作息登记（每人一份，已有的改写）
        /// </summary>
        public ReturnValue SaveFirstHmdDeng(HmDeng deng)
        {
            return SaveFirst(deng, t => t.PatId == deng.PatId);
        }

        /// <summary>
        /// 保存病人的饮食登记（每人一份，已有的改写）
        /// </summary>
        public ReturnValue SaveFirstHmFoodDeng(HmFoodDeng foodDeng)
        {
            return SaveFirst(foodDeng, t => t.PatId == foodDeng.PatId);
        }

        /// <summary>
        /// 新增健康顾问预约
        /// </summary>
        public ReturnValue SaveHealthCounselor(OuHealthCounselor healthCounselor)
        {
            try
            {
                healthCounselor.ID = 0;
                int id = _db.Add(healthCounselor);
                return new ReturnValue { ErrorCode = 0, Returns = id };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 修改健康顾问预约
        /// </summary>
        public ReturnValue UpdateHealthCounselor(OuHealthCounselor healthCounselor)
        {
            try
            {
                _db.Update(healthCounselor);
                return new ReturnValue { ErrorCode = 0, Returns = healthCounselor.ID };
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        /// <summary>
        /// 一条健康顾问预约，没有时为 null
        /// </summary>
        public OuHealthCounselor GetHealthCounselorById(int healthCounselorId)
        {
            return _db.GetModelByID<OuHealthCounselor>(healthCounselorId);
        }

        /// <summary>
        /// 健康顾问在诊室的预约（预约日期在 [beginDate, endDate] 当天内），带卡号对应的病人
        /// </summary>
        public List<uspOuHosInfoEx> GetLstOuHosInfoExOfHealth(int locationID, int adviserID, DateTime beginDate, DateTime endDate)
        {
            DateTime begin = beginDate.Date;
            DateTime end = endDate.Date.AddDays(1);
            var rows = (from c in _db.DataRepository.GetQueryable<OuHealthCounselor>()
                        from p in _db.DataRepository.GetQueryable<BsPatient>().Where(x => x.CardNo == c.CardNo).DefaultIfEmpty()
                        from u in _db.DataRepository.GetQueryable<BsUser>().Where(x => x.ID == c.AdviserId).DefaultIfEmpty()
                        where (locationID == 0 || c.LocationId == locationID) && (adviserID == 0 || c.AdviserId == adviserID)
                            && c.AboutTime >= begin && c.AboutTime < end
                        select new { c, PatName = p.Name, PatNo = p.ID, DoctorName = u.Name, HideIllness = (bool?)p.IsHideIllness }).ToList();
            return rows.Select(t => new uspOuHosInfoEx
            {
                ID = t.c.ID,
                PatNo = t.PatNo,
                PatientName = t.PatName,
                DoctorID = t.c.AdviserId,
                DoctorName = t.DoctorName,
                RegTime = t.c.AboutTime,
                TimeBegin = t.c.AboutStartTime.ToString("HH:mm"),
                TimeEnd = t.c.AboutEndTime.ToString("HH:mm"),
                IsHideIllness = t.HideIllness ?? false
            }).ToList();
        }

        #endregion
    }
}
