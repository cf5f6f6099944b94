using System;
using System.Collections.Generic;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Tests.OuCharge
{
    /// <summary>
    /// 收费测试的数据：病人、就诊、处方与明细、支付方式（每次新建，互不影响）
    /// </summary>
    static class OuChargeData
    {
        public static readonly DBServiceBase Db = new DBServiceBase(AppSettings.ConfigDB_Key);

        public static string NewNo()
        {
            return "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        public static BsPatient NewPatient()
        {
            string name = NewNo();
            var patient = new BsPatient { Name = name, PyCode = name, Sex = "M", IsActive = true, CardNo = NewNo() };
            patient.ID = Db.Add(patient);
            return patient;
        }

        public static OuHosInfo NewVisit(BsPatient patient, int locationId)
        {
            var visit = new OuHosInfo
            {
                PatId = patient.ID,
                Name = patient.Name,
                RegDept = locationId,
                DoctorId = 1,
                RegTime = DateTime.Now,
                OperTime = DateTime.Now
            };
            visit.ID = Db.Add(visit);
            return visit;
        }

        public static BsItem NewItem(int feeMzId, double price)
        {
            var item = new BsItem { Code = NewNo(), Name = NewNo(), FeeMzId = feeMzId, PriceDiag = price, IsActive = true };
            item.ID = Db.Add(item);
            return item;
        }

        public static OuRecipe NewRecipe(OuHosInfo visit, int lsRepType)
        {
            var recipe = new OuRecipe { MzRegId = visit.ID, PatId = visit.PatId, LsRepType = lsRepType, LocationId = visit.RegDept, DoctorId = 1, RecipeTime = DateTime.Now };
            recipe.ID = Db.Add(recipe);
            return recipe;
        }

        /// <summary>
        /// 处方明细（以语句新增：实体中 ItemID/ItemId 等只差大小写的属性会使新增语句列名重复）
        /// </summary>
        public static int NewRecipeDtl(OuRecipe recipe, BsItem item, double totality)
        {
            ISqlHelper helper = Db.DataRepository.SqlHelper;
            helper.AddParameter("RecipeId", recipe.ID);
            helper.AddParameter("ItemId", item.ID);
            helper.AddParameter("ItemName", item.Name);
            helper.AddParameter("Totality", totality);
            helper.AddParameter("PriceDiag", item.PriceDiag);
            helper.AddParameter("Amount", totality * item.PriceDiag);
            helper.AddParameter("LsRepType", recipe.LsRepType);
            helper.AddParameter("LocationId", recipe.LocationId);
            helper.ExecuteNonQuery("insert into OuRecipeDtl (RecipeId, ItemId, ItemName, Totality, PriceDiag, Amount, AmountPay, LsRepType, LocationId, DoctorId) "
                + "values (:RecipeId, :ItemId, :ItemName, :Totality, :PriceDiag, :Amount, :Amount, :LsRepType, :LocationId, 1)", helper.Parameters);
            return Db.ExSqlScalar<int>("select max(ID) from OuRecipeDtl where RecipeId = :RecipeId", new { RecipeId = recipe.ID });
        }

        public static BsPayWay NewPayWay()
        {
            var payWay = new BsPayWay { Code = "A", Name = NewNo(), IsActive = true };
            payWay.ID = Db.Add(payWay);
            return payWay;
        }

        public static OuInvoice NewInvoice(OuHosInfo visit, int locationId)
        {
            return new OuInvoice
            {
                InvoNo = NewNo(),
                PatId = visit.PatId,
                MzRegId = visit.ID,
                LocationId = locationId,
                OperId = 1,
                OperTime = DateTime.Now,
                InvoTime = DateTime.Now
            };
        }

        /// <summary>
        /// 收银台收费的参数：就诊未收费的明细、一种支付方式付清
        /// </summary>
        public static PMSaveBalanceInfo NewBalance(OuInvoice invoice, uspHisOuPatientQry patient, List<OuInvoiceDtl> lstDtl, BsPayWay payWay, double amount)
        {
            invoice.AmountPay = amount;
            invoice.FactGet = amount;
            return new PMSaveBalanceInfo
            {
                ouinvoice = invoice,
                currentPatient = patient,
                lstOuInvoiceDtl = lstDtl,
                lstOuInvoicePay = new List<OuInvoicePay> { new OuInvoicePay { PaywayId = payWay.ID, Amount = amount } },
                lstAssortmentSum = new List<uspOuInvoiceInvItemGoupSumQry> { new uspOuInvoiceInvItemGoupSumQry { InvItemId = 1, Amount = amount, AmountPay = amount } },
                LocationId = invoice.LocationId
            };
        }
    }
}
