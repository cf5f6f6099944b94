using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊收费服务：收银台的病人、发票与欠费查询
    /// </summary>
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        #region 病人

        /// <summary>
        /// 就诊记录及病人、医生、科室
        /// </summary>
        private IQueryable<uspHisOuPatientQry> HisOuPatientQuery()
        {
            return from h in GetQueryable<OuHosInfo>()
                   join p in GetQueryable<BsPatient>() on h.PatId equals p.ID
                   from d in GetQueryable<BsUser>().Where(t => t.ID == h.DoctorId).DefaultIfEmpty()
                   from l in GetQueryable<BsLocation>().Where(t => t.ID == h.RegDept).DefaultIfEmpty()
                   select new uspHisOuPatientQry
                   {
                       ID = h.ID,
                       PatId = h.PatId,
                       PatientName = p.Name,
                       Sex = p.Sex,
                       Age = p.Age,
                       AgeString = p.AgeString,
                       BirthDate = p.BirthDate,
                       CardNo = p.CardNo,
                       Mobile = p.Mobile,
                       IdCardNo = p.IdCardNo,
                       AddressHome = p.AddressHome,
                       PersonHistory = p.PersonHistory,
                       PyCode = p.PyCode,
                       WbCode = p.WbCode,
                       IsHideIllness = p.IsHideIllness,
                       IsWebBinding = p.IsWebBinding,
                       NationId = p.NationId,
                       MzRegNo = h.MzRegNo,
                       RegDept = h.RegDept,
                       DiagnDept = h.DiagnDept,
                       DepartmentID = h.DepartmentID,
                       LocationName = l.Name,
                       DoctorId = h.DoctorId,
                       DoctorCode = d.Code,
                       DoctorName = d.Name,
                       NurseId = h.NurseID,
                       RegTime = h.RegTime,
                       PreRegTime = h.PRERegTime,
                       OperTime = h.OperTime,
                       RegTypeId = h.RegTypeId,
                       RegFee = h.RegFee,
                       TimeSpanId = h.TimeSpanId,
                       TimeSpanSubName = h.TimeSpanSubName,
                       PatTypeId = h.PatTypeId,
                       PatTypeName = h.PatTypeName,
                       IsCharge = h.IsCharge,
                       IsPreReg = h.IsPreReg,
                       IsTjOver = h.IsTjOver,
                       IsBaby = h.IsBaby,
                       AdviserStatus = h.AdviserStatus,
                       BookingPurpose = h.BookingPurpose,
                       CnBookingPurpose = h.CnBookingPurpose,
                       MainInform = h.MainInform,
                       Pathography = h.Pathography,
                       TreatmentAdvise = h.TreatmentAdvise,
                       Comments = h.Comments,
                       MedicareNo = h.MedicareNo,
                       Height = h.Height,
                       Weight = h.Weight,
                       EndMenstruationTime = h.EndMenstruationTime
                   };
        }

        /// <summary>
        /// 发票及其就诊记录
        /// </summary>
        private IQueryable<uspHisOuPatientQry> InvoicePatientQuery(IQueryable<OuInvoice> invoices)
        {
            return from inv in invoices
                   join h in HisOuPatientQuery() on inv.MzRegId equals h.ID
                   select new uspHisOuPatientQry
                   {
                       ID = h.ID,
                       PatId = h.PatId,
                       PatientName = h.PatientName,
                       Sex = h.Sex,
                       Age = h.Age,
                       AgeString = h.AgeString,
                       BirthDate = h.BirthDate,
                       CardNo = h.CardNo,
                       Mobile = h.Mobile,
                       IdCardNo = h.IdCardNo,
                       AddressHome = h.AddressHome,
                       PyCode = h.PyCode,
                       IsHideIllness = h.IsHideIllness,
                       MzRegNo = h.MzRegNo,
                       RegDept = h.RegDept,
                       DiagnDept = h.DiagnDept,
                       LocationName = h.LocationName,
                       DoctorId = h.DoctorId,
                       DoctorCode = h.DoctorCode,
                       DoctorName = h.DoctorName,
                       RegTime = h.RegTime,
                       OperTime = inv.OperTime,
                       PatTypeId = h.PatTypeId,
                       PatTypeName = h.PatTypeName,
                       IsCharge = h.IsCharge,
                       InvoceID = inv.ID,
                       InvoceNo = inv.InvoNo,
                       IsVerify = inv.IsVerify,
                       VipCardID = inv.VipCardID,
                       IsVip = inv.VipCardID > 0,
                       ArrearsTypeId = inv.ArrearsTypeId,
                       CurrentArrears = inv.CurrentArrears,
                       AccountAmount = inv.AccountAmount,
                       MedicalAmount = inv.MedicalAmount
                   };
        }

        /// <summary>
        /// 按就诊记录 ID 取病人就诊信息
        /// </summary>
        public uspHisOuPatientQry GetHisOuPatientByMzRegID(int mzregId)
        {
            return HisOuPatientQuery().FirstOrDefault(t => t.ID == mzregId);
        }

        /// <summary>
        /// 按姓名（或拼音码）查病人的就诊记录，新的在前
        /// </summary>
        public List<uspHisOuPatientQry> GetPatientByName(string name)
        {
            return HisOuPatientQuery().Where(t => t.PatientName.Contains(name) || t.PyCode.Contains(name))
                .OrderByDescending(t => t.ID).ToList();
        }

        /// <summary>
        /// 科室在时间段内已收费或未收费的就诊病人
        /// </summary>
        public List<uspHisOuPatientQry> LoadAllChargePatient(int locationID, bool isCharge, DateTime beginDate, DateTime endDate)
        {
            IQueryable<OuHosInfo> visits = GetQueryable<OuHosInfo>().Where(t => !t.IsHide && t.IsCancel == 0);
            return HisOuPatientQuery().Where(t => t.RegDept == locationID && t.IsCharge == isCharge
                    && t.RegTime >= beginDate && t.RegTime < endDate && visits.Any(h => h.ID == t.ID))
                .OrderByDescending(t => t.RegTime).ToList();
        }

        /// <summary>
        /// 今天收费的病人（每张未作废的发票一行）
        /// </summary>
        public List<uspHisOuPatientQry> LoadChargePatientInvoce()
        {
            DateTime today = GetServerDate();
            return InvoicePatientQuery(GetQueryable<OuInvoice>().Where(t => !t.IsCancel && t.OperTime >= today))
                .OrderByDescending(t => t.InvoceID).ToList();
        }

        /// <summary>
        /// 按发票号取病人就诊信息
        /// </summary>
        public uspHisOuPatientQry LoaduspHisOuPatientByInvoice(string InvoNo)
        {
            return InvoicePatientQuery(GetQueryable<OuInvoice>().Where(t => t.InvoNo == InvoNo)).FirstOrDefault();
        }

        /// <summary>
        /// 病人未作废的收费单，新的在前（补打发票）
        /// </summary>
        public List<OuInvoice> LoadChargePatientPrintInvoce(int patId)
        {
            return GetQueryable<OuInvoice>().Where(t => t.PatId == patId && !t.IsCancel).OrderByDescending(t => t.ID).ToList();
        }

        #endregion

        #region 欠费与记账

        /// <summary>
        /// 按欠费查询条件筛选发票：科室、时间段（含结束日）、病人
        /// </summary>
        private IQueryable<OuInvoice> ArrearageInvoiceQuery(PMArrearageInvoice param)
        {
            DateTime endTime = param.EndTime.Date.AddDays(1);
            IQueryable<OuInvoice> query = GetQueryable<OuInvoice>().Where(t => !t.IsCancel && t.OperTime >= param.StartTime.Date && t.OperTime < endTime);
            if (param.LocationId > 0)
                query = query.Where(t => t.LocationId == param.LocationId);
            if (param.Patid > 0)
                query = query.Where(t => t.PatId == param.Patid);
            if (!string.IsNullOrWhiteSpace(param.PatientName))
            {
                IQueryable<BsPatient> patients = GetQueryable<BsPatient>().Where(p => p.Name.Contains(param.PatientName) || p.PyCode.Contains(param.PatientName));
                query = query.Where(t => patients.Any(p => p.ID == t.PatId));
            }
            return query;
        }

        /// <summary>
        /// 欠费病人：病人在该诊所最近一张未作废的收费单仍有欠费（本次欠费大于 0）
        /// </summary>
        public List<uspHisOuPatientQry> GetChargeInvoiceOfArrearage(PMArrearageInvoice param)
        {
            IQueryable<OuInvoice> all = GetQueryable<OuInvoice>().Where(t => !t.IsCancel);
            IQueryable<OuInvoice> query = ArrearageInvoiceQuery(param)
                .Where(t => t.CurrentArrears > 0 && t.ID == all.Where(x => x.PatId == t.PatId && x.LocationId == t.LocationId).Max(x => x.ID));
            return InvoicePatientQuery(query).OrderByDescending(t => t.InvoceID).ToList();
        }

        /// <summary>
        /// 记账的收费单（IsTally 为仍在记账）：isCheckedtally 为 true 时取已结账的，否则取未结账的
        /// </summary>
        public List<uspHisOuPatientQry> GetChargeInvoiceOftally(PMArrearageInvoice param, bool IsCheckedtally)
        {
            IQueryable<OuInvoice> query = ArrearageInvoiceQuery(param).Where(t => t.AccountAmount > 0 && t.IsTally != IsCheckedtally);
            return InvoicePatientQuery(query).OrderByDescending(t => t.InvoceID).ToList();
        }

        /// <summary>
        /// 记账结账：记下结账人与时间；没有该收费单、已结账或已作废时返回 false
        /// </summary>
        public bool UpdateOuInvoice(int invoceId, int userId)
        {
            OuInvoice invoice = GetModelByID<OuInvoice>(invoceId);
            if (invoice == null || !invoice.IsTally || invoice.IsCancel)
                return false;
            invoice.IsTally = false;
            invoice.TallyCancelOperId = userId;
            invoice.CheckTime = GetServerTime();
            invoice.IsModify = true;
            Update(invoice);
            return true;
        }

        /// <summary>
        /// 病人的欠费：最近一张未作废收费单的本次欠费
        /// </summary>
        public double GetOuInvoiceAccount(int patId, EnumGetArrearsType type = 0)
        {
            if (type != EnumGetArrearsType.AccountBalanceAmounts)
                return 0;
            OuInvoice invoice = GetQueryable<OuInvoice>().Where(t => t.PatId == patId && !t.IsCancel).OrderByDescending(t => t.ID).FirstOrDefault();
            return invoice == null ? 0 : invoice.CurrentArrears;
        }

        /// <summary>
        /// 病人的积分：最近一条积分记录的累计积分
        /// </summary>
        public double GetRechargeIntegral(int patID)
        {
            IntegralsTable integral = GetQueryable<IntegralsTable>().Where(t => t.PatID == patID).OrderByDescending(t => t.ID).FirstOrDefault();
            return integral == null ? 0 : integral.TotalIntegral;
        }

        #endregion

        #region 单据查询

        /// <summary>
        /// 按单据查询条件筛选发票：时间段（含结束日）、科室、医生、收费员、发票号、病人、支付方式
        /// </summary>
        private IQueryable<OuInvoice> DocumentInvoiceQuery(PMDocumentQuery pmDocumentQuery)
        {
            DateTime endTime = pmDocumentQuery.EndTime.Date.AddDays(1);
            IQueryable<OuInvoice> query = GetQueryable<OuInvoice>().Where(t => t.OperTime >= pmDocumentQuery.StartTime.Date && t.OperTime < endTime);
            if (pmDocumentQuery.LocationID > 0)
                query = query.Where(t => t.LocationId == pmDocumentQuery.LocationID);
            if (pmDocumentQuery.DoctorId > 0)
                query = query.Where(t => t.DoctorId == pmDocumentQuery.DoctorId);
            if (pmDocumentQuery.OperId > 0)
                query = query.Where(t => t.OperId == pmDocumentQuery.OperId);
            if (!string.IsNullOrWhiteSpace(pmDocumentQuery.InvoNo))
                query = query.Where(t => t.InvoNo == pmDocumentQuery.InvoNo);
            if (!string.IsNullOrWhiteSpace(pmDocumentQuery.PatName))
            {
                IQueryable<BsPatient> patients = GetQueryable<BsPatient>().Where(p => p.Name.Contains(pmDocumentQuery.PatName) || p.PyCode.Contains(pmDocumentQuery.PatName));
                query = query.Where(t => patients.Any(p => p.ID == t.PatId));
            }
            if (pmDocumentQuery.PayWay > 0)
            {
                IQueryable<OuInvoicePay> pays = GetQueryable<OuInvoicePay>().Where(p => p.PaywayId == pmDocumentQuery.PayWay);
                query = query.Where(t => pays.Any(p => p.InvoId == t.ID));
            }
            return query;
        }

        /// <summary>
        /// 单据查询：收费单列表。isObsolete 为 true 时取作废的；isVerify、isNoVerify 只取已审核或未审核的；
        /// 不能看隐私病人时去掉隐私病人
        /// </summary>
        public List<uspOuInvoiceQry> GetOuInvoiceList(PMDocumentQuery pmDocumentQuery, bool canSeeIllness, bool isObsolete, bool isVerify, bool isNoVerify)
        {
            IQueryable<OuInvoice> invoices = DocumentInvoiceQuery(pmDocumentQuery).Where(t => t.IsCancel == isObsolete);
            if (isVerify)
                invoices = invoices.Where(t => t.IsVerify);
            if (isNoVerify)
                invoices = invoices.Where(t => !t.IsVerify);
            var query = from inv in invoices
                        join p in GetQueryable<BsPatient>() on inv.PatId equals p.ID
                        where canSeeIllness || !p.IsHideIllness
                        orderby inv.ID descending
                        select new uspOuInvoiceQry
                        {
                            ID = inv.ID,
                            InvoNo = inv.InvoNo,
                            PatId = inv.PatId,
                            PatientName = p.Name,
                            AmountPay = inv.AmountPay,
                            AccountAmount = inv.AccountAmount,
                            IsCancel = inv.IsCancel,
                            IsTally = inv.IsTally,
                            IsVerify = inv.IsVerify
                        };
            return query.ToList();
        }

        /// <summary>
        /// 发票明细及项目、医生、发票项目、病人
        /// </summary>
        private IQueryable<uspOuInvoiceDtlQry> InvoiceDtlQuery(IQueryable<OuInvoice> invoices)
        {
            return from d in GetQueryable<OuInvoiceDtl>()
                   join inv in invoices on d.InvoId equals inv.ID
                   join p in GetQueryable<BsPatient>() on inv.PatId equals p.ID
                   from i in GetQueryable<BsItem>().Where(t => t.ID == d.ItemId).DefaultIfEmpty()
                   from u in GetQueryable<BsUser>().Where(t => t.ID == d.DoctorId).DefaultIfEmpty()
                   from f in GetQueryable<BsInvMzItem>().Where(t => t.ID == d.InvItemId).DefaultIfEmpty()
                   orderby d.ID
                   select new uspOuInvoiceDtlQry
                   {
                       ID = d.ID,
                       InvoId = d.InvoId,
                       ItemId = d.ItemId,
                       Code = i.Code,
                       Name = i.Name,
                       Spec = i.Spec,
                       UnitDiagName = i.UnitDiag,
                       Totality = d.Totality,
                       Price = d.Price,
                       DiscDiag = d.DiscDiag,
                       Amount = d.Amount,
                       AmountPay = d.AmountPay,
                       RecipeItemId = d.RecipeItemId,
                       TjLocationID = d.TjLocationID,
                       Memo = d.Memo,
                       InputTime = d.InputTime,
                       DoctorId = d.DoctorId,
                       DoctorName = u.Name,
                       FeeHsId = d.InvItemId,
                       FeeName = f.Name,
                       PatName = p.Name,
                       Sex = p.Sex,
                       Phone = p.Mobile,
                       IsCancel = inv.IsCancel,
                       IsVerify = inv.IsVerify,
                       IsHideIllness = p.IsHideIllness
                   };
        }

        /// <summary>
        /// 单据查询：收费明细（含作废的，由界面筛选）
        /// </summary>
        public List<uspOuInvoiceDtlQry> LoadOuInvoiceDtl(PMDocumentQuery pmDocumentQuery)
        {
            return InvoiceDtlQuery(DocumentInvoiceQuery(pmDocumentQuery)).ToList();
        }

        /// <summary>
        /// 收费单的明细
        /// </summary>
        public List<uspOuInvoiceDtlQry> LoadRecipeChargeInfo2(int ouHosInfoID)
        {
            return InvoiceDtlQuery(GetQueryable<OuInvoice>().Where(t => t.ID == ouHosInfoID)).ToList();
        }

        /// <summary>
        /// 病人各收费单：单号与是否作废，新的在前
        /// </summary>
        public List<UspPatInvoiceInfo> GetPatInvoiceInfoByPatId(int PatId, int LocationId)
        {
            IQueryable<OuInvoice> query = GetQueryable<OuInvoice>().Where(t => t.PatId == PatId);
            if (LocationId > 0)
                query = query.Where(t => t.LocationId == LocationId);
            List<UspPatInvoiceInfo> list = query.OrderByDescending(t => t.ID)
                .Select(t => new UspPatInvoiceInfo { ID = t.ID, InvoId = t.ID, InvoNo = t.InvoNo, IsCancel = t.IsCancel, InvoiceOperTime = t.OperTime }).ToList();
            // 发票所收项目的名称（逗号分隔），供按项目名称筛选
            ILookup<int, string> names = InvoiceDtlQuery(query).Select(t => new { t.InvoId, t.Name }).ToList().ToLookup(t => t.InvoId, t => t.Name);
            list.ForEach(t => t.ItemName = string.Join(",", names[t.InvoId].Where(n => !string.IsNullOrEmpty(n)).Distinct()));
            return list;
        }

        #endregion

        #region 发票打印

        /// <summary>
        /// 按发票号取收费明细与发票项目汇总
        /// </summary>
        public PMFindInvoiceByInvoNo FindInvoiceByInvoNo(string invoNo)
        {
            IQueryable<OuInvoice> invoices = GetQueryable<OuInvoice>().Where(t => t.InvoNo == invoNo);
            var sums = from s in GetQueryable<OuInvoiceInvItemSum>()
                       join inv in invoices on s.InvoId equals inv.ID
                       from f in GetQueryable<BsInvMzItem>().Where(t => t.ID == s.InvItemId).DefaultIfEmpty()
                       select new uspOuInvoiceInvItemGoupSumQry
                       {
                           InvItemId = s.InvItemId,
                           Name = f.Name,
                           Amount = s.Amount,
                           AmountPay = s.AmountPay
                       };
            return new PMFindInvoiceByInvoNo
            {
                LstUspOuInvoiceDtl = InvoiceDtlQuery(invoices).ToList(),
                LstInvItemGoupSum = sums.ToList()
            };
        }

        /// <summary>
        /// 收费单按支付方式的结算单（存储过程 uspSettlementBill）
        /// </summary>
        public List<uspSettlementBill> GetSettlementBill(int invoID)
        {
            return Query<uspSettlementBill>(typeof(uspSettlementBill).Name, new { InvoId = invoID });
        }

        /// <summary>
        /// 收费单按支付方式的结算单（会员与否不改变结算行）
        /// </summary>
        public List<uspSettlementBill> GetSettlementBill(int invoID, bool IsVip, int patID)
        {
            return GetSettlementBill(invoID);
        }

        /// <summary>
        /// 收费单按支付方式的结算单（会员与否、科室不改变结算行）
        /// </summary>
        public List<uspSettlementBill> GetSettlementBill(int invoID, bool IsVip, int patID, int locationId)
        {
            return GetSettlementBill(invoID);
        }

        /// <summary>
        /// 收费单中某种支付方式（按名称）的金额
        /// </summary>
        public double GetAmountByInvoIDPayWayName(int invoId, string payWay)
        {
            var amounts = from pay in GetQueryable<OuInvoicePay>()
                          join way in GetQueryable<BsPayWay>() on pay.PaywayId equals way.ID
                          where pay.InvoId == invoId && way.Name == payWay
                          select pay.Amount;
            return amounts.ToList().Sum();
        }

        #endregion
    }
}
