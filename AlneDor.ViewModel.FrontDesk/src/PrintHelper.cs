using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using CommonPrintHelper = AlneDor.Client.CommonActive.PrintHelper;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 前台打印：交给公共打印（AlneDor.Client.CommonActive.PrintHelper）
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// 按发票号打印收费单据
        /// </summary>
        public static void ButtonPrintExecute(string invoceNo, uspHisOuPatientQry currentPatient)
        {
            CommonPrintHelper.ButtonPrintExecute(invoceNo, currentPatient);
        }

        /// <summary>
        /// 打印瓶贴
        /// </summary>
        public static void PrintBottleLable(OuRecipeDtl ourecipedtl)
        {
            CommonPrintHelper.PrintBottleLable(ourecipedtl);
        }

        /// <summary>
        /// 打印全部瓶贴
        /// </summary>
        public static void PrintAll(List<OuRecipeDtl> ourecipedtl)
        {
            CommonPrintHelper.PrintAll(ourecipedtl);
        }

        /// <summary>
        /// 打印执行单、输液卡
        /// </summary>
        public static void FrmExecutePrint(string reportFileName, OuHosInfoCache hosInfo, List<FrmExecuteViewModel.UspOuExecuteQry> ouExecuteQryList, string index)
        {
            List<UspOuExecuteQry> list = ouExecuteQryList.Select(t => new UspOuExecuteQry
            {
                Dosage = t.Dosage,
                DripRates = t.DripRates,
                DrugFormName = t.DrugFormName,
                Frequency = t.Frequency,
                GroupNum = t.GroupNum,
                IsSkinTest = t.IsSkinTest.ToString(),
                ItemName = t.ItemName,
                MzRegId = t.MzRegId,
                NDay = t.NDay,
                OperTime = t.OperTime,
                RecipeDtlId = t.RecipeDtlId,
                Result = t.Result,
                Spec = t.Spec,
                UnitTake = t.UnitTake,
                Usage = t.Usage
            }).ToList();
            CommonPrintHelper.FrmExecutePrint(reportFileName, hosInfo, list, index);
        }
    }
}
