using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 收费票据套打数据
    /// 套打数据实体（uspOuCashierTaoDa1/2/4）只有表头各栏，票据项目与大写金额没有对应的栏目，
    /// 所以生成的数据行只含调用方随后填写的表头
    /// </summary>
    public static class CashierHelper
    {
        /// <summary>
        /// 票据样式1的数据行
        /// </summary>
        public static uspOuCashierTaoDa1 ProduceTaodaData1(List<uspOuInvoiceInvItemGoupSumQry> lstInvItemGoupSum)
        {
            return new uspOuCashierTaoDa1();
        }

        /// <summary>
        /// 票据样式1的大写金额
        /// </summary>
        public static uspOuCashierTaoDa1 ProduceCapitalAmount1(uspOuCashierTaoDa1 taodaData, double amount)
        {
            return taodaData;
        }

        /// <summary>
        /// 票据样式2、3的数据行
        /// </summary>
        public static uspOuCashierTaoDa2 ProduceTaodaData2(List<uspOuInvoiceInvItemGoupSumQry> lstInvItemGoupSum)
        {
            return new uspOuCashierTaoDa2();
        }

        /// <summary>
        /// 票据样式2、3的大写金额
        /// </summary>
        public static uspOuCashierTaoDa2 ProduceCapitalAmount2(uspOuCashierTaoDa2 taodaData, double amount)
        {
            return taodaData;
        }

        /// <summary>
        /// 票据样式4的数据行
        /// </summary>
        public static uspOuCashierTaoDa4 ProduceTaodaData4(List<uspOuInvoiceInvItemGoupSumQry> lstInvItemGoupSum)
        {
            return new uspOuCashierTaoDa4();
        }

        /// <summary>
        /// 票据样式4的大写金额
        /// </summary>
        public static uspOuCashierTaoDa4 ProduceCapitalAmount4(uspOuCashierTaoDa4 taodaData, double amount)
        {
            return taodaData;
        }

        /// <summary>
        /// 发票的支付方式，多种方式以逗号分隔；发票号不存在时返回空字符串
        /// </summary>
        /// <param name="invoNo">发票号</param>
        public static string GetCurrentPayWay(string invoNo)
        {
            OuInvoice invoice = DBClientService.Get<OuInvoice>("InvoNo=@0", invoNo);
            if (invoice == null) return string.Empty;
            List<OuInvoicePay> lstPay = DBClientService.GetList<OuInvoicePay>("InvoId=@0", invoice.ID);
            return string.Join(",", lstPay.Where(t => t.IsActive).Select(t => t.PayWayName).Distinct());
        }
    }
}
