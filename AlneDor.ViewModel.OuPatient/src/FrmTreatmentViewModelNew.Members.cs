using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Framework.Services;
using Microsoft.Reporting.WinForms;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 诊疗界面ViewModel：处方增删、收费、生命体征、病历打印等命令的处理
    /// </summary>
    public partial class FrmTreatmentViewModelNew
    {
        #region 字段与属性
        /// <summary>体检科用于体检项目总结报告打印</summary>
        private Action<string, List<ReportDataSource>, List<ReportParameter>, IEnumerable> reportShow;
        /// <summary>治疗项目是否可设置</summary>
        private bool isCanSet;
        private BsCmmonData _checkType;
        private List<BsItem> _medicalList;
        private List<BsItem> _tjtypeList;

        /// <summary>
        /// 查找已打开窗口（复制文件进度变化时通知）
        /// </summary>
        public event EventHandler SearchExistsWindowEvent;

        /// <summary>
        /// 忙碌提示（提示信息、是否忙碌）
        /// </summary>
        public KeyValuePair<string, bool> BusyMessagePair
        {
            get { return _busyMessagePair; }
            set { SetProperty(ref _busyMessagePair, value); }
        }

        /// <summary>
        /// 检查类型
        /// </summary>
        public BsCmmonData CheckType
        {
            get { return _checkType; }
            set { SetProperty(ref _checkType, value); }
        }

        /// <summary>
        /// 医技项目
        /// </summary>
        public List<BsItem> MedicalList
        {
            get { return _medicalList; }
            set { SetProperty(ref _medicalList, value); }
        }

        /// <summary>
        /// 体检项目
        /// </summary>
        public List<BsItem> TjtypeList
        {
            get { return _tjtypeList; }
            set { SetProperty(ref _tjtypeList, value); }
        }
        #endregion

        #region 处方
        /// <summary>
        /// 门诊处方号
        /// </summary>
        private string GetMzRecipeNumber()
        {
            return CommonServices.GetSequenceNum(EnumSequenceNumType.MZRecipeNum).ToString();
        }

        /// <summary>
        /// 新增西药处方
        /// </summary>
        private void AddWMedicineExecute()
        {
            WestHerb westHerb = new WestHerb(null);
            westHerb.HerbOuRecipe = new OuRecipe { LsRepType = (int)EnumRecipeType.WesternMedicine, RecipeNum = GetMzRecipeNumber(), RecipeTime = DateTime.Now };
            WesternHerbList.Add(westHerb);
            WesternHerbIndex = WesternHerbList.Count - 1;
        }

        /// <summary>
        /// 新增中药处方（默认一剂、武火、自煎）
        /// </summary>
        private void AddChineseHerbRecipe()
        {
            ChineseHerb chineseHerb = new ChineseHerb(null);
            chineseHerb.HerbOuRecipe = new OuRecipe { IsPriority = false, HowMany = 1, LsRepType = (int)EnumRecipeType.ChineseMedicine, RecipeNum = GetMzRecipeNumber(), RecipeTime = DateTime.Now };
            chineseHerb.ChineseHerbChin = new OuRecipeChin { RecipeNum = chineseHerb.HerbOuRecipe.RecipeNum, LsFire = 2, LsCookSelf = 2 };
            ChineseHerbList.Add(chineseHerb);
            HerbIndex = ChineseHerbList.Count - 1;
        }

        /// <summary>
        /// 新增营养品处方
        /// </summary>
        private void AddNutrientHerbExecute()
        {
            WestHerb westHerb = new WestHerb(null);
            westHerb.HerbOuRecipe = new OuRecipe { LsRepType = (int)EnumRecipeType.Nutrition, RecipeNum = GetMzRecipeNumber(), RecipeTime = DateTime.Now };
            NutrientHerbList.Add(westHerb);
            NutrientIndex = NutrientHerbList.Count - 1;
        }

        /// <summary>
        /// 中药剂数改变，重新合计
        /// </summary>
        private void HowManyChanged()
        {
            Collect();
        }

        /// <summary>
        /// 删除中药处方（参数为处方，空时为当前处方）
        /// </summary>
        private void DeleteChineseHerbRecipe(object parameter)
        {
            ChineseHerb herb = parameter as ChineseHerb ?? (HerbIndex >= 0 && HerbIndex < ChineseHerbList.Count ? ChineseHerbList[HerbIndex] : null);
            if (herb == null || FrmMessageBox.ShowDialog("确定删除该中药处方？", "系统提示") != true)
                return;
            foreach (UspOuRecipeDtl item in herb.ChineseHerbDtl.ToList())
                RemoveUspOuRecipeDtl(herb.ChineseHerbDtl, item);
            ChineseHerbList.Remove(herb);
            Collect();
        }

        /// <summary>
        /// 删除西药处方（参数为处方，空时为当前处方）
        /// </summary>
        private void DeleteWestHerbRecipe(object parameter)
        {
            WestHerb herb = parameter as WestHerb ?? (WesternHerbIndex >= 0 && WesternHerbIndex < WesternHerbList.Count ? WesternHerbList[WesternHerbIndex] : null);
            if (herb == null || FrmMessageBox.ShowDialog("确定删除该西药处方？", "系统提示") != true)
                return;
            foreach (UspOuRecipeDtl item in herb.WestHerbDtl.ToList())
                RemoveUspOuRecipeDtl(herb.WestHerbDtl, item);
            WesternHerbList.Remove(herb);
            Collect();
        }

        /// <summary>
        /// 删除营养品处方（参数为处方，空时为当前处方）
        /// </summary>
        private void DeleteNutrientHerbExecute(object parameter)
        {
            WestHerb herb = parameter as WestHerb ?? (NutrientIndex >= 0 && NutrientIndex < NutrientHerbList.Count ? NutrientHerbList[NutrientIndex] : null);
            if (herb == null || FrmMessageBox.ShowDialog("确定删除该营养品处方？", "系统提示") != true)
                return;
            foreach (UspOuRecipeDtl item in herb.WestHerbDtl.ToList())
                RemoveUspOuRecipeDtl(herb.WestHerbDtl, item);
            NutrientHerbList.Remove(herb);
            Collect();
        }

        /// <summary>
        /// 修改明细（数量、单价、折扣）后重算金额并记入治疗计划
        /// </summary>
        private void ModifyUspOuRecipeDtl(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, UspOuRecipeDtl info, int lsRepType)
        {
            int index = uspOuRecipeDtlList.IndexOf(info);
            if (index < 0 || !info.CanModify)
                return;
            BsItem item = DBClientService.GetModelByID<BsItem>(info.ItemID);
            if (item != null && !item.IsDiscounts && (info.DiscDiag != 100 || info.PriceDiag != item.PriceDiag))
            {
                FrmMessageRemind.Show("该项不可以打折！");
                info.DiscDiag = 100;
                info.PriceDiag = item.PriceDiag;
            }
            info.Amount = info.Totality * info.PriceDiag;
            info.AmountPay = info.Amount * info.DiscDiag / 100;
            info.AmountDiscount = info.Amount - info.AmountPay;
            info.IsModify = true;
            uspOuRecipeDtlList.RemoveAt(index);
            uspOuRecipeDtlList.Insert(index, info);
            AddOuRecipeDtl(info, lsRepType);
            Collect();
        }

        /// <summary>
        /// 修改折扣
        /// </summary>
        private void ButtonModifyDiscountExecute(object parameter)
        {
            UspOuRecipeDtl info = parameter as UspOuRecipeDtl;
            if (info == null)
                return;
            ObservableCollection<UspOuRecipeDtl> list = FindDtlList(info);
            if (list != null)
                ModifyUspOuRecipeDtl(list, info, info.LsRepType);
        }

        /// <summary>
        /// 库存不足时删除该明细
        /// </summary>
        private void ButtonDeleteHuStoresExecute(UspOuRecipeDtl info)
        {
            ObservableCollection<UspOuRecipeDtl> list = FindDtlList(info);
            if (list == null)
                return;
            RemoveUspOuRecipeDtl(list, info);
            Collect();
        }

        /// <summary>
        /// 明细所在的列表
        /// </summary>
        private ObservableCollection<UspOuRecipeDtl> FindDtlList(UspOuRecipeDtl info)
        {
            IEnumerable<ObservableCollection<UspOuRecipeDtl>> lists = new[] { TreatmentDtl, PhysiotherapyDtl, CheckDtl, FujiaTreatmentDtl, OtherItemDtl }
                .Concat(ChineseHerbList.Select(t => t.ChineseHerbDtl))
                .Concat(WesternHerbList.Select(t => t.WestHerbDtl))
                .Concat(NutrientHerbList.Select(t => t.WestHerbDtl));
            return lists.FirstOrDefault(t => t != null && t.Contains(info));
        }

        /// <summary>
        /// 项目编码录入：编码与收费项目一致时加入
        /// </summary>
        private void BsItemIdTextChangedExecute(object parameter)
        {
            TextBox textBox = parameter as TextBox;
            string code = textBox == null ? Convert.ToString(parameter) : textBox.Text;
            if (string.IsNullOrWhiteSpace(code) || ChargeItem == null)
                return;
            BsItem item = ChargeItem.FirstOrDefault(t => t.Code == code.Trim());
            if (item == null)
                return;
            AddBsItem(item);
            if (textBox != null)
                textBox.Text = string.Empty;
        }

        /// <summary>
        /// 体检项目分类改变：收费项目按分类筛选
        /// </summary>
        private void ComboBoxSelectionChangedExecute(object parameter)
        {
            BsTjItemClass itemClass = parameter as BsTjItemClass;
            if (itemClass == null)
                return;
            // 收费项目表未取过（门诊诊疗界面未打开）时在此读取，与门诊诊疗相同
            if (UserProfiles.chargeItemAll == null)
                UserProfiles.chargeItemAll = AlneDor.Config.Service.OuCharge.GetTreatmentItems(0, UserProfiles.LocationID);
            ChargeItem = itemClass.ID > 0 ? UserProfiles.chargeItemAll.Where(t => t.ClassID == itemClass.ID).ToList() : UserProfiles.chargeItemAll;
        }

        /// <summary>
        /// 修改过的项目不可再设置
        /// </summary>
        private void editItemChage(StartSer item)
        {
            item.CanModify = false;
            isCanSet = false;
        }

        /// <summary>
        /// 医技项目
        /// </summary>
        private List<BsItem> GetMedicalList(List<BsItem> items)
        {
            return items.OrderBy(t => t.Name).ToList();
        }
        #endregion

        #region 病人与收费
        /// <summary>
        /// 审核选中病人（空时为当前病人）的收费单据
        /// </summary>
        private void VerifyExecute(object parameter)
        {
            SetInvoiceVerify(parameter as uspHisOuPatientQry ?? CurrentPatient, true);
        }

        /// <summary>
        /// 取消审核
        /// </summary>
        private void CancelVerifyExecute(object parameter)
        {
            SetInvoiceVerify(parameter as uspHisOuPatientQry ?? CurrentPatient, false);
        }

        private void SetInvoiceVerify(uspHisOuPatientQry patient, bool isVerify)
        {
            if (patient == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                return;
            }
            List<OuInvoice> invoices = DBClientService.GetList<OuInvoice>("MzRegId = @0 and !IsCancel", patient.ID);
            foreach (OuInvoice invoice in invoices)
            {
                invoice.IsVerify = isVerify;
                invoice.IsModify = true;
            }
            if (invoices.Count > 0 && DBClientService.Update(invoices, true))
            {
                patient.IsVerify = isVerify;
                VerifyTabIndex = VerifyTabIndex;
                FrmMessageRemind.Show(isVerify ? "审核成功！" : "取消审核成功！");
            }
        }

        /// <summary>
        /// 按姓名、卡号、电话查找待收费病人
        /// </summary>
        private void SeachPatientInfoExecute(object parameter)
        {
            string text = parameter is TextBox ? (parameter as TextBox).Text : Convert.ToString(parameter);
            LstChargepatient = FilterPatients(LstChargepatientAll, text);
        }

        /// <summary>
        /// 已收费病人查找
        /// </summary>
        private void TextLeaveKeyDownExecute(object parameter)
        {
            string text = parameter is TextBox ? (parameter as TextBox).Text : Convert.ToString(parameter);
            LstChargepatient = FilterPatients(LstChargepatientAll, text).FindAll(t => t.IsCharge);
        }

        private static List<uspHisOuPatientQry> FilterPatients(List<uspHisOuPatientQry> list, string text)
        {
            if (list == null)
                return new List<uspHisOuPatientQry>();
            if (string.IsNullOrWhiteSpace(text))
                return list;
            text = text.Trim();
            return list.FindAll(t => (t.PatientName != null && t.PatientName.Contains(text)) || (t.CardNo != null && t.CardNo.StartsWith(text)) || (t.Mobile != null && t.Mobile.StartsWith(text)));
        }

        /// <summary>
        /// 选中待收费病人
        /// </summary>
        private void SelectUnCharegValueClickExecute(object parameter)
        {
            SelectChargePatient(parameter as uspHisOuPatientQry);
        }

        /// <summary>
        /// 选中已收费病人
        /// </summary>
        private void SelectCharegValueClickExecute(object parameter)
        {
            SelectChargePatient(parameter as uspHisOuPatientQry);
        }

        private void SelectChargePatient(uspHisOuPatientQry patient)
        {
            if (patient == null)
                return;
            CurrentPatient = patient;
            LoadPatientInfo();
        }

        /// <summary>
        /// 病人全部信息
        /// </summary>
        private void OpenPatientInfoExecute()
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请选择客人！");
                return;
            }
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", CurrentPatient);
            if (window != null)
                window.ShowDialog();
        }

        /// <summary>
        /// 为当前病人新增预约
        /// </summary>
        private void OpenNewBookingExecute(object parameter)
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请选择客人！");
                return;
            }
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmNewEditBooking", true);
            EventAggregatorInstance.Publish(CurrentPatient.PatId, "FrmPatientAllInfoViewModel-FrmNewBookingViewModel-新增预约挂号");
            if (window != null)
                window.ShowDialog();
        }

        /// <summary>
        /// 作废当前病人本次就诊的收费单据
        /// </summary>
        private void ButtonCancelInvoiceClickExecute(object parameter)
        {
            if (CurrentPatient == null)
                return;
            OuInvoice invoice = DBClientService.GetList<OuInvoice>("MzRegId = @0 and !IsCancel", CurrentPatient.ID).OrderByDescending(t => t.ID).FirstOrDefault();
            if (invoice == null)
            {
                FrmMessageRemind.Show("没有可作废的收费单据！");
                return;
            }
            if (FrmMessageBox.ShowDialog(string.Format("您确定要作废病人【{0}】的{1}收费单据吗？", CurrentPatient.PatientName, invoice.InvoNo), "系统提示") != true)
                return;
            ReturnValue result = OuCharge.CancelChargeNew(new PMCancelCharge
            {
                HospitalID = UserProfiles.HospitalID,
                LocationID = UserProfiles.LocationID,
                CancelOperID = UserProfiles.UserID,
                CancelMemo = "作废",
                OuInvoiceInfo = invoice,
                RealTimeReduction = Config.Common.Utils.GetSystemSettingEx("IsRealTimeReduction") == "1"
            });
            FrmMessageRemind.Show(result.ErrorCode == 0 ? "作废成功" : "作废失败" + result.ErrorMsg);
            if (result.ErrorCode == 0)
                LoadPatientInfo();
        }

        /// <summary>
        /// 打印当前病人本次就诊最近的收费单据
        /// </summary>
        private void ButtonPrintClickExecute(object parameter)
        {
            if (CurrentPatient == null)
                return;
            OuInvoice invoice = DBClientService.GetList<OuInvoice>("MzRegId = @0 and !IsCancel", CurrentPatient.ID).OrderByDescending(t => t.ID).FirstOrDefault();
            if (invoice == null)
            {
                FrmMessageRemind.Show("请先收费！");
                return;
            }
            PrintHelper.ButtonPrintExecute(invoice.InvoNo, CurrentPatient, OuCharge.LoadRecipeChargeInfo2(invoice.ID));
        }

        /// <summary>
        /// 打印病历（参数 "1" 病历，"2" 复诊病历）
        /// </summary>
        private void ButtonPrintEmrClickExecute(object parameter)
        {
            if (CurrentPatient == null || CurrentAdEmr == null)
                return;
            if (Convert.ToString(parameter) == "2")
                PrintHelper.ButtonPrintEmrExecute("ReturnVisitEmr", CurrentPatient, CurrentAdEmr, 2);
            else
                PrintHelper.ButtonPrintEmrExecute("EmrReport", CurrentPatient, CurrentAdEmr, 1);
        }

        /// <summary>
        /// 右键保存（"Save"）或打印修改过的病历
        /// </summary>
        private void SaveOrPrintModify(object parameter)
        {
            if (Convert.ToString(parameter) == "Save")
                SaveClinic();
            else
                ButtonPrintEmrClickExecute(parameter);
        }
        #endregion

        #region 生命体征与病史
        /// <summary>
        /// 计算BMI
        /// </summary>
        private void CountBmiCommandExecute(object parameter)
        {
            CountBMI();
        }

        /// <summary>
        /// 保存生命体征
        /// </summary>
        private void ButtonSaveVExecute(object parameter)
        {
            if (CurrentAdEmrvisits == null || CurrentPatient == null)
                return;
            CurrentAdEmrvisits.HosId = CurrentPatient.ID;
            bool saved;
            if (CurrentAdEmrvisits.ID == 0)
                saved = DBClientService.Add(CurrentAdEmrvisits) > 0;
            else
            {
                CurrentAdEmrvisits.IsModify = true;
                saved = DBClientService.Update(CurrentAdEmrvisits);
            }
            if (saved)
                oldCurrentAdEmrvisits = CurrentAdEmrvisits.DeepClone() as AdEmrVisits;
            FrmMessageRemind.Show(saved ? "保存成功！" : "保存失败！");
        }

        /// <summary>
        /// 维护病史
        /// </summary>
        private void AddMedicalHistoryExecute(object parameter)
        {
            if (CurrentPatient == null)
                return;
            Window window = RoleModuleTreeHelper.SelectWindow("FrmMedicalHistory");
            if (window == null)
                return;
            EventAggregatorInstance.Publish(CurrentPatient.PatId, "FrmMedicalHistoryViewModel-病史");
            window.Topmost = true;
            window.ShowDialog();
            GetHistory();
        }

        /// <summary>
        /// 项目详细
        /// </summary>
        private void ButtonShowDetailExecute(object parameter)
        {
            Window window = RoleModuleTreeHelper.SelectWindow("FrmShowDetail");
            if (window == null)
                return;
            if (parameter is OuRecipeDtl)
                parameter = DBClientService.GetModelByID<BsItem>((parameter as OuRecipeDtl).ItemID);
            EventAggregatorInstance.Publish(parameter, "FrmShowDetailViewModel-详细");
            window.Topmost = true;
            window.ShowDialog();
        }

        /// <summary>
        /// 视频文件是否可播放
        /// </summary>
        private bool StartVideoStream(string path)
        {
            return !string.IsNullOrWhiteSpace(path) && (File.Exists(path) || path.StartsWith("http"));
        }
        #endregion

        #region 报告下载记录
        /// <summary>
        /// 清除本医生下该病人的下载记录
        /// </summary>
        private bool ClearRecordsForXml(int patID, string serverPath, string localPath)
        {
            string xmlPath = string.Format("{0}ConfigFiles", AppDomain.CurrentDomain.BaseDirectory) + @"\PatientReportDownloadRecords.xml";
            XDocument xml = GetXml(xmlPath);
            if (xml == null)
                return false;
            xml.Elements("ReportFile").Elements("Doctor" + UserProfiles.UserCode).Elements("Patient" + patID).Remove();
            xml.Save(xmlPath);
            return true;
        }
        #endregion
    }
}
