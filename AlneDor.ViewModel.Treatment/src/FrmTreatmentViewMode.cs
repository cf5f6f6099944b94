/*
 * Drives the outpatient visit screen. It adds items to the patient's prescription lists, removes
 * them, and edits them, with checks on rights, recipe limits and item state. It also marks
 * physical-exam results that fall outside their reference range, and keeps a list of exam photos.
 * It files diagnoses under the patient's disease groups. Most commands check the type of their
 * parameter and then work on shared state: the current herb prescription indexes, the detail
 * lists, the _isSave and _isUnsaved flags, and _isRun. That last flag is reset by each search so
 * that recipe-limit prompts from one add do not carry into the next. Removals and deletions call
 * Collect once the detail lists have changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using AlneDor.Toolkit;
using AlneDor.Model;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using AlneDor.Model.EnumDefine;
using AlneDor.Client.Base;
using MessageShows = AlneDor.Client.Base.FrmMessageRemind;
using AlneDor.IServices.OuSystem;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using DrameTix.Tool;
using AlneDor.Config.Common;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using AlneDor.Client.Base.BaseControl;
using System.Windows.Media.Imaging;
using System.Collections.Concurrent;
using AlneDor.Model.Custom;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model.Parameter;

using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊病例界面viewmodel(500-800)
    /// </summary>
    public partial class FrmTreatmentViewMode : TreatmentBase
    {
        /// <summary>
        /// User code that skips the doctor-ownership check in DeleteItemExecute, so this account
        /// can delete saved rows that other doctors entered.
        /// </summary>
        public const string USER_CODE = "999999";


        #region 私有变量

        private List<AlneDor.Model.EnumDefine.EnumStruct> _repTypeList;
        private List<AlneDor.Model.Custom.ItemsTreeNodeTempate> _curItemsTreeNodeList = new List<AlneDor.Model.Custom.ItemsTreeNodeTempate>();
        private string _txtDisKeyword = string.Empty;
        private string _txtDis = string.Empty;
        private ObservableCollection<BsSymptom> _bsSymptomCollection;
        private List<AlneDor.Model.Assessment> _assessmentList = new List<AlneDor.Model.Assessment>();
        private List<AlneDor.Model.BsLocation> _locationList;
        private OuHealthCheckBase _healthCheckBase;
        private OuAuxiliaryCheck _auxiliaryCheck;
        private OuHealthCheckHit _healthCheckHit;
        private ObservableCollection<AlneDor.Model.OuHospitalization> _hospitalizationCourtyard;
        private ObservableCollection<AlneDor.Model.OuHospitalization> _hospitalizationBed;
        private OuHealthCheckUse _healthCheckUse;
        private ObservableCollection<OuUseDrug> _useDrugQryCollection;
        private ObservableCollection<OuAntiHistory> _antiHistoriesCollection;
        private List<AlneDor.Model.BsUser> _locationUsersList;

        private bool _isEnabledHealth;

        private List<AlneDor.Model.BsDis> _bsDisList = new List<AlneDor.Model.BsDis>();
        private string _evaluateUri;
        private System.Windows.Controls.WebBrowser _wbBrower;
        private ObservableCollection<AlneDor.Model.OuPatientGroup> _ouPatientGroupList = new ObservableCollection<AlneDor.Model.OuPatientGroup>();
        private List<AlneDor.Model.Custom.BsCmmonData> _checkTypeList;
        private List<uspOuInvoiceInvItemGoupSumQry> _ouInvoiceInvItemGoupSumList;

        private List<TmpRecipeEmr> _tmpRecipeEmrList = new List<TmpRecipeEmr>();
        private ChineseHerb _selectChineseHerb;
        private WestHerb _selectWestHerb;

        /// <summary>
        /// 西药的金额
        /// </summary>
        private double _westernAmount;

        private OuVitalSigns _vitalSignsRecord;

        private List<AlneDor.Model.OuVitalSigns> _vitalSignsRecordsList;
        private Visibility _isVisibilityRecipeBtn;
        private string _chargeItemName;
        private string _mscSensitiveWhere;
        private int _diagSelectIndex;
        private object[] _mscSensitiveWhereArgs;
        public bool _isDiagnosisEnabled;
        private double HuStoresTotality;
        private double RecipeDtlTotality;
        private OuHealthCheckBase _oldHealthCheckBase;
        private OuAuxiliaryCheck _oldAuxiliaryCheck;
        private OuHealthCheckHit _oldHealthCheckHit;
        private OuHealthCheckUse _oldHealthCheckUse;
        private List<AlneDor.Model.OuHospitalization> _oldHospitalizationCourtyard;
        private List<AlneDor.Model.OuHospitalization> _oldHospitalizationBed;
        private List<OuUseDrug> _oldUseDrugQry;
        private List<OuAntiHistory> _oldAntiHistories;

        private List<AlneDor.Model.OuExecute> OuExecuteList;

        /// <summary>
        /// 当前模板操作实体
        /// </summary>
        private TmpOuEmr _currentTmpOuEmr;

        /// <summary>
        /// Declares the WinINet InternetSetCookie function, which sets a cookie for the given URL
        /// and returns true on success. SetLastError lets Marshal.GetLastWin32Error read the
        /// failure code afterwards.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);
        #endregion

        #region 属性

        private BPInfo _hypothesisDisInfo = new BPInfo();
        private TjItemRecord _tjItemRecord = new TjItemRecord();
        private ObservableCollection<ToothImageSource> _toothImageSourceXList = new ObservableCollection<ToothImageSource>();

        private ObservableCollection<FolderManagement.FileTempate> _fileCollection = new ObservableCollection<FolderManagement.FileTempate>();

        /// <summary>
        /// 下载项
        /// </summary>
        private ObservableCollection<DownloadItem> _downloadItems = new ObservableCollection<DownloadItem>();

        /// <summary>
        /// 是否显示下载面板
        /// </summary>
        private bool _isShowDownloads = false;

        private uspHisOuPatientQry _patientInfo = new uspHisOuPatientQry();
        /// <summary>
        /// 病人是否男性
        /// </summary>
        private bool _patientSexM = false;
        /// <summary>
        /// 病人是否女性
        /// </summary>

        private bool _patientSexF = false;
        private ObservableCollection<BsItem> _bsTjItemCollection = new ObservableCollection<BsItem>();
        private BsCmmonData _selectedType = new BsCmmonData();

        private ObservableCollection<TjItemRecord> _tjItemRecordCollection = new ObservableCollection<TjItemRecord>();

        private Visibility _isVisibility = Visibility.Visible;

        /// <summary>
        /// 计量单位转化前的金额
        /// </summary>
        private double _beforeAmount = 0;

        /// <summary>
        /// 默认计算金额
        /// </summary>
        private double _defaultCost = 0;

        /// <summary>
        /// 当前选中的中药处方的索引
        /// </summary>
        private int _chineseHerbIndex = 0;

        /// <summary>
        /// 其他项目金额
        /// </summary>
        private double _otherItemAmount = 0;

        /// <summary>
        /// 附材金额
        /// </summary>
        private double _fujAmount = 0;

        /// <summary>
        /// 治疗金额
        /// </summary>
        private double _treAmount = 0;

        /// <summary>
        ///  材料金额
        /// </summary>
        private double _ckAmount = 0;

        /// <summary>
        /// 化验金额
        /// </summary>
        private double _herAmount = 0;

        /// <summary>
        /// 一级节点名称
        /// </summary>
        private string _fristNode = string.Empty;
        /// <summary>
        /// 二级节点名称
        /// </summary>
        private string _secondNode = string.Empty;
        /// <summary>
        /// 三级节点名称
        /// </summary>
        private string _threeNode = string.Empty;

        /// <summary>
        /// 抽血方式的下拉形式
        /// </summary>
        private List<KeyValuePair<int, string>> _lstSamlingType = new List<KeyValuePair<int, string>>();

        #region 体检有关操作
        /// <summary>
        /// 体检项目 被体检的记录的临时存储
        /// </summary>
        private ObservableCollection<TjItemRecord> _oldTjItemRecordlist
            = new ObservableCollection<TjItemRecord>();
        #endregion

        /// <summary>
        /// 项目维护编辑项目
        /// </summary>
        private BsItem _selectedBsTjItem = new BsItem();



        /// <summary>
        /// 所有体检
        /// </summary>
        private List<AlneDor.Model.TjItemRecord> _tjItemRecordAllList = new List<AlneDor.Model.TjItemRecord>();

        /// <summary>
        /// 个人病历实体类
        /// </summary>
        private AlneDor.Model.AdEmr OldPAdemr = null;

        private bool _isVSRecordsLoading = false;


        private TjItemRecord _oldTjItemRecord = new TjItemRecord();


        #region 判断方剂、药物发生改变

        /// <summary>
        /// 药物是否发生改变判断
        /// </summary>
        private bool WestHerbIsChange = false;
        #endregion

        #region 客观病历

        /// <summary>
        /// 网页加载控件
        /// </summary>
        System.Windows.Forms.WebBrowser _webBrowser1 = new System.Windows.Forms.WebBrowser();

        /// <summary>
        /// 当前网址
        /// </summary>
        string _currentUrl = string.Empty;

        //患者信息目录
        string _PatientFile = string.Format("{0}PatientFile", AppDomain.CurrentDomain.BaseDirectory);
        #endregion

        #region 快捷键设置界面显示与隐藏

        private bool IsHideShowDiag = true;

        #endregion

        #region 调阅
        /// <summary>
        /// 是否提示调阅
        /// </summary>
        bool _isRun = false;
        #endregion

        /// <summary>
        /// 是否是第一次进入界面
        /// </summary>
        bool _firstEntryJkjc = true;

        #region 编辑主界面病历

        /// <summary>
        /// 是否存在未保存的对象 默认为false
        /// </summary>
        private bool _isUnsaved = false;
        #endregion

        #region 监控草稿本上病历的修改

        private List<PropertyNodeItem> _propertyNodeItemsList = new List<PropertyNodeItem>();

        private List<PropertyNodeItem2> _recipePropertyNodeItemsList = new List<PropertyNodeItem2>();

        //所有病历模板的字段名+Value
        private List<TmpOuEmr> EmrAllList = new List<TmpOuEmr>();

        //所有处方病历模板的字段名+Value
        private List<TmpRecipeEmr> RecipeEmrAllList = new List<TmpRecipeEmr>();
        #endregion

        /// <summary>
        /// [临时用]保存成功之后是否跳转到下一个界面 0：（全局配置）；1：是,2：否
        /// </summary>
        private int _bportre = 0;

        /// <summary>
        /// [临时用]保存成功之后是否显示处方面板 0：（不跳转）；1：显示 2:隐藏
        /// </summary>
        private int _showRecipe = 0;
        #endregion


        #region 方法
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public FrmTreatmentViewMode(): base(false, false, false)
        {
            InitCommand();
        }

        /// <summary>
        /// 体检当前列被编辑结束后执行，比对结果和正常值,显示提示异常信息
        /// </summary>
        /// <param name="parameter"></param>
        void TjRecordCellEditEndingExecute(object parameter)
        {
            //编辑完成后判断体检结果是否超出正常值之外
            if (parameter == null || !(parameter is TjItemRecord))
            {
                return;
            }
            TjItemRecord tjItemRecord = parameter as TjItemRecord;
            // An empty result on the edited row goes through the loop too, so its tip is cleared.
            // Only matching rows whose own result is empty get their tips reset below.
            if (tjItemRecord == null)
            {
                return;
            }
            // Rows are matched by TjItemCode, so every row that shares the edited row's code is
            // checked again, not only the edited instance.
            for (int i = 0; i < TjItemRecordCollection.Count; i++)
            {
                TjItemRecord item = TjItemRecordCollection[i];
                if (tjItemRecord.TjItemCode != item.TjItemCode)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item.TjResult))
                {
                    item.AbnormalTips = string.Empty;
                    // The collection is replaced with a deep copy while the loop is still running.
                    // Each row is read by index from the current instance, so later rows are
                    // changed in the bound list.
                    TjItemRecordCollection = TjItemRecordCollection.DeepClone() as ObservableCollection<TjItemRecord>;
                    continue;
                }
                // A matching row that does not hold numeric data ends the whole method, so later
                // matching rows in the collection are not checked on this edit.
                if (item.DataType != "N")
                {
                    return;
                }
                // Numeric rows get their tips worked out and the collection replaced inside
                // GetTjItemRecordByNDataType.
                GetTjItemRecordByNDataType(item);
            }
        }


        /// <summary>
        /// /设置异常提示
        /// </summary>
        /// <param name="tjItemRecord"></param>
        void GetTjItemRecordByNDataType(TjItemRecord tjItemRecord)
        {
            // The pattern accepts an optional sign, digits and at most one dot. So "12.5" or "-3"
            // goes on, while "1e3" or "12 mg" leaves the tips unchanged. An empty or dot-only
            // result passes the pattern and is then turned away by TryParse.
            if (tjItemRecord.DataType != "N" || !Regex.IsMatch(tjItemRecord.TjResult.Trim(), @"^[+-]?\d*[.]?\d*$"))
            {
                return;
            }
            double result;
            if (!double.TryParse(tjItemRecord.TjResult.Trim(), out result))
            {
                return;
            }
            // For a range, each bound adds its own text. With ReferLow 3.5, ReferTop 5.5 and a
            // result of 6, lowStr is empty and topStr is ReferTopT. A result of 3.5 or 5.5 counts
            // as normal, because both ends are inclusive.
            if (tjItemRecord.ReferType == "X-Y")
            {
                string lowStr = result >= tjItemRecord.ReferLow ? "" : tjItemRecord.ReferLowT;
                string topStr = result <= tjItemRecord.ReferTop ? "" : tjItemRecord.ReferTopT;
                tjItemRecord.AbnormalTips = lowStr + topStr;
            }
            else if (tjItemRecord.ReferType == ">X")
            {
                // The lower bound here is exclusive: with ReferLow 10, a result of exactly 10
                // still shows ReferLowT.
                tjItemRecord.AbnormalTips = result > tjItemRecord.ReferLow ? "" : tjItemRecord.ReferLowT;
            }
            else if (tjItemRecord.ReferType == "<Y")
            {
                // The upper bound is inclusive: with ReferTop 10, a result of 10 clears the tip,
                // and 10.1 shows ReferTopT.
                tjItemRecord.AbnormalTips = result <= tjItemRecord.ReferTop ? "" : tjItemRecord.ReferTopT;
            }
            // The collection is swapped for a deep copy even when ReferType matches none of the
            // three forms. The bound grid therefore gets a new instance after every numeric check.
            TjItemRecordCollection = TjItemRecordCollection.DeepClone() as ObservableCollection<TjItemRecord>;
        }

        /// <summary>
        /// 体检图片 添加
        /// </summary>
        /// <param name="parameter"></param>
        void PictureOpenFileDialogClickExecute(object parameter)
        {
            // An empty or null path means the user chose no file, and nothing is added.
            string selectedResult = ImagineHelper.UpPhoto(parameter);
            if (selectedResult == null || selectedResult == string.Empty)
            {
                return;
            }
            // The image is built from the file's bytes, not from a URI to the file. The path is
            // still kept on the entry so ViewPhotoExecute can open the original later.
            byte[] bytefilesName = FileHelper.FileContentToByteArray(selectedResult);
            BitmapImage bitmapImageQian = FileHelper.ByteArrayToBitmapImage(bytefilesName);
            ToothImageSource toothImageSource = new ToothImageSource
            {
                BitmapImageSource = bitmapImageQian,
                ImgPath = selectedResult
            };
            ToothImageSourceXList.Add(toothImageSource);
        }

        /// <summary>
        /// 删除体检图片
        /// </summary>
        /// <param name="parameter"></param>
        void DeleteImageExecute(object parameter)
        {
            if (parameter == null || !(parameter is ToothImageSource))
            {
                return;
            }
            if (parameter is ToothImageSource)
            {
                // The entry is removed from the current list. The property is then set to null and
                // back to the same list, so anything bound to it goes through two assignments.
                ObservableCollection<ToothImageSource> imageList = ToothImageSourceXList;
                imageList.Remove(parameter as ToothImageSource);
                ToothImageSourceXList = null;
                ToothImageSourceXList = imageList;
            }
        }

        /// <summary>
        /// 查看体检图片
        /// </summary>
        /// <param name="parameter"></param>
        void ViewPhotoExecute(object parameter)
        {
            if (parameter == null || !(parameter is ToothImageSource))
            {
                return;
            }
            string imgPath = (parameter as ToothImageSource).ImgPath;
            if (string.IsNullOrWhiteSpace(imgPath))
            {
                return;
            }
            // The check ignores case, because the extension is upper-cased before the lookup. A
            // path with no extension gives an empty string, which is not in the list, so it gets
            // the unsupported-format message.
            string extensions = ".JPG,.TIF,.PNG,.BMP,.GIF,.JPEG,.WAV";
            if (!extensions.Split(',').Contains(Path.GetExtension(imgPath).ToUpper()))
            {
                FrmMessageRemind.Show("暂不支持此格式！");
                return;
            }
            if (File.Exists(imgPath))
            {
                // A missing file is skipped without a message. An existing one is handed to
                // Process.Start to open outside the application.
                System.Diagnostics.Process.Start(imgPath);
            }
        }

        /// <summary>
        /// 马上挂号
        /// </summary>
        /// <param name="parameter"></param>
        void OperBookingWindowExcute(object parameter)
        {
            // Needs edit rights on the booking module. Without them the command does nothing.
            if (!ViewModelBase.IsCanAccessThisModule("前台咨询", "挂号(预约)", "编辑"))
            {
                return;
            }
            // The booking window is resolved by name with one true argument. A null result,
            // meaning it could not be resolved, ends the command without showing anything.
            Window window = RoleModuleTreeHelper.SelectWindow("FrmNewEditBooking", new object[] { true });
            if (window == null)
            {
                return;
            }
            window.ShowDialog();
        }

        /// <summary>
        /// 查看个人档案
        /// </summary>
        /// <param name="parameter"></param>
        void OperNewarchivesWindowExcute(object parameter)
        {
            if (!ViewModelBase.IsCanAccessThisModule("前台咨询", "居民健康档案", "编辑"))
            {
                return;
            }
            // The archive screen replaces the current layout content instead of opening as a
            // dialog.
            LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("Newarchives");
        }

        /// <summary>
        /// 修改后得出该西药费用（针对剂量变化）、方剂费用
        /// </summary>
        void ButtonDeleteHuStoresExecute(object parameter)
        {
            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            OuRecipeDtl deltemp = parameter as OuRecipeDtl;
            // WestHerbIsChange is set for every row type that reaches here, even when nothing ends
            // up being removed.
            WestHerbIsChange = true;
            // Only rows that already have a database ID clear _isSave. A row added and removed in
            // the same session leaves the saved state alone.
            if (deltemp.ID != 0)
            {
                _isSave = false;
            }
            // Type 4 rows are removed from the Chinese herb prescription at HerbIndex, and type 5
            // rows from the western prescription at WesternHerbIndex. If an index is out of range,
            // nothing is removed. Other types are not handled by this command.
            if (deltemp.LsRepType == 4) //删除中药
            {
                if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                {
                    RemoveOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, deltemp);
                }
            }
            else if (deltemp.LsRepType == 5)//删除药物
            {
                if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                {
                    RemoveOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, deltemp);
                    // After a western row goes, the usage items of that prescription are checked
                    // again. Here the last argument is false, while RemoveRecipeDtl passes true.
                    CheckAndCorrectUsageItem(WesternHerbIndex, 5, false);
                    WestHerbIsChange = true;
                }
            }
            // Collect runs whether or not a row was removed, after the lists have changed.
            Collect();
        }

        /// <summary>
        /// 处方明细价格（发生变化时，计算处方合计）
        /// </summary>
        /// <param name="parameter"></param>
        void EditRecipeExecute(object parameter)
        {
            if (parameter == null || !(parameter is IList<DataGridCellInfo>))
            {
                return;
            }
            IList<DataGridCellInfo> dataGridCellInfos = parameter as IList<DataGridCellInfo>;
            // Each selected cell is visited, so a row with several selected cells is passed to
            // GetAdditionalItem once per cell.
            foreach (var item in dataGridCellInfos)
            {
                if (!(item.Item is OuRecipeDtl))
                {
                    continue;
                }
                OuRecipeDtl westHerbDtl = item.Item as OuRecipeDtl;
                GetAdditionalItem(westHerbDtl);
            }
            // The edit is marked unsaved even when no selected cell held a recipe row.
            _isUnsaved = true;
        }

        void DeleteItemExecute(object parameter)
        {
            if (!ViewModelBase.IsCanAccessThisModule("门诊就诊", "门诊就诊", "删除/作废"))
            {
                return;
            }

            if (parameter == null || !(parameter is OuRecipeDtl))
            {
                return;
            }
            OuRecipeDtl ouRecipeDtl = parameter as OuRecipeDtl;
            // Ownership applies only to saved rows (ID not 0). A row not yet saved can be deleted
            // by anyone who has the delete right.
            if (ouRecipeDtl.ID != 0)
            {
                if (UserProfiles.UserCode != USER_CODE && ouRecipeDtl.DoctorID != UserProfiles.DoctorID)
                {
                    FrmMessageRemind.Show("你没有权限对该项目进行删除！");
                    return;
                }
            }

            // For saved exam-type rows (type 3), the first exam record linked to the detail
            // decides. If it is finished, deletion is refused until that state is undone.
            if (ouRecipeDtl.RecipeDtlId > 0 && ouRecipeDtl.LsRepType == 3)
            {
                var Tjlist = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID =@0", new object[] { ouRecipeDtl.RecipeDtlId });
                if (Tjlist.Count > 0)
                {
                    var State = Tjlist.FirstOrDefault().IsOver;
                    if (State)
                    {
                        FrmMessageRemind.Show("该项目已完成不允许删除！如需删除请联系健康管理师取消完成！");
                        return;
                    }
                }
            }

            // The executed check comes before the charged check, so an item that is both executed
            // and charged reports "executed".
            // 执行过几次（未执行完）的也不能删
            if (ouRecipeDtl.IsAttach || HasExecutedSessions(ouRecipeDtl))
            {
                FrmMessageRemind.Show("该项目已经执行不允许删除！");
                return;
            }

            if (ouRecipeDtl.IsCharge)
            {
                FrmMessageRemind.Show("该项目已经收费不允许删除！");
                return;
            }

            // The confirmation comes after all state checks, so the user is asked only when the
            // delete is allowed.
            if (FrmMessageBox.ShowDialog(string.Format("您确定要删除项目【{0}】？", ouRecipeDtl.ItemName), "系统提示") == false)
            {
                return;
            }

            WestHerbIsChange = true;
            if (ouRecipeDtl.ID != 0)
            {
                _isSave = false;
            }

            // Removal is dispatched by row type. Collect and _isUnsaved follow so that totals and
            // the unsaved state reflect the shorter lists.
            RemoveRecipeDtl(ouRecipeDtl);
            Collect();
            _isUnsaved = true;
        }

        /// <summary>
        /// 移除处方项目
        /// </summary>
        /// <param name="ouRecipeDtl"></param>
        private void RemoveRecipeDtl(OuRecipeDtl ouRecipeDtl)
        {
            // Types 2 and any value other than 1, 3, 4 and 5 fall to default, and no list is
            // changed.
            switch (ouRecipeDtl.LsRepType)
            {
                case 1:
                    RemoveOuRecipeDtl(TreatmentDtl, ouRecipeDtl);
                    // For treatment rows the usage check gets the row's own UsageId. For western
                    // rows it gets WesternHerbIndex.
                    CheckAndCorrectUsageItem(ouRecipeDtl.UsageId, ouRecipeDtl.LsRepType, true);
                    break;
                case 3:
                    //若有附材一起加载出来
                    RemovefjOuRecipeDtl(CheckDtl, ouRecipeDtl);
                    RemoveOuRecipeDtl(CheckDtl, ouRecipeDtl);
                    RemoveTjItemRecord(ouRecipeDtl);
                    break;
                case 4:
                    // Herb rows are taken only from the prescription now selected by HerbIndex, so
                    // a row that belongs to another herb prescription stays.
                    if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                    {
                        RemoveOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, ouRecipeDtl);
                    }
                    break;
                case 5:
                    if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                    {
                        RemoveOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, ouRecipeDtl);
                        CheckAndCorrectUsageItem(WesternHerbIndex, ouRecipeDtl.LsRepType, true);
                        WestHerbIsChange = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 根据当前选择项目检索项目维护中所有项目中的某一项添加到项目栏或方剂中 BsItemInfo类
        /// </summary>
        /// <param name="bsItem"></param>
        void AddItemBySearchBsItemControl(BsItem bsItem)
        {
            // With ItemsType 1 the chosen item is treated as a compound. Its parts are found in
            // the item tree and added one by one.
            if (ItemsType == 1)
            {
                #region 新方法添加 针对复合项目
                foreach (ItemsTreeNodeTempate item in CurItemsTreeNodeList)
                {
                    //一级目录
                    ItemsTreeNodeTempate itemsTreeNode = item.ItemsTreeNodeDtl.Find(t => t.BsItemInfo.ID == bsItem.ID);
                    if (itemsTreeNode == null)
                    {
                        continue;
                    }
                    foreach (ItemsTreeNodeTempate tempate in itemsTreeNode.ItemsTreeNodeDtl)
                    {
                        AddBsItemByItemsGenre(tempate.BsItemInfo);
                    }
                    // The loop stops after the first top-level node that has a match, so a
                    // compound that appears under two nodes is expanded once.
                    break;
                }
                #endregion
            }
            else
            {
                // Any other ItemsType adds the chosen item as it is.
                AddBsItemByItemsGenre(bsItem);
            }
        }

        /// <summary>
        /// 根据当前选择项目检索项目维护中所有项目中的某一项添加到项目栏或方剂中 BsItem类
        /// </summary>
        /// <param name="bsItem"></param>
        void AddItemByBsItem(AlneDor.Model.BsItem bsItem)
        {
            //西药 过敏史、禁忌 处方限制功能
            if (bsItem.FeeMzId == 5521)
            {
                // Recipe limits for the item are loaded by item ID. An empty result adds the item
                // with no prompts.
                List<AlneDor.Model.BsRecipeLimit> bsRecipeLimitList = DBClientService.GetList<BsRecipeLimit>("ItemId=@0", new object[] { bsItem.ID });

                //西药不存在时添加西药核心 控制处方用到 
                if (WesternHerbIndex < 0 || WesternHerbList.Count <= 0)
                {
                    AddWestHerbExecute();
                }

                if (bsRecipeLimitList.Count > 0)
                {
                    //在就诊病情字符串中包含了对应的要限制的病情
                    for (int i = 0; i < bsRecipeLimitList.Count; i++)
                    {
                        // A past-history limit matches when CurrentPatient.PersonHistory contains
                        // the limit text. An allergy limit needs CurrentPatient.Sensitive to be
                        // non-blank, but matches against CurrentAdEmr.AllErgy. Example with limits
                        // [warn match, no match]: the user confirms, so the item is added once,
                        // and the last pass sees _isRun set and skips the second add.
                        if ((!string.IsNullOrEmpty(CurrentPatient.PersonHistory) && bsRecipeLimitList[i].LimitName == "既往史" && CurrentPatient.PersonHistory.Contains(bsRecipeLimitList[i].LimitContent))
                            || (!string.IsNullOrWhiteSpace(CurrentPatient.Sensitive) && bsRecipeLimitList[i].LimitName == "过敏史" && CurrentAdEmr.AllErgy.Contains(bsRecipeLimitList[i].LimitContent)))
                        {
                            SetPersonHistoryOrLimitNameItem(bsRecipeLimitList, bsItem, i);
                        }
                        else
                        {
                            // The item is added only when the last limit does not match and no
                            // earlier limit prompt has set _isRun. So a matching limit that is not
                            // last, whether confirmed, declined or blocked, stops this add.
                            if (i == bsRecipeLimitList.Count - 1 && !_isRun)
                            {
                                AddBsItemByFeeMzId(bsItem);
                            }
                            continue;
                        }
                    }
                }
                else
                {
                    //在就诊病情字符串中不包含对应的要限制的病情
                    AddBsItemByFeeMzId(bsItem);
                }
            }
            else
            {
                // Items outside fee category 5521 skip the recipe-limit checks completely.
                AddNoWestHerb(bsItem);
            }
        }

        void AddNoWestHerb(BsItem bsItem)
        {
            //中药
            if (bsItem.FeeMzId == 5400)
            {
                // For fee category 5400 a Chinese herb prescription is created first if none is
                // selected or the list is empty.
                if (HerbIndex < 0 || ChineseHerbList.Count <= 0)
                {
                    AddChineseHerbRecipe();
                }

            }
            // The item itself is added before any tube materials. If the exam lookup below finds
            // nothing, this is the only change.
            AddBsItemByItemsGenre(bsItem);
            //抽血试管 特有项目添加原则
            var A = DBClientService.GetList<BsTjItem>("Code = @0  ", new object[] { bsItem.Code }).FirstOrDefault();
            if (A == null)
            {
                return;
            }
            // Every lab-source row that shares both the exam item's SourceId and TubeTypeId
            // supplies one attached material.
            var B = DBClientService.GetList<BsLabSourceItem>("SourceId = @0 and TubeTypeId =@1", new object[] { A.SourceId, A.TubeTypeId }).ToList();
            foreach (var item in B)
            {
                BsItem s = DBClientService.GetModelByID<BsItem>(item.ItemId);
                // Each material is added with the quantity stored on its source row (Totality),
                // not with a default of one.
                AddFjBsItem(s, item.Totality);
            }
        }

        /// <summary>
        /// 设置处方过敏史和禁忌的提示信息处理
        /// </summary>
        /// <param name="bsRecipeLimitList">处方限制实体集合</param>
        /// <param name="bsItem">选择项目基类</param>
        /// <param name="i">索引值</param>
        void SetPersonHistoryOrLimitNameItem(List<BsRecipeLimit> bsRecipeLimitList, AlneDor.Model.BsItem bsItem, int i)
        {
            // For a warn limit, the item is added only when the user confirms, and _isRun is set
            // either way, so declining stops the add. The prompt wording mentions past history even
            // when the matching rule is the allergy one.
            if (bsRecipeLimitList[i].LimitType == (int)RecipeLimit.warn)
            {//警报类型的处方
                // Each matching warn limit that the user confirms calls the add again. Two
                // matching warn limits, both confirmed, add the item twice.
                if (FrmMessageBox.ShowDialog(string.Format("该病人既往史中包含【{0}】,是否继续开该项药物?",
                    bsRecipeLimitList[i].LimitContent), "系统提示") == true)
                {
                    AddBsItemByFeeMzId(bsItem);
                }
                _isRun = true;
            }
            else if (bsRecipeLimitList[i].LimitType == (int)RecipeLimit.err)
            {//错误类型的处方
                FrmMessageRemind.Show(string.Format("该病人，病史中包含【{0}】,禁止开该项药物",
                    bsRecipeLimitList[i].LimitContent));
                // An error limit only shows the message. It adds nothing but still sets _isRun, so
                // the final non-matching pass also adds nothing.
                _isRun = true;
            }
        }

        /// <summary>
        /// 左树选中项目后触发
        /// </summary>
        /// <param name="treeNodeInfo"></param>
        void AddItemByItemsTreeNodeTempate(ItemsTreeNodeTempate treeNodeInfo)
        {
            // A level 2 node adds each of its children. A level 3 node adds itself through the
            // fee-category path. Other levels are ignored.
            if (treeNodeInfo.NodeLv == 2)
            {
                foreach (ItemsTreeNodeTempate item in treeNodeInfo.ItemsTreeNodeDtl)
                {
                    AddBsItemByItemsGenre(item.BsItemInfo);
                }
            }
            else if (treeNodeInfo.NodeLv == 3)
            {
                //复合项目
                AddBsItemByFeeMzId(treeNodeInfo.BsItemInfo);
            }
        }

        /// <summary>
        ///     搜索回调类
        /// </summary>
        /// <param name="parameter"></param>
        void SearchItemExecute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }
            // _isRun is cleared on each new search, so a recipe-limit prompt from an earlier add
            // does not block this one.
            _isRun = false;
            WestHerbIsChange = true;
            // The parameter type picks the path: search control, plain item, or tree node. Any
            // other non-null value does nothing, though WestHerbIsChange has already been set.
            if (parameter is SearchAllBsItemControl)
            {
                BsItem bsItem = (parameter as SearchAllBsItemControl).SelectBsItemInfo;
                //检索项切换标识 
                AddItemBySearchBsItemControl(bsItem);
            }
            else if (parameter is AlneDor.Model.BsItem)
            {
                AlneDor.Model.BsItem bsItem = parameter as BsItem;
                AddItemByBsItem(bsItem);
            }
            else if (parameter is ItemsTreeNodeTempate)
            {
                ItemsTreeNodeTempate treeNodeInfo = parameter as ItemsTreeNodeTempate;
                AddItemByItemsTreeNodeTempate(treeNodeInfo);
            }
        }


        /// <summary>
        /// 暂存病历
        /// </summary>
        /// <param name="obj"></param>
        void SeaveTreatmentSaveDataCommandExecute(object obj)
        {
            if (CurrentPatient == null)
            {
                FrmMessageBox.ShowDialog("您尚未选择客人，请选择客人后再进行操作。", "系统提示");
                return;
            }
            // The patient check comes first because saving needs a selected patient. No save is
            // tried without one.
            SaveData(true, false, "2", false);
        }

        /// <summary>
        /// 后退
        /// </summary>
        /// <param name="obj"></param>
        void GoBackExecute(object obj)
        {
            if (!(obj is UserControl))
            {
                return;
            }
            UserControl source = obj as UserControl;
            // Only a control hosted directly in a Panel is closed. Unload and Cleanup run before
            // it is removed, so its state is released while it is still attached.
            if (source.Parent is Panel)
            {
                UnLoadedCommand.Execute(null);
                Cleanup();
                Panel vwParentControl = source.Parent as Panel;
                vwParentControl?.Children.Remove(source);
            }
        }

        void SearchBpInfoExecute(object parameter)
        {
            BsDis bsDis = null;
            if (!(parameter is SearchBsDisControl))
            {
                return;
            }
            SearchBsDisControl searchBsDisControl = parameter as SearchBsDisControl;
            // A deep copy is taken so that stripping "*" from the name does not change the item
            // held by the search control.
            bsDis = searchBsDisControl.SelectBsItemInfo?.DeepClone() as BsDis;
            if (bsDis == null)
            {
                return;
            }
            // Every "*" is removed, so "Hyper*tension*" is matched as "Hypertension" both in the
            // illness lookup and in the duplicate check.
            bsDis.Name = bsDis.Name.Replace("*", "");
            // A name found in BsIll goes through the group-selection dialog. A name not found is
            // filed straight under the group "其他".
            var model_ill = DBClientService.Get<BsIll>("Name=@0", new object[] { bsDis.Name });
            if (model_ill == null)
            {
                // Duplicates are detected only by illness name among the patient's current groups,
                // so the same disease is never filed twice for this visit.
                if (PatientGroupList.Where(p => p.IllName == bsDis.Name).Any())
                {
                    FrmMessageBox.ShowDialog("该疾病已经存在", "提示");
                }
                else
                {
                    if (CurrentPatient == null)
                    {
                        return;
                    }
                    var model = new OuPatientGroup
                    {
                        IllName = bsDis.Name,
                        PatientGroup = "其他",
                        OuhosinfoId = CurrentPatient.ID,
                        XmlId = bsDis.ID
                    };
                    // The row is stored first and gets its ID from the insert, and only then
                    // appears in the bound list. The list therefore never holds a group that has
                    // no ID.
                    model.ID = DBClientService.Add(model);
                    PatientGroupList.Add(model);
                    // The page address is the BpWeb system setting followed by /Details, with the
                    // disease ID as id and the Chinese language code.
                    var BPWEB = Utils.GetSystemSettingEx("BpWeb");
                    Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmBP", new object[] { string.Format(BPWEB + "/Details?id={0}&lang=ZH_CN", model.XmlId) });
                    window.ShowDialog();
                }
            }
            else
            {
                NewOperFrmSelectPatientGroup(bsDis);
            }
        }

        void NewOperFrmSelectPatientGroup(BsDis BsDistemp)
        {
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmSelectPatientGroup", new object[] { BsDistemp.Name });
            bool? isTrue = window.ShowDialog();
            // Only an explicit true result goes on. Cancelling or closing the dialog leaves the
            // groups unchanged.
            if (isTrue == true)
            {
                if (PatientGroupList.Where(p => p.IllName == BsDistemp.Name).Any())
                {
                    FrmMessageBox.ShowDialog("该疾病已经存在", "提示");
                }
                else
                {
                    if (CurrentPatient == null)
                    {
                        return;
                    }
                    var model = new OuPatientGroup
                    {
                        IllName = BsDistemp.Name, PatientGroup = window.Tag.ToString(), OuhosinfoId = CurrentPatient.ID, XmlId = BsDistemp.ID
                    };
                    model.ID = DBClientService.Add(model);
                    PatientGroupList.Add(model);
                    // Picking "其他" opens the disease page the same way a disease not found in
                    // BsIll does. Any other group goes to OperFrmAssist with the stored row.
                    if (window.Tag.ToString() == "其他")
                    {
                        var BPWEB = Utils.GetSystemSettingEx("BpWeb");
                        Window window1 = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmBP", new object[] { string.Format(BPWEB + "/Details?id={0}&lang=ZH_CN", model.XmlId) });
                        window1.ShowDialog();
                    }
                    else
                    {
                        // An empty group name ends here, after the row has already been stored and
                        // added to the list.
                        if (window.Tag.ToString() == "" || window.Tag == null)
                        {
                            return;
                        }
                        OperFrmAssist(model);
                    }
                }
            }
        }
        #endregion
    }
}
