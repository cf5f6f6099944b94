/*
 * Holds the bindable state of the outpatient treatment screen and the side effects that run when
 * the screen changes that state. Most properties simply store a value through SetProperty. A few
 * setters do more work. The main tab index loads data for the selected tab, sometimes on a
 * background task. The text setters run their matching Select method. The cervical and uterus part
 * setters keep the semicolon-joined strings on CurrentAdEmr in step with the parts.
 * ReportViewershow collects approved results and patient parameters and hands them to the
 * ReportShow callback. Most of this work needs CurrentPatient to be set first, and the callback
 * must be assigned before printing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Reporting.WinForms;
using Oraycn.MCapture;
using Oraycn.MFile;
using Telemedicine.Core;
using VoiceRecorder.Audio;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Business;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.Common;
using AlneDor.IServices.GblSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.WebInterface;
using DrameTix.Tool;

namespace AlneDor.ViewModel.OuPatient
{

    /// <summary>
    /// 门诊病人处置ViewModel
    /// </summary>
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        /// <summary>
        /// 主页签索引
        /// </summary>
        public int ConTabIndex
        {
            get
            {
                return _conTabIndex;
            }
            set
            {
                // The new index is stored before the switch runs, so the switch and the GetHistory
                // call at the end both act on the selected tab rather than the previous one.
                SetProperty<int>(ref _conTabIndex, value);
                switch (_conTabIndex)
                {
                    case 1:
                        // Tabs 1 and 0 set IsPrintEmr and IsPrintEmr1 in opposite directions and
                        // both show the print button. Tabs 2 and 3 leave all three print flags as
                        // they were.
                        IsPrintEmr = true;
                        IsPrintEmr1 = false;
                        PritnBtnShow = true;
                        // A blank western-medicine row is added only when a patient is selected
                        // and the list is null or empty. Returning to this tab after a row exists
                        // therefore adds nothing.
                        if (CurrentPatient != null && (WesternHerbList == null || WesternHerbList.Count == 0))
                        {
                            AddWMedicineExecute();
                        }
                        break;
                    case 0:
                        IsPrintEmr = false;
                        IsPrintEmr1 = true;
                        PritnBtnShow = true;
                        break;
                    case 2:
                        //体检项目
                        if (CurrentPatient != null && CurrentPatient.ID > 0)
                        {
                            // Both lists are re-queried by the registration ID on every visit to
                            // this tab. With no patient, or an ID of 0 or less, the previously
                            // loaded lists stay in place.
                            LstTjItemRecordAll = Service.OuCharge.GetLstTjItemRecordByMzRegId(CurrentPatient.ID);
                            LstToothImageAll = Service.DBClientService.GetList<ToothImage>("MzRegId=@0", CurrentPatient.ID);
                        }
                        break;
                    case 3:
                        //电子病历
                        RefreshFileList();
                        break;
                    case 4:
                        //健康指导
                        DispatcherHelper.Initialize();//用于后台线程加载
                        // The lookups run on a thread-pool task, so the setter does not wait for
                        // them. The break, and the GetHistory call after the switch, run while the
                        // task may still be loading.
                        Task task = Task.Factory.StartNew(() =>
                        {
                            IsLoading = true;
                            // Each lookup list is queried only while it is still null, so later
                            // visits reuse what an earlier visit loaded. The symptom list is
                            // assigned through the dispatcher helper rather than directly on the
                            // background thread.
                            if (LstSymptomQry == null)
                            {
                                var symptom = Service.DBClientService.GetList<BsSymptom>("IsActive");
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    LstSymptomQry = new ObservableCollection<BsSymptom>(symptom);
                                });

                            }


                            // Unlike the symptom list, the location and user lists are assigned
                            // directly from inside the background task.
                            if (LocationList == null)
                            {
                                LocationList = Service.DBClientService.GetList<BsLocation>("IsActive");
                            }

                            //加载诊室列表获取本科室
                            if (LocationUsers == null)
                            {
                                // Only active users whose LocationId equals the logged-in user's
                                // LocationID are loaded.
                                LocationUsers = Service.DBClientService.GetList<BsUser>("LocationId=@0 and IsActive", UserProfiles.LocationID);
                            }

                            if (CurrentPatient != null)
                            {
                                //提醒任务很卡
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    // The health-check load is passed to the dispatcher helper
                                    // instead of being called on the background thread, and only
                                    // when a patient is selected.
                                    GetHealthCheckData();
                                });
                            }
                            // This runs inside the task after the lookups, so the print button is
                            // hidden only once the task body reaches this point.
                            PritnBtnShow = false;
                        });

                        // ContinueWith with no options runs whether the task finishes normally or
                        // throws, so IsLoading is cleared in both cases.
                        task.ContinueWith((newTask) =>
                        {
                            IsLoading = false;
                        });
                        break;
                    case 5:
                        try
                        {
                            PritnBtnShow = false;
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case 6:
                        try
                        {
                            // Each visit builds a new WebBrowser for a fixed address and passes it
                            // to SuppressScriptErrors with true. It then navigates the browser and
                            // publishes it through WbBrower. Any exception in these steps is
                            // caught and ignored, which leaves WbBrower unchanged.
                            evaluateUri = "http://learning.jalberex.com/learning/home.html?locale=zh_CN";
                            var browser = new System.Windows.Controls.WebBrowser();
                            SuppressScriptErrors(browser, true);
                            browser.Navigate(evaluateUri);
                            WbBrower = browser;
                            PritnBtnShow = false;
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    default:
                        // Any index not matched above, including negative ones, takes this branch
                        // and hides the print button.
                        IsPrintEmr = true;
                        IsPrintEmr1 = false;
                        PritnBtnShow = false;
                        break;
                }

                // Runs after every tab change, whichever branch was taken. For tab 4 it runs while
                // the background loads may still be in progress.
                GetHistory();

            }
        }

        /// <summary>
        /// 科室id
        /// </summary>
        public int TjLocationID
        {
            get
            {
                return _tjLocationID;
            }
            set
            {
                // Besides being stored, this value selects which report ReportViewershow builds,
                // and it is also passed to the results query there.
                SetProperty<int>(ref _tjLocationID, value);
            }
        }

        /// <summary>
        /// 体检科用于体检项目总结报告打印
        /// </summary>
        public Action<string, List<ReportDataSource>, List<ReportParameter>, IEnumerable> ReportShow
        {
            // ReportViewershow invokes this callback with a report name, its data sources and its
            // parameters, passing null as the fourth argument. It must therefore be assigned
            // before a report is requested.
            get => reportShow;
            set
            {
                reportShow = value;
            }
        }

        #region 电子病历
        /// <summary>
        /// 报告打印
        /// </summary>
        private void ReportViewershow()
        {
            // Every parameter below reads CurrentPatient, so the method prompts and stops when no
            // patient is selected.
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
                return;
            }

            // Results are fetched for the patient's ID, age, sex and TjLocationID. Group rows are
            // dropped and only approved rows are kept. If nothing remains, no report is shown.
            var lst = OuPatientBusiness.GetTjItemRecordResultBY(CurrentPatient.ID, CurrentPatient.Age, CurrentPatient.Sex, TjLocationID).FindAll(t => !t.IsGroup).Where(t => t.IsApproval).ToList();

            if (lst.Count == 0) return;
            // These parameters are always sent, whatever report is chosen below. The BMI,
            // acquisition time and receive time parameters are added only in some cases.
            var listParams = new List<ReportParameter>();
            listParams.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
            listParams.Add(new ReportParameter("PatientName", CurrentPatient.PatientName));
            listParams.Add(new ReportParameter("AgeString", CurrentPatient.Age.ToString()));
            listParams.Add(new ReportParameter("Weight", CurrentPatient.Weight.ToString()));
            // Height is sent multiplied by 100, while the BMI below uses the stored value. For
            // example, a stored 1.75 is reported as 175.
            listParams.Add(new ReportParameter("Height", (CurrentPatient.Height * 100).ToString()));
            // BMI is added only when both weight and height are non-zero, which avoids a division
            // by zero. Otherwise the report gets no BMI parameter. Example: weight 70 and height
            // 1.75 give 70 / 3.0625 = 22.857…, which rounds to 22.86.
            if (CurrentPatient.Weight != 0 && CurrentPatient.Height != 0)
            {
                var bmi = Math.Round(CurrentPatient.Weight / (CurrentPatient.Height * CurrentPatient.Height), 2).ToString();
                listParams.Add(new ReportParameter("BMI", bmi));
            }
            listParams.Add(new ReportParameter("Sex", CurrentPatient.Sex));
            listParams.Add(new ReportParameter("LocationName", UserProfiles.LocationName));
            listParams.Add(new ReportParameter("RegTime", CurrentPatient.RegTime.ToString()));
            // A null VIP card number or mobile number is sent as an empty string instead.
            listParams.Add(new ReportParameter("VipCardID", CurrentPatient.VipCardNo == null ? "" : CurrentPatient.VipCardNo.ToString()));
            listParams.Add(new ReportParameter("Mobile", CurrentPatient.Mobile == null ? "" : CurrentPatient.Mobile.ToString()));

            if (lst.Count > 0)
            {
                // Both times come from the recipe detail of the first result row only. If that
                // detail cannot be found, neither parameter is added.
                var recipe = Service.DBClientService.GetModelByID<OuRecipeDtl>(lst[0].OuRecipeDtlID);
                if (recipe != null)
                {
                    listParams.Add(new ReportParameter("AcquisitionTime", recipe.AcquisitionTime.ToString()));
                    listParams.Add(new ReportParameter("ReceiveTime", recipe.ReceiveTime.ToString()));
                }
            }

            // Each listed TjLocationID builds its own data source list, named after the report,
            // and shows that report. Any other value shows nothing, although the queries above
            // have already run.
            switch (TjLocationID)
            {
                case 225://中检检验报告
                    var dataSet = new List<ReportDataSource>();
                    dataSet.Add(new ReportDataSource("InterimTestReport", lst));
                    ReportShow("InterimTestReport", dataSet, listParams, null);
                    break;
                case 245:
                    var dataSet1 = new List<ReportDataSource>();
                    dataSet1.Add(new ReportDataSource("TjIntolerance", lst));//数据集
                    // This report gets two data sets: the full approved list, and a second list
                    // holding only the rows whose TjResultLevel is above zero.
                    List<uspTjItemRecordResult> lstsort = lst.Where(t => t.TjResultLevel > 0).ToList();//体检项目结果分类为不耐受食物
                    dataSet1.Add(new ReportDataSource("tjseef", lstsort));//数据集
                    ReportShow("TjIntolerance", dataSet1, listParams, null);
                    break;
                case 226://外检检验报告
                    var dataSet2 = new List<ReportDataSource>();
                    dataSet2.Add(new ReportDataSource("SpecialTestReport", lst));
                    ReportShow("SpecialTestReport", dataSet2, listParams, null);
                    break;
                case 246:
                    var dataSet3 = new List<ReportDataSource>();
                    dataSet3.Add(new ReportDataSource("TjSortingResultReport", lst));
                    ReportShow("TjSortingResultReport", dataSet3, listParams, null);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取当前登陆医师的等级
        /// </summary>
        public void GetDocLevel()
        {
            // The four flags are checked in a fixed order and the first true one decides the
            // level. For example, a user flagged as both dietitian and sport doctor gets 1. A user
            // with none of the flags gets 0.
            if (UserProfiles.IsDietitianDoc)
            {
                DocLevel = 1;
            }
            else if (UserProfiles.IsSportDoctor)
            {
                DocLevel = 2;
            }
            else if (UserProfiles.IsTCMDoctor)
            {
                DocLevel = 3;
            }
            else if (UserProfiles.IsPsyDocDoctor)
            {
                DocLevel = 4;
            }
            else {
                DocLevel = 0;
            }

        }
        #endregion
        /// <summary>
        /// 病历记录
        /// </summary>
        public List<OuTreatmentRecord> LstTreatmentRecord
        {
            get
            {
                return _lstTreatmentRecord;
            }
            set
            {
                SetProperty<List<OuTreatmentRecord>>(ref _lstTreatmentRecord, value);
            }
        }

        #region 临时医嘱

        /// <summary>
        /// 加减药
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> AdditionalTreatmentDtl
        {
            get
            {
                return _additionalTreatmentDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _additionalTreatmentDtl, value);
            }
        }


        /// <summary>
        /// 全部的临时医嘱
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> AllTreatmentDtl
        {
            get
            {
                return _allTreatmentDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _allTreatmentDtl, value);
            }
        }


        /// <summary>
        /// 治疗
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> TreatmentDtl
        {
            get
            {
                return _treatmentDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _treatmentDtl, value);
            }
        }

        /// <summary>
        /// 辅检
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> FujiaTreatmentDtl
        {
            get
            {
                return _fujiaTreatmentDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _fujiaTreatmentDtl, value);
            }
        }

        /// <summary>
        /// 理疗
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> PhysiotherapyDtl
        {
            get
            {
                return _physiotherapyDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _physiotherapyDtl, value);
            }
        }

        /// <summary>
        /// 检查
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> CheckDtl
        {
            get
            {
                return _checkDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _checkDtl, value);
            }
        }

        /// <summary>
        /// 中药
        /// </summary>
        public ObservableCollection<ChineseHerb> ChineseHerbList
        {
            get
            {

                return _chineseHerbList;
            }
            set
            {
                SetProperty<ObservableCollection<ChineseHerb>>(ref _chineseHerbList, value);
            }
        }

        /// <summary>
        /// 西药
        /// </summary>
        public ObservableCollection<WestHerb> WesternHerbList
        {
            get
            {


                // ConTabIndex reads this list when tab 1 is entered. If the list is null or empty
                // at that point, a blank western-medicine row is added.
                return _westernHerbList;
            }
            set
            {
                SetProperty<ObservableCollection<WestHerb>>(ref _westernHerbList, value);
            }
        }
        public ObservableCollection<WestHerb> NutrientHerbList
        {
            get
            {
                // Uses the same WestHerb element type as WesternHerbList but its own backing
                // field, so the two lists are held separately.
                return _nutrientHerbList;
            }
            set
            {
                SetProperty<ObservableCollection<WestHerb>>(ref _nutrientHerbList, value);
            }
        }

        /// <summary>
        /// 其他项目
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> OtherItemDtl
        {
            get
            {
                return _otherItemDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _otherItemDtl, value);


            }
        }
        /// <summary>
        /// 营养项目
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> NutrientItemDtl
        {
            get
            {
                return _nutrientItemDtl;
            }
            set
            {
                SetProperty<ObservableCollection<UspOuRecipeDtl>>(ref _nutrientItemDtl, value);
            }
        }

        /// <summary>
        /// 中药索引
        /// </summary>
        public int HerbIndex
        {
            get
            {
                return _herbIndex;
            }
            set
            {
                SetProperty<int>(ref _herbIndex, value);
            }
        }
        public int NutrientIndex
        {
            get
            {
                return _nutrientIndex;
            }
            set
            {
                SetProperty<int>(ref _nutrientIndex, value);
            }
        }
        /// <summary>
        /// 西药索引
        /// </summary>
        public int WesternHerbIndex
        {
            get
            {
                return _westernHerbIndex;
            }
            set
            {
                SetProperty<int>(ref _westernHerbIndex, value);
            }
        }


        /// <summary>
        /// 项目合计
        /// </summary>
        public double OtherItemAmount
        {
            get
            {
                // Each item category has a pair of values, a total and an "after" total. These
                // setters only store the value and do not recompute any sum.
                return _otherItemAmount;
            }
            set
            {
                SetProperty<double>(ref _otherItemAmount, value);
            }
        }
        /// <summary>
        /// 项目自取合计
        /// </summary>
        public double OtherAfterAmount
        {
            get
            {
                return _otherAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _otherAfterAmount, value);
            }
        }
        public double NutrientItemAmount
        {
            get
            {
                return _nutrientItemAmount;
            }
            set
            {
                SetProperty<double>(ref _nutrientItemAmount, value);
            }
        }
        public double NutrientAfterAmount
        {
            get
            {
                return _nutrientAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _nutrientAfterAmount, value);
            }
        }
        /// <summary>
        /// 辅检合计
        /// </summary>
        public double FujAmount
        {
            get
            {
                return _fujAmount;
            }
            set
            {
                SetProperty<double>(ref _fujAmount, value);
            }
        }

        /// <summary>
        /// 辅检自取合计
        /// </summary>
        public double FujAfterAmount
        {
            get
            {
                return _fujAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _fujAfterAmount, value);
            }
        }

        /// <summary>
        /// 治疗合计
        /// </summary>
        public double TreAmount
        {
            get
            {
                return _treAmount;
            }
            set
            {
                SetProperty<double>(ref _treAmount, value);
            }
        }

        /// <summary>
        /// 治疗自取合计
        /// </summary>
        public double TreAfterAmount
        {
            get
            {
                return _treAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _treAfterAmount, value);
            }
        }

        /// <summary>
        /// 理疗合计
        /// </summary>
        public double PhyAmount
        {
            get
            {
                return _phyAmount;
            }
            set
            {
                SetProperty<double>(ref _phyAmount, value);
            }
        }

        /// <summary>
        /// 理疗自取合计
        /// </summary>
        public double PhyAfterAmount
        {
            get
            {
                return _phyAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _phyAfterAmount, value);
            }
        }

        /// <summary>
        /// 检查合计
        /// </summary>
        public double CkAmount
        {
            get
            {
                return _ckAmount;
            }
            set
            {
                SetProperty<double>(ref _ckAmount, value);
            }
        }

        /// <summary>
        /// 检查自取合计
        /// </summary>
        public double CkAfterAmount
        {
            get
            {
                return _ckAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _ckAfterAmount, value);
            }
        }

        /// <summary>
        /// 中药合计
        /// </summary>
        public double HerAmount
        {
            get
            {
                return _herAmount;
            }
            set
            {
                SetProperty<double>(ref _herAmount, value);
            }
        }

        /// <summary>
        /// 中药自取合计
        /// </summary>
        public double HerAfterAmount
        {
            get
            {
                return _herAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _herAfterAmount, value);
            }
        }

        /// <summary>
        /// 西药合计
        /// </summary>
        public double WesternAmount
        {
            get
            {
                return _westernAmount;
            }
            set
            {
                SetProperty<double>(ref _westernAmount, value);
            }
        }
        public double TxtHeight
        {
            get
            {
                // TxtHeight and TxtWeight only store their values. Nothing in these setters copies
                // them to or from CurrentPatient, whose Weight and Height are what the report
                // uses.
                return _txtHeight;
            }
            set
            {
                SetProperty<double>(ref _txtHeight, value);
            }
        }
        public double TxtWeight
        {
            get
            {
                return _txtWeight;
            }
            set
            {
                SetProperty<double>(ref _txtWeight, value);
            }
        }
        /// <summary>
        /// 西药待取合计
        /// </summary>
        public double WesternAfterAmount
        {
            get
            {
                return _westernAfterAmount;
            }
            set
            {
                SetProperty<double>(ref _westernAfterAmount, value);
            }
        }

        /// <summary>
        /// tabitem选项卡是否可操作
        /// </summary>
        public bool IsTabEnabled
        {
            get
            {
                return _isTabEnabled;
            }
            set
            {
                SetProperty<bool>(ref _isTabEnabled, value);
            }
        }

        /// <summary>
        /// 收费是否处于加载状态
        /// </summary>
        public bool LoadingChargeInfo
        {
            get
            {
                return _loadingChargeInfo;
            }
            set
            {
                SetProperty<bool>(ref _loadingChargeInfo, value);
            }
        }

        /// <summary>
        /// 右侧诊疗项目可切换的医嘱类型 0中药 1草药 2西药 3检查 4辅检
        /// </summary>
        public int ItemsType
        {
            get
            {
                return _itemsType;
            }
            set
            {
                // GetItems runs after every assignment, even one that repeats the current value.
                SetProperty<int>(ref _itemsType, value);
                GetItems();
            }
        }

        /// <summary>
        /// 医生等级
        /// </summary>
        public int DocLevel
        {
            get
            {
                return _docLevel;
            }
            set
            {
                // GetDocLevel assigns a value from 0 to 4 here, according to the logged-in user's
                // flags.
                SetProperty<int>(ref _docLevel, value);
            }
        }
        /// <summary>
        /// 医技待收费、已收费
        /// </summary>
        public int VerifyTabIndex
        {
            get
            {
                return _verifyTabIndex;
            }
            set
            {
                // Index 0 shows the patients from LstChargepatientAll that have IsVerify set, and
                // any other index shows those without it. LstChargepatientAll must be non-null
                // before this is set. Each change replaces LstChargepatient with a newly filtered
                // list.
                SetProperty<int>(ref _verifyTabIndex, value);
                List<uspHisOuPatientQry> list = null;
                if (_verifyTabIndex == 0)
                {
                    list = LstChargepatientAll.FindAll(t => t.IsVerify);
                }
                else
                {
                    list = LstChargepatientAll.FindAll(t => !t.IsVerify);
                }
                LstChargepatient = list;
            }
        }

        /// <summary>
        /// 当前诊疗项目树
        /// </summary>
        public List<ItemsTreeNodeTempate> CurItemsTreeNode
        {
            get
            {
                return _curItemsTreeNode;
            }
            set
            {
                SetProperty<List<ItemsTreeNodeTempate>>(ref _curItemsTreeNode, value);
            }
        }

        /// <summary>
        /// VIP项目
        /// </summary>
        public List<VipReckoningCharge> VIPItemList
        {
            get
            {
                return _vipItemList;
            }
            set
            {
                SetProperty<List<VipReckoningCharge>>(ref _vipItemList, value);
            }
        }


        /// <summary>
        /// 现病史
        /// </summary>
        public string PathographyText
        {
            get
            {
                return _pathographyText;
            }
            set
            {
                SetProperty<string>(ref _pathographyText, value);

                // SelectPathographyText runs after every assignment, using the text just stored.
                SelectPathographyText();
            }
        }

        /// <summary>
        /// 处理意见
        /// </summary>
        public string TreatmentAdviseText
        {
            get
            {
                return _treatmentAdviseText;
            }
            set
            {
                SetProperty<string>(ref _treatmentAdviseText, value);

                // SelectTreatmentAdviseText runs after every assignment, using the text just
                // stored.
                SelectTreatmentAdviseText();
            }
        }

        /// <summary>
        /// 主诉
        /// </summary>
        public string MainInformText
        {
            get
            {
                return _mainInformText;
            }
            set
            {
                SetProperty<string>(ref _mainInformText, value);

                // SelectMainInformText runs after every assignment, using the text just stored.
                SelectMainInformText();
            }
        }

        /// <summary>
        /// 火防枚举
        /// </summary>
        public List<KeyValuePair<int, string>> FireList
        {
            get
            {
                return _fireList;
            }
            set
            {
                SetProperty<List<KeyValuePair<int, string>>>(ref _fireList, value);
            }
        }

        /// <summary>
        /// 煎法枚举
        /// </summary>
        public List<KeyValuePair<int, string>> CookSelfList
        {
            get
            {
                return _cookSelfList;
            }
            set
            {
                SetProperty<List<KeyValuePair<int, string>>>(ref _cookSelfList, value);
            }
        }

        /// <summary>
        /// 代煎枚举
        /// </summary>
        public List<KeyValuePair<int, string>> CookTypeList
        {
            get
            {
                return _cookTypeList;
            }
            set
            {
                SetProperty<List<KeyValuePair<int, string>>>(ref _cookTypeList, value);
            }
        }

        /// <summary>
        /// 送检方式
        /// </summary>
        public List<KeyValuePair<int, string>> LstSamlingType
        {
            get
            {
                return _lstSamlingType;
            }
            set
            {
                SetProperty<List<KeyValuePair<int, string>>>(ref _lstSamlingType, value);
            }
        }

        /// <summary>
        /// 用法
        /// </summary>
        public List<BsUsage> LstBsUsage
        {
            get
            {
                return _lstBsUsage;
            }
            set
            {
                SetProperty<List<BsUsage>>(ref _lstBsUsage, value);
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public List<BsUnit> LstBsUnit
        {
            get
            {
                return _lstBsUnit;
            }
            set
            {
                SetProperty<List<BsUnit>>(ref _lstBsUnit, value);
            }
        }

        /// <summary>
        /// 频次
        /// </summary>
        public List<BsFrequency> LstBsFrequency
        {
            get
            {
                return _lstBsFrequency;
            }
            set
            {
                SetProperty<List<BsFrequency>>(ref _lstBsFrequency, value);
            }
        }

        /// <summary>
        /// 常需
        /// </summary>
        public bool Often
        {
            get
            {
                return _often;
            }
            set
            {
                SetProperty<bool>(ref _often, value);
            }
        }

        /// <summary>
        /// 偶需
        /// </summary>
        public bool Onally
        {
            get
            {
                return _onally;
            }
            set
            {
                SetProperty<bool>(ref _onally, value);
            }
        }

        /// <summary>
        /// 单次
        /// </summary>
        public bool Never
        {
            get
            {
                return _never;
            }
            set
            {
                SetProperty<bool>(ref _never, value);
            }
        }

        /// <summary>
        /// 体检报告建议
        /// </summary>
        public List<TjSuggestion> LstTjSuggestion
        {
            get
            {
                return _lstTjSuggestion;
            }
            set
            {
                SetProperty<List<TjSuggestion>>(ref _lstTjSuggestion, value);
            }
        }

        /// <summary>
        /// 体检报告建议(全部)
        /// </summary>
        public List<TjSuggestion> LstAllTjSuggestion
        {
            get
            {
                return _lstAllTjSuggestion;
            }
            set
            {
                SetProperty<List<TjSuggestion>>(ref _lstAllTjSuggestion, value);
            }
        }

        /// <summary>
        /// 宫颈1
        /// </summary>
        public string StrCervical1
        {
            get
            {
                return _strCervical1;
            }
            set
            {
                // CurrentAdEmr.Cervical holds the three parts joined by ';'. CurrentAdEmr must not
                // be null when any of the three part setters runs. When Cervical is blank, the
                // part is stored but not written back.
                SetProperty<string>(ref _strCervical1, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] cervical = CurrentAdEmr.Cervical.Split(';');
                    // Split always returns at least one element, so cervical[0] exists. When the
                    // new value matches that stored part, nothing is rebuilt.
                    if (_strCervical1 == cervical[0] && cervical.Count() >= 1)
                    {
                        _strCervical1 = cervical[0];
                    }
                    else
                    {
                        // Editing part 1 rebuilds Cervical from all three parts. For example,
                        // "a;b;c" becomes "x;b;c" after part 1 is set to x.
                        CurrentAdEmr.Cervical = _strCervical1 + ';' + _strCervical2 + ';' + _strCervical3;
                    }
                }
            }
        }

        /// <summary>
        /// 宫颈2
        /// </summary>
        public string StrCervical2
        {
            get
            {
                return _strCervical2;
            }
            set
            {
                SetProperty<string>(ref _strCervical2, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] cervical = CurrentAdEmr.Cervical.Split(';');
                    // The count is checked before indexing, so a stored string with fewer than two
                    // parts always takes the rebuild branch. Example: stored "a" with part fields
                    // "a", "b" and null becomes "a;b;", because a null part concatenates as an
                    // empty string.
                    if (cervical.Count() >= 2 && _strCervical2 == cervical[1])
                    {
                        _strCervical2 = cervical[1];
                    }
                    else
                    {
                        // Editing part 2 rebuilds Cervical from all three parts.
                        CurrentAdEmr.Cervical = _strCervical1 + ';' + _strCervical2 + ';' + _strCervical3;
                    }
                }
            }
        }

        /// <summary>
        /// 宫颈3
        /// </summary>
        public string StrCervical3
        {
            get
            {
                return _strCervical3;
            }
            set
            {
                SetProperty<string>(ref _strCervical3, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] cervical = CurrentAdEmr.Cervical.Split(';');
                    // As with part 2, a stored string with fewer than three parts always rebuilds
                    // from the three fields.
                    if (cervical.Count() >= 3 && _strCervical3 == cervical[2])
                    {
                        _strCervical3 = cervical[2];
                    }
                    else
                    {
                        CurrentAdEmr.Cervical = _strCervical1 + ';' + _strCervical2 + ';' + _strCervical3;
                    }
                }
            }
        }

        /// <summary>
        /// 子宫1
        /// </summary>
        public string StrUterus1
        {
            get
            {
                return _strUterus1;
            }
            set
            {
                SetProperty<string>(ref _strUterus1, value);
                // CurrentAdEmr.Uterus is laid out as part1;size;part2;part3 with a trailing ';',
                // so a full string splits into five elements and the last one is empty. StrUterus1
                // compares index 0, TxtUterus index 1, StrUterus2 index 2 and StrUterus3 index 3.
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] uterus = CurrentAdEmr.Uterus.Split(';');
                    if (_strUterus1 == uterus[0] && uterus.Count() >= 1)
                    {
                        _strUterus1 = uterus[0];
                    }
                    else
                    {
                        // The rebuild reads the four properties, that is the current field values.
                        // For example, "p", "s", "q" and "r" give "p;s;q;r;", and any field still
                        // null is written as empty.
                        CurrentAdEmr.Uterus = StrUterus1 + ';' + TxtUterus + ';' + StrUterus2 + ';' + StrUterus3 + ';';
                    }
                }
            }
        }

        /// <summary>
        /// 子宫2
        /// </summary>
        public string StrUterus2
        {
            get
            {
                return _strUterus2;
            }
            set
            {
                SetProperty<string>(ref _strUterus2, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] uterus = CurrentAdEmr.Uterus.Split(';');
                    // The count is checked first, so a stored string with fewer than three parts
                    // always takes the rebuild branch.
                    if (uterus.Count() >= 3 && _strUterus2 == uterus[2])
                    {
                        _strUterus2 = uterus[2];
                    }
                    else
                    {
                        CurrentAdEmr.Uterus = StrUterus1 + ';' + TxtUterus + ';' + StrUterus2 + ';' + StrUterus3 + ';';
                    }
                }
            }
        }

        /// <summary>
        /// 子宫3
        /// </summary>
        public string StrUterus3
        {
            get
            {
                return _strUterus3;
            }
            set
            {
                SetProperty<string>(ref _strUterus3, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] uterus = CurrentAdEmr.Uterus.Split(';');
                    // A stored string needs at least four parts before the third part can match.
                    // Otherwise the string is rebuilt.
                    if (uterus.Count() >= 4 && _strUterus3 == uterus[3])
                    {
                        _strUterus3 = uterus[3];
                    }
                    else
                    {
                        CurrentAdEmr.Uterus = StrUterus1 + ';' + TxtUterus + ';' + StrUterus2 + ';' + StrUterus3 + ';';
                    }
                }
            }
        }
        /// <summary>
        /// 子宫大小
        /// </summary>
        public string TxtUterus
        {
            get
            {
                return _txtUterus;
            }
            set
            {
                SetProperty<string>(ref _txtUterus, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    // The size is written back only when Uterus is not exactly the literal
                    // compared here. When it is that literal, the stored string is left unchanged
                    // even though the size field now differs.
                    if (CurrentAdEmr.Uterus != "正常大小")
                    {
                        string[] uterus = CurrentAdEmr.Uterus.Split(';');
                        if (uterus.Count() >= 2 && _txtUterus == uterus[1])
                        {
                            _txtUterus = uterus[1];
                        }
                        else
                        {
                            CurrentAdEmr.Uterus = StrUterus1 + ';' + TxtUterus + ';' + StrUterus2 + ';' + StrUterus3 + ';';
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 中药页签索引
        /// </summary>
        public int ClinicFormTabIndex
        {
            get
            {
                return _clinicformTabIndex;
            }
            set
            {
                SetProperty<int>(ref _clinicformTabIndex, value);
                // Only index 0 sets IsPrintEmr1. Index 2 and all other indexes clear it.
                if (value == 0)
                {
                    IsPrintEmr1 = true;
                }
                else if (value == 2)
                {
                    IsPrintEmr1 = false;

                    // On index 2, VitalSignsRecord is made non-null first. Stored records are then
                    // loaded only when a patient is selected and IsOpenVitalSignsForm is set.
                    if (VitalSignsRecord == null)
                    {
                        VitalSignsRecord = new OuVitalSigns();
                    }
                    if (CurrentPatient != null && IsOpenVitalSignsForm)
                    {
                        GetVitalSignsRecords();
                    }
                }
                else
                {
                    IsPrintEmr1 = false;
                }

            }
        }

        /// <summary>
        /// 门诊病历页签索引
        /// </summary>
        public int ClinicTabIndex
        {
            get
            {
                return _clinicTabIndex;
            }
            set
            {
                SetProperty<int>(ref _clinicTabIndex, value);
                // Tab indexes 0 to 3 map to ItemsGenre 5, 4, 3 and 1. Any other index leaves
                // ItemsGenre at its previous value.
                if (value == 0)
                {//中药
                    ItemsGenre = 5;
                }
                else if (value == 1)
                {//西药
                    ItemsGenre = 4;
                }
                else if (value == 2)
                {//检查
                    ItemsGenre = 3;
                }
                else if (value == 3)
                {//辅检
                    ItemsGenre = 1;
                }
            }
        }

        /// <summary>
        /// 诊断集合
        /// </summary>
        public ObservableCollection<DiagnosisTempate> DiagnosisList
        {
            get
            {
                return _diagnosisList;
            }
            set
            {
                SetProperty<ObservableCollection<DiagnosisTempate>>(ref _diagnosisList, value);
            }
        }

        /// <summary>
        /// 病历模型
        /// </summary>
        public OuMedicalRecord MedicalRecord
        {
            get
            {
                return _medicalRecord;
            }
            set
            {
                SetProperty<OuMedicalRecord>(ref _medicalRecord, value);
            }
        }


        /// <summary>
        /// 临床主诉
        /// </summary>
        public string ClinicMainInformText
        {
            get
            {
                return _clinicMainInformText;
            }
            set
            {
                SetProperty<string>(ref _clinicMainInformText, value);

                // SelectClinicMainInformText runs after every assignment, using the text just
                // stored.
                SelectClinicMainInformText();
            }
        }
        #endregion
    }

}
