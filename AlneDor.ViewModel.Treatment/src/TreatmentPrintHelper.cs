/*
 * Prints outpatient prescriptions and the medical record for the current patient, using data
 * passed in once through the constructor. StartPrint reads the print type from the command
 * parameter. It sends "1" and "4" to PrintRecipe, which prints only the active tab's selection,
 * "2" and "5" to PrintAllRecipe, which prints every list, and "3" to PrintPatientAdEmr. Each
 * per-kind print method first asks GetRecipeReportName for a report name built from the print type
 * and a recipe type, then passes that name and the patient to a PrintHelper call.
 */
using System.Collections.Generic;
using AlneDor.Client.Base;
using AlneDor.Client.CommonActive;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊治疗打印帮助类
    /// </summary>
    internal class TreatmentPrintHelper
    {
        /// <summary>
        /// 初始化 <see cref="TreatmentPrintHelper"/> 类的新实例。
        /// </summary>
        /// <param name="hisOuPatient">当前患者基本信息.</param>
        /// <param name="patientAdEmr">当前患者病历信息.</param>
        /// <param name="newTreatmentTabIndex">新开方TabIndex.</param>
        /// <param name="westernHerbIndex">西药选择行.</param>
        /// <param name="herbIndex">中药选择行.</param>
        /// <param name="nutrientIndex">营养处方选择行.</param>
        /// <param name="westernHerbList">西药行集合.</param>
        /// <param name="chineseHerbList">中药行结合.</param>
        /// <param name="checkDtl">检验检查.</param>
        /// <param name="treatmentDtl">治疗处置.</param>
        /// <param name="otherItemDtl">其他行集合.</param>
        /// <param name="nutrientHerbList">营养处方行结合.</param>
        internal TreatmentPrintHelper(uspHisOuPatientQry hisOuPatient, AdEmr patientAdEmr, int newTreatmentTabIndex, int westernHerbIndex, int herbIndex, int nutrientIndex, List<WestHerb> westernHerbList, List<ChineseHerb> chineseHerbList, List<OuRecipeDtl> checkDtl, List<OuRecipeDtl> treatmentDtl, List<OuRecipeDtl> otherItemDtl, List<WestHerb> nutrientHerbList)
        {
            // The lists are stored as references, not copied, so changes the caller makes to them
            // before printing are what gets printed.
            HisOuPatient = hisOuPatient;
            PatientAdEmr = patientAdEmr;
            NewTreatmentTabIndex = newTreatmentTabIndex;
            WesternHerbIndex = westernHerbIndex;
            HerbIndex = herbIndex;
            NutrientIndex = nutrientIndex;
            WesternHerbList = westernHerbList;
            ChineseHerbList = chineseHerbList;
            CheckDtl = checkDtl;
            TreatmentDtl = treatmentDtl;
            OtherItemDtl = otherItemDtl;
            NutrientHerbList = nutrientHerbList;
        }

        /// <summary>
        /// 开始打印
        /// </summary>
        /// <param name="parameter"></param>
        internal virtual void StartPrint(object parameter)
        {
            // A parameter that is not a string becomes null here and then reaches the exception
            // below, unless no patient is selected.
            var printType = parameter as string;
            // The patient check comes first, so with no patient the user only sees a reminder,
            // even when the print type is missing.
            if (HisOuPatient == null)
            {
                FrmMessageRemind.Show("您尚未选择患者，无法进行此操作。");
                return;
            }
            if (string.IsNullOrWhiteSpace(printType))
            {
                throw new System.Exception("打印错误，没有指定打印类型，请联系管理员。");
            }
            switch (printType)
            {
                case "1":
                case "4":
                    // The tab index is passed as text to EnumHelper to get the item type of the
                    // active tab, and PrintRecipe prints only that kind.
                    PrintRecipe(printType, EnumHelper.GetEnumItem<EnumItemType>(NewTreatmentTabIndex.ToString()));
                    break;
                case "2":
                case "5":
                    PrintAllRecipe(printType);
                    break;
                case "3":
                    // Only the record print needs PatientAdEmr, so it is checked here rather than
                    // at the top.
                    if (PatientAdEmr == null) throw new System.Exception("没有初始化病历信息，请与管理员联系。");
                    PrintPatientAdEmr(HisOuPatient, PatientAdEmr);
                    break;
                // Any other print type is ignored without a message.
                default:
                    return;
            }
        }

        /// <summary>
        /// 打印病历
        /// </summary>
        /// <param name="hisOuPatient"></param>
        /// <param name="patientAdemr"></param>
        internal virtual void PrintPatientAdEmr(uspHisOuPatientQry hisOuPatient, AdEmr patientAdemr)
        {
            // Both arguments are checked again because this method can also be called directly,
            // not only through StartPrint.
            if (hisOuPatient == null || patientAdemr == null) throw new System.Exception("没有初始化相关信息，请与管理员联系。");
            PrintHelper.ButtonPrintEmrExecute("AmmLiteEmr", hisOuPatient, patientAdemr);
        }

        /// <summary>
        /// 打印处方
        /// </summary>
        internal virtual void PrintRecipe(string printType, EnumItemType itemType)
        {
            // An item type with no case below prints nothing and raises no error.
            switch (itemType)
            {

                case EnumItemType.西药:
                    // The selected row index must lie inside the list; a negative index or one
                    // past the end throws ArgumentOutOfRangeException.
                    PrintWesternHerb(printType, WesternHerbList[WesternHerbIndex]);
                    break;
                case EnumItemType.草药:
                    PrintChineseRecipe(printType, ChineseHerbList[HerbIndex]);
                    break;
                case EnumItemType.检查:
                    PrintCheckRecipe(printType, CheckDtl);
                    break;
                case EnumItemType.治疗:
                    PrintTreatmentRectpe(printType, TreatmentDtl);
                    break;
                // Treatment items and other items share one print method and report; only the list
                // passed differs.
                case EnumItemType.其它:
                    PrintTreatmentRectpe(printType, OtherItemDtl);
                    break;
                case EnumItemType.营养片剂:
                    // WestHerbDtl is copied into a new List<OuRecipeDtl> for the print call; a
                    // null WestHerbDtl makes the List constructor throw.
                    PrintNutrientHerbRectpe(printType, new List<OuRecipeDtl>(NutrientHerbList[NutrientIndex].WestHerbDtl));
                    break;
            }
        }
        /// <summary>
        /// 打印全部处方
        /// </summary>
        /// <param name="printType"></param>
        internal virtual void PrintAllRecipe(string printType)
        {
            // StartPrint already rejects a blank type, so this guard only matters for direct
            // calls, and it returns silently.
            if (string.IsNullOrWhiteSpace(printType)) return;
            // Printing order is western, herbal, check, treatment, other, then nutrient. Empty
            // western, herbal and nutrient lists print nothing, while the check, treatment and
            // other lists are sent even when empty.
            foreach (var westernHerb in WesternHerbList)
            {
                PrintWesternHerb(printType, westernHerb);
            }
            foreach (var chineseHerb in ChineseHerbList)
            {
                PrintChineseRecipe(printType, chineseHerb);
            }
            PrintCheckRecipe(printType, CheckDtl);
            PrintTreatmentRectpe(printType, TreatmentDtl);
            PrintTreatmentRectpe(printType, OtherItemDtl);
            foreach (var nutrientHerb in NutrientHerbList)
            {
                PrintNutrientHerbRectpe(printType, new List<OuRecipeDtl>(nutrientHerb.WestHerbDtl));
            }
            // Shown only after every print call above has returned; an exception in any of them
            // skips this message.
            FrmMessageRemind.Show("打印完毕！");
        }
        /// <summary>
        /// 打印西药处方
        /// </summary>
        internal virtual void PrintWesternHerb(string printType, WestHerb westHerb)
        {
            // The western print asks for the 中药 recipe type, which GetRecipeReportName maps to
            // RxReport or RxReport_1. westHerb itself must not be null; only its HerbOuRecipe is
            // null-checked.
            var ReportName = GetRecipeReportName(printType, EnumRecipeType.中药);
            // Each prescription type sends its own type code: 5 western, 4 herbal, 3
            // check, 1 treatment and other, 8 nutrient.
            PrintHelper.ButtonPrintExecute(ReportName, HisOuPatient.ID, HisOuPatient, null, 5, RecipeNum: westHerb.HerbOuRecipe?.RecipeNum);
        } 
        /// <summary>
        /// 打印草药处方
        /// </summary>
        internal virtual void PrintChineseRecipe(string printType, ChineseHerb chineseHerb)
        {
            var ReportName = GetRecipeReportName(printType, EnumRecipeType.草药);
            // Both chineseHerb and its HerbOuRecipe are null-checked, so a missing recipe passes a
            // null RecipeNum instead of throwing here.
            PrintHelper.ButtonPrintChineseRxExecute(ReportName, HisOuPatient.ID, HisOuPatient, chineseHerb, null, 4, RecipeNum: chineseHerb?.HerbOuRecipe?.RecipeNum);
        }
        /// <summary>
        /// 打印检查处方
        /// </summary>
        internal virtual void PrintCheckRecipe(string printType, List<AlneDor.Model.OuRecipeDtl> recipeDtl)
        {
            var ReportName = GetRecipeReportName(printType, EnumRecipeType.检查);
            // The whole check list goes into one call, not one call per row.
            PrintHelper.ButtonPrintCKExecute(ReportName, HisOuPatient, recipeDtl, 3);
        }
        /// <summary>
        /// 打印治疗处方
        /// </summary>
        internal virtual void PrintTreatmentRectpe(string printType, List<AlneDor.Model.OuRecipeDtl> recipeDtl)
        {
            var ReportName = GetRecipeReportName(printType, EnumRecipeType.治疗);
            // Treatment and other lists both come through here, so for a given print type they use
            // the same report name.
            PrintHelper.ButtonPrintEmrExecute(ReportName, HisOuPatient, recipeDtl, 1);
        }
        /// <summary>
        /// 打印 营养处方
        /// </summary>
        internal virtual void PrintNutrientHerbRectpe(string printType, List<AlneDor.Model.OuRecipeDtl> recipeDtl)
        {
            var ReportName = GetRecipeReportName(printType, EnumRecipeType.营养药);
            // Nutrient prescriptions share the treatment report name but send their own type code.
            PrintHelper.ButtonPrintEmrExecute(ReportName, HisOuPatient, recipeDtl, 8);
        }

        /// <summary>
        /// 获取报表名称
        /// </summary>
        /// <returns>The recipe report name.</returns>
        /// <param name="printType">处方类型(1、普通处方 2、报销处方  4、打印处方【不计算报销】5、打印处方【计算报销】).</param>
        /// <param name="recipeType">医嘱类型</param>
        internal virtual string GetRecipeReportName(string printType, EnumRecipeType recipeType)
        {
            // Stays empty when the print type or the recipe type matches no branch; the check at
            // the end turns that into an exception.
            string ReportName = string.Empty;
            switch (printType)
            {
                // Types "1" and "2" select the same set of reports; for example, "2" with 检查 gives
                // RxReport2, and 治疗 or 营养药 give ContainMoneyOtherRxReport.
                case "1":
                case "2":
                    if (recipeType == EnumRecipeType.中药)
                        ReportName = "RxReport";
                    else if (recipeType == EnumRecipeType.草药)
                        ReportName = "ChineseRxReport";
                    else if (recipeType == EnumRecipeType.检查)
                        ReportName = "RxReport2";
                    else if (recipeType == EnumRecipeType.治疗 || recipeType == EnumRecipeType.营养药)
                        ReportName = "ContainMoneyOtherRxReport";
                    break;
                // Types "4" and "5" choose the "_1" variants, or IsNotContainMoneyOtherRxReport
                // for treatment and nutrient; for example, "5" with 草药 gives ChineseRxReport_1.
                case "4":
                case "5":
                    if (recipeType == EnumRecipeType.中药)
                        ReportName = "RxReport_1";
                    else if (recipeType == EnumRecipeType.草药)
                        ReportName = "ChineseRxReport_1";
                    else if (recipeType == EnumRecipeType.检查)
                        ReportName = "RxReport2_1";
                    else if (recipeType == EnumRecipeType.治疗 || recipeType == EnumRecipeType.营养药)
                        ReportName = "IsNotContainMoneyOtherRxReport";
                    break;
            }
            // Print type "3", or any recipe type outside the five handled, ends here; for example,
            // ("3", 检查) throws.
            if (ReportName == string.Empty) throw new System.Exception("参数错误，请与管理员联系。");
            return ReportName;
        }

        /// <summary>
        /// 当前患者信息
        /// </summary>
        uspHisOuPatientQry HisOuPatient { get; set; }
        /// <summary>
        /// 当前患者病历信息
        /// </summary>
        AdEmr PatientAdEmr { get; set; }
        /// <summary>
        /// 新开方TabIndex
        /// </summary>
        int NewTreatmentTabIndex { get; set; }
        /// <summary>
        /// 西药选择行
        /// </summary>
        int WesternHerbIndex { get; set; }
        /// <summary>
        /// 中药选择行
        /// </summary>
        int HerbIndex { get; set; }
        /// <summary>
        /// 营养处方选择行
        /// </summary>
        int NutrientIndex { get; set; }
        /// <summary>
        /// 西药行集合
        /// </summary>
        List<WestHerb> WesternHerbList { get; set; }
        /// <summary>
        /// 中药行结合
        /// </summary>
        List<ChineseHerb> ChineseHerbList { get; set; }
        /// <summary>
        /// 检验检查
        /// </summary>
        List<OuRecipeDtl> CheckDtl { get; set; }
        /// <summary>
        /// 治疗处置
        /// </summary>
        List<OuRecipeDtl> TreatmentDtl { get; set; }
        /// <summary>
        /// 其他行集合
        /// </summary>
        List<OuRecipeDtl> OtherItemDtl { get; set; }
        /// <summary>
        /// 营养处方行结合
        /// </summary>
        List<WestHerb> NutrientHerbList { get; set; }
    }
}
