using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊诊断服务类：体检、健康检查与质控
    /// </summary>
    public partial class OuClinicDiagnosisService
    {
        #region 体检

        /// <summary>
        /// 体检人员查询：有体检项目的就诊，按诊室、挂号时段（未给时不限）、姓名、医生、体检科室与项目名称
        /// </summary>
        public List<uspPhysicalTestQuery> SearchPhysicalTestQuery(PMPatientQuery pmp)
        {
            bool hasTime = pmp.StartTime != DateTime.MinValue && pmp.EndTime != DateTime.MinValue;
            DateTime start = pmp.StartTime.Date;
            DateTime end = pmp.EndTime.Date.AddDays(1);
            int locationId = pmp.LocationId;
            int doctorId = pmp.DoctorId;
            int tjLocationId = pmp.TjLocationId;
            string name = (pmp.Name ?? "").Trim();
            string itemName = (pmp.ItemName ?? "").Trim();
            var query = from h in DataRepository.GetQueryable<OuHosInfo>()
                        join p in DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                        where h.IsTj && !h.IsHide && h.IsCancel == 0
                            && (locationId == 0 || h.RegDept == locationId)
                            && (doctorId == 0 || h.DoctorId == doctorId)
                            && (!hasTime || (h.RegTime >= start && h.RegTime < end))
                            && (name == "" || p.Name.Contains(name))
                            && (tjLocationId == 0 || DataRepository.GetQueryable<TjItemRecord>().Any(r => r.MzRegId == h.ID && r.TjLocationID == tjLocationId))
                            && (itemName == "" || (from r in DataRepository.GetQueryable<OuRecipe>()
                                                   join d in DataRepository.GetQueryable<OuRecipeDtl>() on r.ID equals d.RecipeId
                                                   where r.MzRegId == h.ID && d.ItemName.Contains(itemName)
                                                   select d.ID).Any())
                        select new { h, p };
            var rows = query.ToList();
            List<int> patIds = rows.Select(t => t.p.ID).Distinct().ToList();
            List<VipCard> cards = patIds.Count == 0 ? new List<VipCard>()
                : DataRepository.GetQueryable<VipCard>().Where(t => patIds.Contains(t.PatID)).ToList();
            return rows.OrderByDescending(t => t.h.RegTime).Select(t =>
            {
                VipCard card = cards.Where(c => c.PatID == t.p.ID).OrderByDescending(c => c.ID).FirstOrDefault();
                return new uspPhysicalTestQuery
                {
                    ID = t.h.ID,
                    MZRegID = t.h.ID,
                    PatName = t.p.Name,
                    Sex = t.p.Sex,
                    Age = string.IsNullOrEmpty(t.h.AgeString) ? t.p.Age.ToString() : t.h.AgeString,
                    Phone = t.p.Mobile,
                    VipCardNo = card == null ? null : card.VipCardNo
                };
            }).ToList();
        }

        /// <summary>
        /// 保存健康检查：基本情况、辅助检查、住院史与用药情况，住院记录挂在住院史下，用药与过敏挂在用药情况下（先删后加）
        /// </summary>
        public ReturnValue SaveHealthCheckData(PMHealthCheckPlan plan)
        {
            ReturnValue result = new ReturnValue();
            try
            {
                Commit(() =>
                {
                    SaveOrUpdate(plan.HealthCheckBase);
                    SaveOrUpdate(plan.AuxiliaryCheck);
                    SaveOrUpdate(plan.HealthCheckHit);
                    SaveOrUpdate(plan.HealthCheckUse);
                    if (plan.HealthCheckHit != null)
                    {
                        int hitId = plan.HealthCheckHit.ID;
                        Delete<OuHospitalization>(t => t.HealthCheckHitId == hitId, false);
                        foreach (OuHospitalization item in plan.Hospitalizations ?? new List<OuHospitalization>())
                        {
                            item.ID = 0;
                            item.HealthCheckHitId = hitId;
                            Add(item);
                        }
                    }
                    if (plan.HealthCheckUse != null)
                    {
                        int useId = plan.HealthCheckUse.ID;
                        Delete<OuUseDrug>(t => t.HealthCheckUseId == useId, false);
                        Delete<OuAntiHistory>(t => t.HealthCheckUseId == useId, false);
                        foreach (OuUseDrug item in plan.UseDrugs ?? new List<OuUseDrug>())
                        {
                            item.ID = 0;
                            item.HealthCheckUseId = useId;
                            Add(item);
                        }
                        foreach (OuAntiHistory item in plan.AntiHistories ?? new List<OuAntiHistory>())
                        {
                            item.ID = 0;
                            item.HealthCheckUseId = useId;
                            Add(item);
                        }
                    }
                });
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 主键为 0 的新增，否则修改；null 略过
        /// </summary>
        private void SaveOrUpdate(BaseModel entity)
        {
            if (entity == null)
                return;
            if (entity.ID == 0)
                Add(entity);
            else
                Update(entity);
        }

        #endregion

        #region 质控

        /// <summary>
        /// 全部质控检测项目
        /// </summary>
        public List<QCDetection> GetQCDetection()
        {
            return GetAllList<QCDetection>();
        }

        /// <summary>
        /// 仪器某类的体检项目（启用的）
        /// </summary>
        public List<BsTjItem> GetListbstjitem(int ckmid, int classid)
        {
            return GetList<BsTjItem>(t => t.CKMachineID == ckmid && t.ClassId == classid && t.IsActive);
        }

        /// <summary>
        /// 质控结果：质控病人的检测结果（按时段、项目、仪器、质控标准与试剂批号，0 与空为不限），
        /// 带各结果的均值、标准差、变异系数与 ±1、2、3 个标准差的界限
        /// </summary>
        public List<uspQCDetection> SearchQualityControl(DateTime startTime, DateTime endTime, int patid, int itemid, int CKMId, int QCstandId, string QCReagentlot)
        {
            DateTime end = endTime.Date.AddDays(1);
            bool hasLot = !string.IsNullOrWhiteSpace(QCReagentlot);
            var query = from r in DataRepository.GetQueryable<TjItemRecord>()
                        from i in DataRepository.GetQueryable<BsTjItem>().Where(x => x.Code == r.GroupItemCode).DefaultIfEmpty()
                        where r.PatID == patid && r.OperTime >= startTime.Date && r.OperTime < end
                            && (itemid == 0 || r.ItemId == itemid)
                            && (CKMId == 0 || r.CKMId == CKMId)
                            && (QCstandId == 0 || r.QCstandId == QCstandId)
                            && (!hasLot || r.QCReagentlot == QCReagentlot)
                        select new { r, GroupItemName = i.Name };
            List<uspQCDetection> list = query.ToList().Select(t => new uspQCDetection
            {
                ID = t.r.ID,
                TjItemRecordId = t.r.ID,
                TjItemId = t.r.ItemId,
                TjResult = t.r.TjResult ?? "",
                OpenTime = t.r.OperTime,
                GroupItemName = t.GroupItemName ?? t.r.ItemName
            }).ToList();
            List<double> values = new List<double>();
            foreach (uspQCDetection item in list)
            {
                double value;
                if (double.TryParse(item.TjResult, out value))
                    values.Add(value);
            }
            if (values.Count > 0)
            {
                double average = values.Average();
                double sd = values.Count > 1 ? Math.Sqrt(values.Sum(v => (v - average) * (v - average)) / (values.Count - 1)) : 0;
                foreach (uspQCDetection item in list)
                {
                    item.Theaverage = average;
                    item.SD = sd;
                    item.CV = average == 0 ? 0 : sd / average * 100;
                    item.QCstandardadd1 = average + sd;
                    item.QCstandardadd2 = average + 2 * sd;
                    item.QCstandardadd3 = average + 3 * sd;
                    item.QCstandardremove1 = average - sd;
                    item.QCstandardremove2 = average - 2 * sd;
                    item.QCstandardremove3 = average - 3 * sd;
                }
            }
            return list;
        }

        /// <summary>
        /// 保存体检项目接口对照：先删后存，成功为 1
        /// </summary>
        public ReturnValue SaveTjItemInterface(List<TjItemInterface> List, List<TjItemInterface> delList)
        {
            ReturnValue result = new ReturnValue();
            try
            {
                Commit(() =>
                {
                    if (delList != null && delList.Count > 0)
                        Delete(delList.Where(t => t.ID > 0).ToList(), false);
                    if (List != null && List.Count > 0)
                    {
                        List.Fill("IsModify", true);
                        Save(List, false);
                    }
                });
                result.ErrorCode = 1;
                result.ErrorMsg = "保存成功";
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
            }
            return result;
        }

        #endregion
    }
}
