using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊收费服务：收费项目、处方收费信息、体检记录与既往病历
    /// </summary>
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        #region 收费项目

        /// <summary>
        /// 科室可用的有效收费项目；feeMzId 为 0 时取全部收费类别
        /// </summary>
        public List<BsItem> GetChargeItems(int feeMzId, int LocationId)
        {
            return GetQueryable<BsItem>().Where(t => t.IsActive && (feeMzId == 0 || t.FeeMzId == feeMzId)
                && (t.LocationId == 0 || t.LocationId == LocationId)).OrderBy(t => t.OrderBy).ToList();
        }

        /// <summary>
        /// 科室可用的诊疗项目；feeMzId 为 0 时取全部收费类别（诊疗界面按类别分页，检查页取体检类别的项目）
        /// </summary>
        public List<BsItem> GetTreatmentItems(int feeMzId, int locationId)
        {
            return GetChargeItems(feeMzId, locationId);
        }

        /// <summary>
        /// 科室可用的体检项目，去掉只适用于 sex 的项目（sex 为病人性别以外的那个）
        /// </summary>
        public List<BsItem> GetTJItems(string sex, int locid)
        {
            int tjFeeId = GetTjFeeId();
            IQueryable<BsTjItem> excluded = GetQueryable<BsTjItem>().Where(t => t.Sex == sex);
            return GetQueryable<BsItem>().Where(t => t.IsActive && t.FeeMzId == tjFeeId && (t.LocationId == 0 || t.LocationId == locid)
                    && !excluded.Any(x => x.Code == t.DefaultTjItemCode))
                .OrderBy(t => t.OrderBy).ToList();
        }

        /// <summary>
        /// 体检收费类别（编码 3）的 ID，没有时为 0
        /// </summary>
        private int GetTjFeeId()
        {
            BsMzFeety fee = Get<BsMzFeety>(t => t.Code == "3");
            return fee == null ? 0 : fee.ID;
        }

        /// <summary>
        /// 各收费组合的项目（BsXdRpID、XdRpID 为组合 ID，Totality 为数量）
        /// </summary>
        public List<BsItem> GetXdRpDtlToBsItem()
        {
            var query = from dtl in GetQueryable<BsXdRpDtl>()
                        join item in GetQueryable<BsItem>() on dtl.ItemId equals item.ID
                        join xdrp in GetQueryable<BsXdRp>() on dtl.XdRpId equals xdrp.ID
                        where xdrp.IsActive
                        orderby dtl.XdRpId, dtl.GroupNum
                        select new { dtl, item };
            return query.ToList().Select(t => ToPackageItem(t.item, t.dtl.XdRpId, t.dtl.Dosage)).ToList();
        }

        /// <summary>
        /// 各体检套餐的项目（TpId、BsXdRpID 为套餐 ID）
        /// </summary>
        public List<BsItem> GetTjPackageDtlToBsItem()
        {
            return GetTjPackageDtlToBsItem(0);
        }

        /// <summary>
        /// 各体检套餐中科室可用的项目；locationId 为 0 时不限科室
        /// </summary>
        public List<BsItem> GetTjPackageDtlToBsItem(int locationId)
        {
            var query = from dtl in GetQueryable<TjPackageDtl>()
                        join item in GetQueryable<BsItem>() on dtl.TjItemCode equals item.Code
                        join package in GetQueryable<TjPackage>() on dtl.TjPackageID equals package.ID
                        where package.IsActive && item.IsActive && (locationId == 0 || item.LocationId == 0 || item.LocationId == locationId)
                        orderby dtl.TjPackageID, item.OrderBy
                        select new { dtl, item };
            return query.ToList().Select(t =>
            {
                BsItem item = ToPackageItem(t.item, t.dtl.TjPackageID, 1);
                item.TpId = t.dtl.TjPackageID;
                return item;
            }).ToList();
        }

        /// <summary>
        /// 组合中的一个项目：记下所属组合与数量
        /// </summary>
        private static BsItem ToPackageItem(BsItem item, int packageId, double totality)
        {
            item.BsXdRpID = packageId;
            item.XdRpID = packageId;
            item.Totality = totality;
            return item;
        }

        /// <summary>
        /// 科室可用的有效收费组合（公开的、本科室的；仅创建人可用的由界面筛选）
        /// </summary>
        public List<BsXdRp> GetlstBsXdRpItems(int locaId)
        {
            return GetQueryable<BsXdRp>().Where(t => t.IsActive && !t.IsHide && (t.LsOpenType != 2 || t.LocationId == locaId))
                .OrderBy(t => t.OrderBy).ToList();
        }

        #endregion

        #region 处方收费信息

        /// <summary>
        /// 处方明细及处方、医生、病人
        /// </summary>
        private IQueryable<uspOuInvoiceDtlQry> RecipeDtlQuery(IQueryable<OuRecipeDtl> recipeDtls)
        {
            return from d in recipeDtls
                   join r in GetQueryable<OuRecipe>() on d.RecipeId equals r.ID
                   from p in GetQueryable<BsPatient>().Where(t => t.ID == r.PatId).DefaultIfEmpty()
                   from u in GetQueryable<BsUser>().Where(t => t.ID == r.DoctorId).DefaultIfEmpty()
                   orderby r.ID, d.GroupNum, d.ID
                   select new uspOuInvoiceDtlQry
                   {
                       ID = d.ID,
                       RecipeId = d.RecipeId,
                       RecipeItemId = d.ID,
                       RecipeNum = r.RecipeNum,
                       ItemId = d.ItemId,
                       Code = d.Code,
                       Name = d.ItemName,
                       Spec = d.Spec,
                       Totality = d.Totality,
                       Price = d.PriceDiag,
                       DiscDiag = d.DiscDiag,
                       Amount = d.Amount,
                       AmountPay = d.AmountPay,
                       UnitDiagName = d.UnitDiag,
                       UnitTakeName = d.UnitTakeName,
                       GroupNum = d.GroupNum,
                       CookType = d.CookType,
                       Memo = d.Memo,
                       InputTime = d.InputTime,
                       TjLocationID = d.TjLocationID,
                       DoctorId = r.DoctorId,
                       DoctorName = u.Name,
                       PatName = p.Name,
                       Sex = p.Sex,
                       Phone = p.Mobile
                   };
        }

        /// <summary>
        /// 就诊记录中某一处方类型的明细（打印处方）
        /// </summary>
        public List<uspOuInvoiceDtlQry> GetRecipe(int mzregID, int lsRepType)
        {
            IQueryable<OuRecipe> recipes = GetQueryable<OuRecipe>().Where(t => t.MzRegId == mzregID && t.LsRepType == lsRepType && !t.IsVoid);
            return RecipeDtlQuery(GetQueryable<OuRecipeDtl>().Where(t => !t.IsVoid && recipes.Any(r => r.ID == t.RecipeId))).ToList();
        }

        /// <summary>
        /// 收费单收取的处方明细（处方明细的发票号为该单号）
        /// </summary>
        public List<uspOuInvoiceDtlQry> LoadRecipeByInvoceId(int ouHosInfoID)
        {
            OuInvoice invoice = GetModelByID<OuInvoice>(ouHosInfoID);
            if (invoice == null)
                return new List<uspOuInvoiceDtlQry>();
            return RecipeDtlQuery(GetQueryable<OuRecipeDtl>().Where(t => t.INVONO == invoice.InvoNo)).ToList();
        }

        /// <summary>
        /// 就诊记录中未收费的处方明细生成的收费明细（RecipeItemId 为处方明细 ID）
        /// </summary>
        public List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid)
        {
            return GetSaveLstOuInvoiceDtl(mzregid, 0);
        }

        /// <summary>
        /// 就诊记录中未收费的处方明细生成的收费明细；有会员卡时按会员价（有会员价的项目）
        /// </summary>
        public List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid, int vipCardID)
        {
            var query = from d in GetQueryable<OuRecipeDtl>()
                        join r in GetQueryable<OuRecipe>() on d.RecipeId equals r.ID
                        from i in GetQueryable<BsItem>().Where(t => t.ID == d.ItemId).DefaultIfEmpty()
                        from f in GetQueryable<BsMzFeety>().Where(t => t.ID == i.FeeMzId).DefaultIfEmpty()
                        where r.MzRegId == mzregid && !r.IsVoid && !d.IsVoid && !d.IsCharged && d.ChrgsFlag == 0
                        orderby r.ID, d.ID
                        select new { d, r, i, InvItemId = f.InvItemId };
            var list = new List<OuInvoiceDtl>();
            foreach (var t in query.ToList())
            {
                double price = vipCardID > 0 && t.d.VipPriceDiag > 0 ? t.d.VipPriceDiag : t.d.PriceDiag;
                list.Add(new OuInvoiceDtl
                {
                    RecipeItemId = t.d.ID,
                    ItemId = t.d.ItemId,
                    InvItemId = t.InvItemId,
                    InvItemCode = t.i == null ? null : t.i.Code,
                    Totality = t.d.Totality,
                    Price = price,
                    DiscDiag = t.d.DiscDiag,
                    Amount = t.d.Totality * price,
                    AmountPay = t.d.Totality * price,
                    ChargeType = t.r.LsRepType,
                    InvoiceClass = t.r.LsRepType == 3 ? 5 : t.r.LsRepType,
                    LocationId = t.d.LocationId > 0 ? t.d.LocationId : t.r.LocationId,
                    DoctorId = t.r.DoctorId,
                    ExecLocId = t.d.ExecLocId,
                    TjLocationID = t.d.TjLocationID,
                    IsVipDeduction = t.d.IsVipDeduction,
                    Memo = t.d.Memo
                });
            }
            return list;
        }

        #endregion

        #region 体检记录

        /// <summary>
        /// 就诊记录的体检记录
        /// </summary>
        public List<TjItemRecord> GetLstTjItemRecordByMzRegId(int mzregID)
        {
            return GetList<TjItemRecord>(t => t.MzRegId == mzregID);
        }

        /// <summary>
        /// 单项体检项目的空白记录（结果为默认结果）
        /// </summary>
        public List<TjItemRecord> GetLstTjItemRecordByCode(string tjCode)
        {
            return GetList<BsTjItem>(t => t.Code == tjCode && t.IsActive).Select(t => new TjItemRecord
            {
                TjCode = t.Code,
                TjItemCode = t.Code,
                ItemName = t.Name,
                TjLocationID = t.TjLocationID,
                TjResult = t.DefaultResult,
                ReferLowT = t.ReferLowerLimit,
                ReferTopT = t.ReferTopLimit,
                ReferType = t.ReferType,
                Commentary = t.Commentary,
                CommonProblem = t.CommonProblem,
                TestIllustration = t.TestIllustration
            }).ToList();
        }

        /// <summary>
        /// 组合体检项目的空白记录：组合中适用于病人性别的各单项
        /// </summary>
        public List<TjItemRecord> GetLstTjItemRecordByZuHeId(string zuHeId, string sex)
        {
            var query = from g in GetQueryable<BsTjGroup>()
                        join item in GetQueryable<BsTjItem>() on g.TjItemCode equals item.Code
                        where g.GroupItemCode == zuHeId && (g.sex == null || g.sex == "" || g.sex == "O" || g.sex == sex)
                        orderby item.OrderBy
                        select new { g, item };
            return query.ToList().Select(t => new TjItemRecord
            {
                ZuHeCode = zuHeId,
                GroupItemCode = zuHeId,
                TjItemCode = t.item.Code,
                ItemName = t.item.Name,
                TjLocationID = t.g.TjLocationID,
                TjResult = t.item.DefaultResult,
                ReferLowT = t.item.ReferLowerLimit,
                ReferTopT = t.item.ReferTopLimit,
                ReferType = t.item.ReferType,
                Commentary = t.item.Commentary,
                CommonProblem = t.item.CommonProblem,
                TestIllustration = t.item.TestIllustration
            }).ToList();
        }

        /// <summary>
        /// 保存一个体检项目的记录与影像：先删去该就诊记录中此项目原有的记录与影像
        /// </summary>
        /// <param name="code">体检项目 ID（BsTjItem）</param>
        public ReturnValue SaveLstTjItemRecord(List<TjItemRecord> lstTjRecord, List<ToothImage> lstImages, int mzregid, int code)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                BsTjItem tjItem = GetModelByID<BsTjItem>(code);
                string tjCode = tjItem == null ? null : tjItem.Code;
                string imageCode = code.ToString();
                Commit(() =>
                {
                    Delete<TjItemRecord>(t => t.MzRegId == mzregid && (t.TjCode == tjCode || t.ZuHeCode == tjCode), false);
                    Delete<ToothImage>(t => t.MzRegId == mzregid && t.TjCode == imageCode, false);
                    lstTjRecord.ForEach(t => { t.MzRegId = mzregid; t.ID = 0; });
                    Save(lstTjRecord, false);
                    if (lstImages != null)
                    {
                        lstImages.ForEach(t => t.MzRegId = mzregid);
                        Save(lstImages, false);
                    }
                });
                rv.ErrorCode = 0;
                rv.ErrorMsg = "保存成功！";
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

        #endregion

        #region 既往病历与沟通记录

        /// <summary>
        /// 病人的牙科病历及各子表，新的在前
        /// </summary>
        public List<UspMedicalRecord> GetMyMedicalRecord(int patid)
        {
            return GetQueryable<ToothEmr>().Where(t => t.PatID == patid).OrderByDescending(t => t.OperTime).ToList()
                .Select(emr => new UspMedicalRecord
                {
                    ID = emr.ID,
                    MainToothEmr = emr,
                    ChildToothCheck = GetList<ToothCheck>(t => t.CaseID == emr.ID),
                    ChildToothXRay = GetList<ToothXRay>(t => t.CaseID == emr.ID),
                    ChildToothDiagnose = GetList<ToothDiagnose>(t => t.CaseID == emr.ID),
                    ChildToothCoures = GetList<ToothCoures>(t => t.CaseID == emr.ID),
                    ChildToothTreatmentPlan = GetList<ToothTreatmentPlan>(t => t.CaseID == emr.ID)
                }).ToList();
        }

        /// <summary>
        /// 病人的病历主记录
        /// </summary>
        public List<ToothEmr> GetBeforeHistory(int PatId)
        {
            return GetList<ToothEmr>(t => t.PatID == PatId);
        }

        /// <summary>
        /// 病人的牙科病例
        /// </summary>
        public List<ToothCaseHistory> GetBeforePatHistory(int PatId)
        {
            return GetList<ToothCaseHistory>(t => t.PatId == PatId);
        }

        /// <summary>
        /// 病人的沟通记录
        /// </summary>
        public List<OuCommunicateLog> GetPatientCommunicateLog(int PatId)
        {
            return GetList<OuCommunicateLog>(t => t.PatID == PatId);
        }

        #endregion
    }
}
