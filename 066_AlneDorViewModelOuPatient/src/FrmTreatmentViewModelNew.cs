using AlneDor.Utilities.CommonClass;
using Microsoft.Reporting.WinForms;
using Oraycn.MFile;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DrameTix.API.Models;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.IBusiness.IDGenerator;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.Common;
using AlneDor.IServices.GblSystem;
using AlneDor.IServices.Login;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.OuSystem.Common;
using AlneDor.WebInterface;
using AlneDor.Toolkit;
using AlneDor.ViewModel.OuSystem.Common.Services;
using AlneDor.ViewModel.Presenter;
using AlneDor.Framework.Services;
using AlneDor.Model.Parameter;
using AlneDor.Client.Control;
using AlneDor.Utilities;
using System.Windows.Threading;
using AlneDor.ViewModel.OuSystem.Common.DataAccess;
using System.Windows.Controls.Primitives;
using AlneDor.Client.Core.DocumentViewer;
using AlneDor.Utilities.Converters;
using AlneDor.Toolkit.ZlConHelper2;
using System.Windows.Media.Effects;
using AlneDor.Client.Core.Control;
using AlneDor.ViewModel.OuPatient.OuTreatment.TreatmentTemplate;
using AlneDor.IServices.Client.Common.DataAccess;
using Telemedicine.Core;
using AlneDor.ViewModel.OuSystem.OuPatient.HealthCheck.BaseTemplate;
using AlneDor.ViewModel.OuSystem.OuPatient.HealthCheck.AuxiliaryCheckTemplate;
using AlneDor.ViewModel.OuSystem.OuPatient.HealthCheck.HealthCheckHitTemplate;
using AlneDor.ViewModel.OuPatient.OuTreatment.HospitalizationTemplate;
using AlneDor.ViewModel.OuSystem.OuPatient.HealthCheck.UseDrugTemplate;
using AlneDor.ViewModel.OuSystem.OuPatient.HealthCheck.AntiHistoryTemplate;
using AlneDor.ViewModel.OuClinTreat;
using AlneDor.ViewModel.OuPatient.OuAdvice.ItemAdviceTemplate;
using AlneDor.ViewModel.OuPatient.OuAdvice.RxAdviceTemplate;
using AlneDor.WebInterface.EfwExtension;
using VoiceRecorder.Audio;
using Oraycn.MCapture.MCaptureShard;
using System.Security.Policy;
using AlneDor.Toolkit.ZlRtfHelper;
using AlneDor.ViewModel.OuPatient.OuTreatment.PreInheritIntoTemplate;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        #region 重患光标定位


        private string _selectIll;

        public string selectIll
        {
            get { return _selectIll; }
            set
            {
                // A repeated assignment of the same value raises no change notification, so bound
                // controls are not told to reposition when the same name is set again.
                if (_selectIll == value) { return; }
                _selectIll = value;
                RaisePropertyChanged("selectIll");
            }
        }

        private List<string> _lstIll;

        public List<string> lstIll
        {
            get { return _lstIll; }
            set
            {
                // Unlike most setters here, this one has no equality check, so reassigning the
                // same list still raises a notification and makes bound lists refresh.
                _lstIll = value;
                RaisePropertyChanged("lstIll");
            }
        }

        
        /// <summary>
        /// The worker is public and starts out null, so any user must create it first and check it
        /// for null.
        /// </summary>
        public BackgroundWorker bw = null;
        #endregion

        /// <summary>
        /// The string and bool pair holds a busy message and its flag together, so both values are
        /// always replaced at the same time.
        /// </summary>
        private KeyValuePair<string, bool> _busyMessagePair;

        #region 病例文件

        private string _PatientFile;
        public string PatientFile
        {
            get { return _PatientFile; }
            set
            {
                // The equality guard means setting the same file path twice does not notify the
                // view a second time.
                if (_PatientFile == value) { return; }
                _PatientFile = value;
                RaisePropertyChanged("PatientFile");
            }
        }
        #endregion

        #region PACS 下载相关定义

        private ObservableCollection<FileTempate> _fileList;
        public ObservableCollection<FileTempate> FileList
        {
            get { return _fileList; }
            set
            {
                if (_fileList == value) { return; }
                _fileList = value;
                RaisePropertyChanged("FileList");
            }
        }

        /// <summary>
        /// Tracks whether the download form is already open, so a second request does not open
        /// another copy.
        /// </summary>
        bool IsOpenForm = false;

        private ObservableCollection<DownloadItem> _downloadItems;
        public ObservableCollection<DownloadItem> DownloadItems
        {
            get { return _downloadItems; }
            set
            {
                if (_downloadItems == value) { return; }
                _downloadItems = value;
                RaisePropertyChanged("DownloadItems");
            }
        }

        private bool _isShowDownloads;

        public bool IsShowDownloads
        {
            get { return _isShowDownloads; }
            set
            {
                if (_isShowDownloads == value) { return; }
                _isShowDownloads = value;
                RaisePropertyChanged("IsShowDownloads");
            }
        }

        /// <summary>
        /// Holds the action that cancels a running file copy. It stays null until a copy supplies
        /// one, so callers must check it before invoking.
        /// </summary>
        private Action _copyFileCancelAction;

        public Action CopyFileCancelAction
        {
            get
            {
                return _copyFileCancelAction;

            }
            set
            {
                // Comparing delegates here uses delegate equality, so assigning an equal delegate
                // does not raise a notification.
                if (_copyFileCancelAction == value)
                {
                    return;
                }
                _copyFileCancelAction = value;
                RaisePropertyChanged("CopyFileCancelAction");
            }
        }
        #endregion

        #region 历史处方
        /// <summary>
        /// true 历史处方  false 无
        /// </summary>
        bool isnoset = false;

        /// <summary>
        /// Holds a snapshot of the patient query row taken when a historical prescription is
        /// loaded, so the current row can be compared with it or restored from it.
        /// </summary>
        uspHisOuPatientQry OldInfoClone;

        /// <summary>
        /// 现病史和病诊断数据
        /// </summary>
        AdEmr OldPAdemr;

        /// <summary>
        /// 当前修改的主就诊记录
        /// </summary>
        AdEmrVisits oldCurrentAdEmrvisits;

        #endregion
        #region 西药中草药处方

        /// <summary>
        /// 交费项目是否发生更改
        /// </summary>
        bool WestHerbIsChange = false;

        /// <summary>
        /// Marks that an item was added to the fee list, separate from the general change flag
        /// above, so later totals know a new line exists.
        /// </summary>
        bool addChangeitem = false;

        /// <summary>
        /// 费用类别比重库存总金额
        /// </summary>
        double HuStoresTotality = 0;

        /// <summary>
        /// 费用类别比重交费总金额
        /// </summary>
        double RecipeDtlTotality = 0;

        #endregion

        #region 病程

        private string _evaluateUri;


        #endregion


        #region 体检数据

        /// <summary>
        /// The full unfiltered list of exam items. The bound lstBsTjItem list below is the filtered
        /// view of it.
        /// </summary>
        List<BsTjItem> LstBsTjItemAll;



        List<BsTjItem> _lstBsTjItem;
        public List<BsTjItem> lstBsTjItem
        {
            get { return _lstBsTjItem; }
            set
            {
                _lstBsTjItem = value;
                RaisePropertyChanged("lstBsTjItem");
            }

        }

        private BsCmmonData _selectedType;

        /// <summary>
        /// 选择类型
        /// </summary>
        public BsCmmonData SelectedType
        {
            get { return _selectedType; }
            set
            {
                _selectedType = value;
                RaisePropertyChanged("SelectedType");
            }
        }


        private BsTjItem _selectedBsTjItem;

        /// <summary>
        /// 选择类型
        /// </summary>
        public BsTjItem SelectedBsTjItem
        {
            get { return _selectedBsTjItem; }
            set
            {
                _selectedBsTjItem = value;
                RaisePropertyChanged("SelectedBsTjItem");
            }
        }
       

        /// <summary>
        /// The image table is created when the object is built, so code that reads it never sees
        /// null, though it may have no columns yet.
        /// </summary>
        DataTable dtImg = new DataTable();



        private ObservableCollection<TjItemRecord> _tjItemRecordlist;
        public ObservableCollection<TjItemRecord> tjItemRecordlist
        {
            get { return _tjItemRecordlist; }
            set { _tjItemRecordlist = value; RaisePropertyChanged("tjItemRecordlist"); }
        }

        private WebBrowser _wbBrower;
        public WebBrowser wbBrower
        {
            set
            {
                _wbBrower = value;
                RaisePropertyChanged("wbBrower");
            }
            get
            {
                return _wbBrower;
            }
        }


        /// <summary>
        /// 体检检查类型
        /// </summary>
        private List<BsCmmonData> _lstCheckType;
        public List<BsCmmonData> lstCheckType
        {
            get { return _lstCheckType; }
            set { _lstCheckType = value; RaisePropertyChanged("lstCheckType"); }
        }
        /// <summary>
        /// 本次体检项目结果
        /// </summary>
        private ObservableCollection<TjItemRecordCollection> _lstTjItemRecordCollection;
        public ObservableCollection<TjItemRecordCollection> lstTjItemRecordCollection
        {
            get { return _lstTjItemRecordCollection; }
            set { _lstTjItemRecordCollection = value; RaisePropertyChanged("lstTjItemRecordCollection"); }
        }

        #endregion

        #region 会员卡
        private string _vIPCardID;
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VIPCardID
        {
            get { return _vIPCardID; }
            set { _vIPCardID = value; RaisePropertyChanged("VIPCardID"); }
        }
        #endregion

        #region 诊疗记录

        private bool _isCanModify;

        /// <summary>
        /// 是否可保存病历
        /// </summary>
        public bool IsCanModify
        {
            get { return _isCanModify; }
            set
            {
                _isCanModify = value;
                RaisePropertyChanged("IsCanModify");
            }
        }

        /// <summary>
        /// Starts as true, so the return-visit print button shows until something hides it.
        /// </summary>
        private bool _pritnBtnShow = true;
       /// <summary>
       ///　是否显示回诊病历打印
       /// </summary>
        public bool PritnBtnShow
        {
            set
            {
                _pritnBtnShow = value;
                RaisePropertyChanged("PritnBtnShow");
            }
            get
            {
                return _pritnBtnShow;
            }
        }
        /// <summary>
        /// 现病史是否显示打印图标
        /// </summary>
        private bool _isPrintEmr = false;
        public bool IsPrintEmr
        {
            get
            {
                return _isPrintEmr;
            }
            set
            {
                _isPrintEmr = value;
                RaisePropertyChanged("IsPrintEmr");
            }
        }

        /// <summary>
        /// 既往史是否显示打印图标
        /// </summary>
        private bool _isPrintEmr1 = false;
        public bool IsPrintEmr1
        {
            get
            {
                return _isPrintEmr1;
            }
            set
            {
                _isPrintEmr1 = value;
                RaisePropertyChanged("IsPrintEmr1");
            }
        }
        #endregion
        #region 收费员处理模块
        #region 会员卡充值信息
        private List<VipReckoningCharge> _lstVipReckoningCharge;

        /// <summary>
        /// 会员卡充值列表
        /// </summary>
        public List<VipReckoningCharge> lstVipReckoningCharge
        {
            get { return _lstVipReckoningCharge; }
            set
            {
                _lstVipReckoningCharge = value;
                RaisePropertyChanged("lstVipReckoningCharge");
            }
        }
        #endregion
        #region 项目统计信息

        /// <summary>
        /// 交费项目统计
        /// </summary>
        private List<uspOuInvoiceInvItemGoupSumQry> _lstAssortmentSum;
        public List<uspOuInvoiceInvItemGoupSumQry> lstAssortmentSum
        {
            get { return _lstAssortmentSum; }
            set { _lstAssortmentSum = value; RaisePropertyChanged("lstAssortmentSum"); }
        }


        #endregion
        #region 病历信息
        /// <summary>
        /// 待收费病历
        /// </summary>
        List<uspHisOuPatientQry> ALLlstNoChargepatient = null;
        /// <summary>
        /// The bound list of unpaid records. ALLlstNoChargepatient keeps the full set, so filtering
        /// can start again from it.
        /// </summary>
        private List<uspHisOuPatientQry> _lstNoChargepatient = null;
        /// <summary>
        /// 待收费病历
        /// </summary>
        public List<uspHisOuPatientQry> lstNoChargepatient
        {
            set
            {
                _lstNoChargepatient = value;
                RaisePropertyChanged("lstNoChargepatient");
            }
            get { return _lstNoChargepatient; }
        }
        private List<uspHisOuPatientQry> _lstChargepatient = null;
        /// <summary>
        /// 已收费病历
        /// </summary>
        public List<uspHisOuPatientQry> lstChargepatient
        {
            set
            {
                _lstChargepatient = value;
                RaisePropertyChanged("lstChargepatient");
            }
            get { return _lstChargepatient; }
        }
        /// <summary>
        /// 已收费病历
        /// </summary>
        private List<uspHisOuPatientQry> _lstChargepatientAll = null;
        public List<uspHisOuPatientQry> lstChargepatientAll
        {
            set
            {
                _lstChargepatientAll = value;
                RaisePropertyChanged("lstChargepatientAll");
            }
            get { return _lstChargepatientAll; }
        }
        private bool _isOpened = false;
        /// <summary>
        /// 是否已经打开收费界面
        /// </summary>
        public bool IsOpened
        {
            // This setter raises no change notification, so the view does not update when the flag
            // changes. It works only as an internal guard against opening twice.
            set { _isOpened = value; }
            get
            {
                return _isOpened;
            }
        }
        /// <summary>
        /// 待收费/已收费病历
        /// </summary>
        private uspHisOuPatientQry _currentPatient;
        public uspHisOuPatientQry currentPatient
        {
            get
            {
                return _currentPatient;
            }
            set
            {
                // Reference equality in the guard means assigning the same row object again does
                // not notify the view.
                if (_currentPatient == value) { return; }
                _currentPatient = value;
                RaisePropertyChanged("currentPatient");
            }
        }
        /// <summary>
        /// The value -1 means no saved position, so scroll restore must skip negative values. The
        /// setter does not notify, so setting it does not move the list.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// 用来切换待收费病历滚动条的偏移位置（切换回上一个病历之后）
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }
        #endregion
        #region 处方信息
        /// <summary>
        /// 当前发票，包括：现病史等门诊病历信息
        /// </summary>
        private List<uspOuInvoiceDtlQry> _lstUspOuInvoiceDtl = null;
        #endregion
        #region 及项目详细统计信息

        /// <summary>
        /// 处方明细表统计的字符串，当选中处方明细统计的时候用此变量填充DataGird二
        /// </summary>
        public string _itemDtlSummary;

        #endregion
        #region 交费debug 
        /// <summary>
        /// 当前门诊病历对象
        /// </summary>
        private AdEmr _currentAdEmr;
        /// <summary>
        /// （是否待收费切换已收费）查询所有费用类别
        /// </summary>
        private bool _isSearchAll = false;

        private Visibility _isVisibility;
        /// <summary>
        /// 看到和操作在已收费病历中没项目
        /// </summary>
        public Visibility isVisibility
        {
            get { return _isVisibility; }
            set { _isVisibility = value; RaisePropertyChanged("isVisibility"); }
        }



        /// <summary>
        /// 获取就诊所有 处置项目、处方项目
        /// </summary>
        List<BsItem> _chargeItem;

        /// <summary>
        /// 费用金额变化前的总和
        /// </summary>
        double _beforeAmount = 0;

        /// <summary>
        /// 非医保金额总额
        /// </summary>
        double _actualAmount = 0;

        /// <summary>
        /// 自费金额
        /// </summary>
        double _defaultCost = 0;

        /// <summary>
        /// 医保金额总额
        /// </summary>
        double _afterAmount = 0;

        /// <summary>
        /// 设置处方明细的数据表格禁用一些设置
        /// </summary>
        private bool _dgInvoiceDtlIsReadOnly = false;


        #endregion
        #endregion


        /// <summary>
        /// 获取当前病人处方或处置数据 
        /// </summary>
        List<BsMzFeety> _lstMzFeety = null;

        #region 门诊体检模块
        /// <summary>
        /// 体检项目类别数据集合
        /// </summary>
        List<BsTjItemClass> _lstTjItemClass = null;

        ObservableCollection<BsTjItem> _changTjitem;

        /// <summary>
        /// 更改体检的记录集合
        /// </summary>
        public ObservableCollection<BsTjItem> ChangTjitem
        {
            set { _changTjitem = value; RaisePropertyChanged("ChangTjitem"); }
            get { return _changTjitem; }
        }
        #endregion

        #region 基础信息
        /// <summary>
        /// 最终右边切换显示的内容
        /// </summary>
        private object _layoutDisplayContent;
        ///<summary>
        ///  最终右边切换显示的内容
        ///</summary>
        public object LayoutDisplayContent
        {
            set
            {
                _layoutDisplayContent = value;
                RaisePropertyChanged("LayoutDisplayContent");
            }
            get
            {
                return _layoutDisplayContent;
            }
        }
        private int _conTabIndex;
        /// <summary>
        /// 门诊操作区域选项卡切换标识
        /// </summary>
        public int conTabIndex
        {
            get
            {
                return _conTabIndex;
            }
            set
            {
                _conTabIndex = value;
                RaisePropertyChanged("conTabIndex");
            }
        }
        #endregion
        #region 体检记录
        private int _tjLocationID;
        /// <summary>
        /// 体检记录接收人员
        /// </summary>
        public int TjLocationID
        {
            set { _tjLocationID = value; RaisePropertyChanged("TjLocationID"); }
            get { return _tjLocationID; }
        }
        #endregion
        #region 诊疗记录
        /// <summary>
        /// 诊疗记录集合
        /// </summary>
        List<OuTreatmentRecord> _lstTreatmentRecord = null;
        // 追加项目列表
        private ObservableCollection<UspOuRecipeDtl> _additionalTreatmentDtl;

        public ObservableCollection<UspOuRecipeDtl> additionalTreatmentDtl
        {
            get { return _additionalTreatmentDtl; }
            set
            {
                _additionalTreatmentDtl = value;
                RaisePropertyChanged("additionalTreatmentDtl");
            }
        }

        private ObservableCollection<UspOuRecipeDtl> _allTreatmentDtl;

        public ObservableCollection<UspOuRecipeDtl> allTreatmentDtl
        {
            get { return _allTreatmentDtl; }
            set
            {
                _allTreatmentDtl = value;
                RaisePropertyChanged("allTreatmentDtl");
            }
        }

        private ObservableCollection<UspOuRecipeDtl> _treatmentDtl;
        /// <summary>
        /// 诊疗
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> treatmentDtl
        {
            set { _treatmentDtl = value; RaisePropertyChanged("treatmentDtl"); }
            get { return _treatmentDtl; }
        }

        private ObservableCollection<UspOuRecipeDtl> _fujiaTreatmentDtl;
        public ObservableCollection<UspOuRecipeDtl> fujiaTreatmentDtl
        {
            set { _fujiaTreatmentDtl = value; RaisePropertyChanged("fujiaTreatmentDtl"); }
            get { return _fujiaTreatmentDtl; }
        }


        private ObservableCollection<UspOuRecipeDtl> _physiotherapyDtl;
        public ObservableCollection<UspOuRecipeDtl> physiotherapyDtl
        {
            set { _physiotherapyDtl = value; RaisePropertyChanged("physiotherapyDtl"); }
            get { return _physiotherapyDtl; }
        }

        private ObservableCollection<UspOuRecipeDtl> _checkDtl;
        public ObservableCollection<UspOuRecipeDtl> checkDtl
        {
            set { _checkDtl = value; RaisePropertyChanged("checkDtl"); }
            get { return _checkDtl; }
        }

        private ObservableCollection<ChineseHerb> _chineseHerbList;//中草药
        /// <summary>
        /// 中药集合
        /// </summary>
        public ObservableCollection<ChineseHerb> chineseHerbList
        {
            get { return _chineseHerbList; }
            set { _chineseHerbList = value; RaisePropertyChanged("chineseHerbList"); }
        }

        private ObservableCollection<WestHerb> _westernHerbList;//西药
        public ObservableCollection<WestHerb> westernHerbList
        {
            get { return _westernHerbList; }
            set
            {
                _westernHerbList = value;
                RaisePropertyChanged("westernHerbList");
            }
        }

        private ObservableCollection<WestHerb> _nutrientHerbList;//肠内营养
        public ObservableCollection<WestHerb> nutrientHerbList
        {
            get
            {
                return _nutrientHerbList;
            }
            set
            {
                _nutrientHerbList = value;
                RaisePropertyChanged("nutrientHerbList");
            }
        }

        private ObservableCollection<UspOuRecipeDtl> _otherItemDtl;
        /// <summary>
        /// 非药品项目
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> otherItemDtl
        {
            set { _otherItemDtl = value; RaisePropertyChanged("otherItemDtl"); }
            get { return _otherItemDtl; }
        }

        private ObservableCollection<UspOuRecipeDtl> _nutrientItemDtl;
        /// <summary>
        /// 肠内营养
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> nutrientItemDtl
        {
            set
            {
                _nutrientItemDtl = value;
                RaisePropertyChanged("nutrientItemDtl");
            }
            get
            {
                return _nutrientItemDtl;
            }
        }

        private int _herbIndex = 0;
        /// <summary>
        /// 方剂总数
        /// </summary>
        public int herbIndex
        {
            set { _herbIndex = value; RaisePropertyChanged("herbIndex"); }
            get { return _herbIndex; }
        }

        private int _nutrientIndex = 0;
        /// <summary>
        /// 肠内营养方剂
        /// </summary>
        public int nutrientIndex
        {
            get
            {
                return _nutrientIndex;
            }
            set
            {
                _nutrientIndex = value;
                RaisePropertyChanged("nutrientIndex");
            }
        }

        private int _westernHerbIndex = 0;
        /// <summary>
        /// 西药
        /// </summary>
        public int westernHerbIndex
        {
            set { _westernHerbIndex = value; RaisePropertyChanged("westernHerbIndex"); }
            get { return _westernHerbIndex; }
        }

        private double _otherItemAmount;
        /// <summary>
        /// 其他项目总金额
        /// </summary>
        public double otherItemAmount
        {
            get
            {
                return _otherItemAmount;
            }
            set
            {
                _otherItemAmount = value;
                RaisePropertyChanged("otherItemAmount");
            }
        }

        private double _otherAfterAmount;
        /// <summary>
        /// 其他项目医保金额
        /// </summary>
        public double otherAfterAmount
        {
            get
            {
                return _otherAfterAmount;
            }
            set
            {
                _otherAfterAmount = value;
                RaisePropertyChanged("otherAfterAmount");
            }
        }

        private double _nutrientItemAmount;
        /// <summary>
        /// 肠内营养总金额
        /// </summary>
        public double nutrientItemAmount
        {
            set
            {
                _nutrientItemAmount = value;
                RaisePropertyChanged("nutrientItemAmount");
            }
            get
            {
                return _nutrientItemAmount;
            }
        }

        private double _nutrientAfterAmount;
        /// <summary>
        /// 肠内营养医保总金额
        /// </summary>
        public double nutrientAfterAmount
        {
            set
            {
                _nutrientAfterAmount = value;
                RaisePropertyChanged("nutrientAfterAmount");
            }
            get
            {
                return _nutrientAfterAmount;
            }
        }


        private double _fujAmount;
        /// <summary>
        /// 附加项目总金额
        /// </summary>
        public double fujAmount
        {
            get { return _fujAmount; }
            set
            {
                _fujAmount = value;
                RaisePropertyChanged("fujAmount");
            }
        }

        private double _fujAfterAmount;
        /// <summary>
        /// 附加项目医保总金额
        /// </summary>
        public double fujAfterAmount
        {
            get
            {
                return _fujAfterAmount;
            }
            set
            {
                _fujAfterAmount = value;
                RaisePropertyChanged("fujAfterAmount");
            }
        }

        private double _treAmount;
        /// <summary>
        /// 诊疗项目总金额
        /// </summary>
        public double treAmount
        {
            get
            {
                return _treAmount;
            }
            set
            {
                _treAmount = value;
                RaisePropertyChanged("treAmount");
            }
        }

        private double _treAfterAmount;
        /// <summary>
        /// 诊疗项目医保总金额
        /// </summary>
        public double treAfterAmount
        {
            get { return _treAfterAmount; }
            set
            {
                _treAfterAmount = value;
                RaisePropertyChanged("treAfterAmount");
            }
        }

        private double _phyAmount;
        /// <summary>
        /// 理疗项目总金额
        /// </summary>
        public double phyAmount
        {
            set
            {
                _phyAmount = value;
                RaisePropertyChanged("phyAmount");
            }
            get { return _phyAmount; }
        }

        private double _phyAfterAmount;
        /// <summary>
        /// 理疗项目医保金额
        /// </summary>
        public double phyAfterAmount
        {
            set
            {
                _phyAfterAmount = value;
                RaisePropertyChanged("phyAfterAmount");
            }
            get { return _phyAfterAmount; }
        }

        private double _ckAmount;
        /// <summary>
        /// 检查费用总金额
        /// </summary>
        public double ckAmount
        {
            set
            {
                _ckAmount = value;
                RaisePropertyChanged("ckAmount");
            }
            get { return _ckAmount; }
        }

        private double _ckAfterAmount;
        /// <summary>
        /// 检查费用医保金额
        /// </summary>
        public double ckAfterAmount
        {
            set
            {
                _ckAfterAmount = value;
                RaisePropertyChanged("ckAfterAmount");
            }
            get { return _ckAfterAmount; }
        }

        private double _herAmount;
        /// <summary>
        /// 中草药总金额
        /// </summary>
        public double herAmount
        {
            set
            {
                _herAmount = value;
                RaisePropertyChanged("herAmount");
            }
            get { return _herAmount; }
        }

        private double _herAfterAmount;
        /// <summary>
        /// 中草药医保总金额
        /// </summary>
        public double herAfterAmount
        {
            set
            {
                _herAfterAmount = value;
                RaisePropertyChanged("herAfterAmount");
            }
            get { return _herAfterAmount; }
        }

        private double _westernAmount;
        /// <summary>
        /// 中西药总金额
        /// </summary>
        public double westernAmount
        {
            set
            {
                _westernAmount = value;
                RaisePropertyChanged("westernAmount");
            }
            get { return _westernAmount; }
        }

        private double _txtHeight;
        /// <summary>
        /// 身高
        /// </summary>
        public double txtHeight
        {
            get { return _txtHeight; }
            set
            {
                _txtHeight = value;
                RaisePropertyChanged("txtHeight");
            }
        }
        private double _txtWeight;
        /// <summary>
        /// 体重
        /// </summary>
        public double txtWeight
        {
            get
            {
                return _txtWeight;
            }
            set
            {
                _txtWeight = value;
                RaisePropertyChanged("txtWeight");
            }
        }

        private double _westernAfterAmount;
        /// <summary>
        /// 中西药医保总金额
        /// </summary>
        public double westernAfterAmount
        {
            set
            {
                _westernAfterAmount = value;
                RaisePropertyChanged("westernAfterAmount");
            }
            get { return _westernAfterAmount; }
        }

        private bool _isTabEnabled;
        /// <summary>
        /// 是否能点诊疗的选项卡
        /// </summary>
        public bool isTabEnabled
        {
            get { return _isTabEnabled; }
            set { _isTabEnabled = value; RaisePropertyChanged("isTabEnabled"); }
        }

        #endregion

        #region 加载相关标识

        /// <summary>
        /// Starts as true, so fee information is loaded by default until something turns it off.
        /// </summary>
        private bool _loadingChargeInfo = true;
        /// <summary>
        /// 是否加载费用信息
        /// </summary>
        public bool loadingChargeInfo
        {
            get { return _loadingChargeInfo; }
            set { _loadingChargeInfo = value; RaisePropertyChanged("loadingChargeInfo"); }
        }

        #endregion

        #region 床位医嘱模块

        /// <summary>
        /// The value -1 means no item type is chosen yet. The documented values are 0 and 1.
        /// </summary>
        private int _itemsType = -1;
        /// <summary>
        /// 0：治疗项目  1：处置项目
        /// </summary>
        public int itemsType
        {
            get
            {
                return _itemsType;
            }
            set
            {
                _itemsType = value;
                RaisePropertyChanged("itemsType");
            }
        }
        #endregion
        #region 诊疗记录

        private int _docLevel;
        /// <summary>
        /// 医生级别
        /// </summary>
        public int docLevel
        {
            set
            {
                _docLevel = value;
                RaisePropertyChanged("docLevel");
            }
            get { return _docLevel; }
        }
        /// <summary>
        /// The field is public next to its property, so writing to it directly bypasses the change
        /// notification.
        /// </summary>
        public int _verifyTabIndex = 0;
        /// <summary>
        /// 病历书写页签是否修改
        /// </summary>
        public int verifyTabIndex
        {
            get
            {
                return _verifyTabIndex;
            }
            set
            {
                _verifyTabIndex = value;
                RaisePropertyChanged("verifyTabIndex");
            }
        }
        private List<ItemsTreeNodeTempate> _curItemsTreeNode;

        /// <summary>
        /// 当前收费项目
        /// </summary>
        public List<ItemsTreeNodeTempate> curItemsTreeNode
        {
            get
            {
                return _curItemsTreeNode;
            }
            set
            {
                _curItemsTreeNode = value;
                RaisePropertyChanged("curItemsTreeNode");
            }
        }
        private List<VipReckoningCharge> _vipItemList;

        /// <summary>
        /// 会员 医嘱类型——医嘱对象
        /// </summary>
        public List<VipReckoningCharge> vipItemList
        {
            set
            {
                _vipItemList = value;
                RaisePropertyChanged("vipItemList");
            }
            get
            {
                return _vipItemList;
            }
        }
        private string _pathographyText;
        /// <summary>
        /// 社会及疫情相关史
        /// </summary>
        public string PathographyText
        {
            get
            {
                return this._pathographyText;
            }
            set
            {
                this._pathographyText = value;
                base.RaisePropertyChanged("PathographyText");
            }
        }
        private string _treatmentAdviseText;

        /// <summary>
        /// 处理意见（回车审核）
        /// </summary>
        public string TreatmentAdviseText
        {
            get
            {
                return _treatmentAdviseText;
            }
            set
            {
                this._treatmentAdviseText = value;
                base.RaisePropertyChanged("TreatmentAdviseText");
            }
        }

        private string _mainInformText;
        /// <summary>
        /// 病史陈述者（代诉人）
        /// </summary>
        public string MainInformText
        {
            get
            {
                return _mainInformText;
            }
            set
            {
                _mainInformText = value;
                base.RaisePropertyChanged("MainInformText");
            }
        }

        #endregion
        #region 诊疗记录
        /// <summary>
        /// 取暖设备
        /// </summary>
        private List<KeyValuePair<int, string>> _fireList;
        public List<KeyValuePair<int, string>> fireList
        {
            set
            {
                _fireList = value;
                RaisePropertyChanged("fireList");
            }
            get
            {
                return _fireList;
            }
        }


        /// <summary>
        /// 做饭方式
        /// </summary>
        private List<KeyValuePair<int, string>> _cookSelfList;
        public List<KeyValuePair<int, string>> cookSelfList
        {
            set
            {
                _cookSelfList = value;
                RaisePropertyChanged("cookSelfList");
            }
            get
            {
                return _cookSelfList;
            }
        }


        /// <summary>
        /// 燃料类型
        /// </summary>
        private List<KeyValuePair<int, string>> _cookTypeList;
        public List<KeyValuePair<int, string>> cookTypeList
        {
            set
            {
                _cookTypeList = value;
                RaisePropertyChanged("cookTypeList");
            }
            get
            {
                return _cookTypeList;
            }
        }

        /// <summary>
        /// 取样方式
        /// </summary>
        private List<KeyValuePair<int, string>> _lstSamlingType;
        /// <summary>
        /// 取样方式
        /// </summary>
        public List<KeyValuePair<int, string>> lstSamlingType
        {
            get { return _lstSamlingType; }
            set
            {
                _lstSamlingType = value;
                RaisePropertyChanged("lstSamlingType");
            }
        }


        /// <summary>
        /// 用药方式
        /// </summary>
        private List<BsUsage> _lstBsUsage;
        /// <summary>
        /// 用药方式
        /// </summary>
        public List<BsUsage> lstBsUsage
        {
            get { return _lstBsUsage; }
            set { _lstBsUsage = value; RaisePropertyChanged("lstBsUsage"); }
        }

        /// <summary>
        /// 医嘱计量单位
        /// </summary>
        private List<BsUnit> _lstBsUnit;
        /// <summary>
        /// 医嘱计量单位
        /// </summary>
        public List<BsUnit> lstBsUnit
        {
            get { return _lstBsUnit; }
            set { _lstBsUnit = value; RaisePropertyChanged("lstBsUnit"); }
        }

        /// <summary>
        /// 用药频次
        /// </summary>
        private List<BsFrequency> _lstBsFrequency;


        /// <summary>
        /// 用药频次
        /// </summary>
        public List<BsFrequency> lstBsFrequency
        {
            get { return _lstBsFrequency; }
            set { _lstBsFrequency = value; RaisePropertyChanged("lstBsFrequency"); }
        }

        /// <summary>
        /// 良好
        /// </summary>
        private bool _often;

        /// <summary>
        /// 良好
        /// </summary>
        public bool often
        {
            set
            {
                _often = value;
                RaisePropertyChanged("often");
            }
            get
            {
                return _often;
            }
        }


        /// <summary>
        /// 一般
        /// </summary>
        private bool _onally;

        /// <summary>
        /// 一般
        /// </summary>
        public bool onally
        {
            set
            {
                _onally = value;
                RaisePropertyChanged("onally");
            }
            get
            {
                return _onally;
            }
        }

        /// <summary>
        /// 从不
        /// </summary>
        private bool _never;

        /// <summary>
        /// 从不
        /// </summary>
        public bool never
        {
            set
            {
                _never = value;
                RaisePropertyChanged("never");
            }
            get
            {
                return _never;
            }
        }


        private List<TjSuggestion> _lstTjSuggestion = null;
        /// <summary>
        /// 所有体检建议
        /// </summary>
        public List<TjSuggestion> lstTjSuggestion
        {
            set
            {
                _lstTjSuggestion = value;
                RaisePropertyChanged("lstTjSuggestion");
            }
            get { return _lstTjSuggestion; }
        }
        /// <summary>
        /// 子宫
        /// </summary>
        private string _txtUterus;

        /// <summary>
        /// 子宫
        /// </summary>
        public string txtUterus
        {
            get
            {
                return _txtUterus;
            }
            set
            {
                _txtUterus = value;
                this.RaisePropertyChanged("txtUterus");
            }
        }

        List<TjSuggestion> _lstAllTjSuggestion = null;

        /// <summary>
        /// 宫颈输入框的值
        /// </summary>
        private string _strCervical1 = null;
        /// <summary>
        /// 宫颈输入框的值
        /// </summary>
        public string strCervical1
        {
            get { return _strCervical1; }
            set
            {
                _strCervical1 = value;
                RaisePropertyChanged("strCervical1");
            }
        }
        /// <summary>
        /// 宫颈输入框的值
        /// </summary>
        private string _strCervical2;
        /// <summary>
        /// 宫颈输入框的值
        /// </summary>
        public string strCervical2
        {
            get { return _strCervical2; }
            set
            {
                _strCervical2 = value;
                RaisePropertyChanged("strCervical2");
            }
        }

        /// <summary>
        /// 宫颈输入框的值
        /// </summary>
        private string _strCervical3 = null;

        /// <summary>
        /// 宫颈输入框的值
        /// </summary>
        public string strCervical3
        {
            get { return _strCervical3; }
            set
            {
                _strCervical3 = value;
                RaisePropertyChanged("strCervical3");
            }
        }


        /// <summary>
        /// 子宫颈输入框的值
        /// </summary>
        private string _strUterus1;
        /// <summary>
        /// 子宫颈输入框的值
        /// </summary>
        public string strUterus1
        {
            get
            {
                return _strUterus1;
            }
            set
            {
                _strUterus1 = value;
                RaisePropertyChanged("strUterus1");
            }
        }
        /// <summary>
        /// 子宫颈输入框的值
        /// </summary>
        private string _strUterus2;

        /// <summary>
        /// 子宫颈输入框的值
        /// </summary>
        public string strUterus2
        {
            get
            {
                return _strUterus2;
            }
            set
            {
                _strUterus2 = value;
                RaisePropertyChanged("strUterus2");
            }
        }
        /// <summary>
        /// 子宫颈输入框的值
        /// </summary>
        private string _strUterus3;
        /// <summary>
        /// 子宫颈输入框的值
        /// </summary>
        public string strUterus3
        {
            get
            {
                return _strUterus3;
            }
            set
            {
                _strUterus3 = value;
                RaisePropertyChanged("strUterus3");
            }
        }

        /// <summary>
        /// 当前的项目（判断正常还是异常的）
        /// </summary>
        private bool _isRun = true;

        /// <summary>
        /// 当前的项目（判断正常还是异常的）
        /// </summary>
        public bool isRun
        {
            get
            {
                return _isRun;
            }
            set
            {
                _isRun = value;
                RaisePropertyChanged("isRun");
            }
        }


        #endregion
        #region 临床模式病历
        /// <summary>
        /// The value -1 means no clinic form tab is selected at first.
        /// </summary>
        private int _clinicformTabIndex = -1;
        public int clinicformTabIndex
        {
            get
            {
                return _clinicformTabIndex;
            }
            set
            {
                _clinicformTabIndex = value;
                RaisePropertyChanged("clinicformTabIndex");
            }
        }
        /// <summary>
        /// 临床模式窗口，切换选项卡的标识
        /// </summary>
        private int _clinicTabIndex;
        public int clinicTabIndex
        {
            set
            {
                _clinicTabIndex = value;
                RaisePropertyChanged("clinicTabIndex");
            }
            get
            {
                return _clinicTabIndex;
            }
        }

        private ObservableCollection<DiagnosisTempate> _diagnosisList;
        /// <summary>
        /// 临床模式选择的诊断列表
        /// </summary>
        public ObservableCollection<DiagnosisTempate> diagnosisList
        {
            get
            {
                return _diagnosisList;
            }
            set
            {
                _diagnosisList = value;
                RaisePropertyChanged("diagnosisList");
            }
        }

        private OuMedicalRecord _medicalRecord;
        public OuMedicalRecord medicalRecord
        {
            set
            {
                _medicalRecord = value;
                RaisePropertyChanged("medicalRecord");
            }
            get
            {
                return _medicalRecord;
            }
        }
        private string _clinicMainInformText;

        public string clinicMainInformText
        {
            get { return _clinicMainInformText; }
            set
            {
                _clinicMainInformText = value;

                RaisePropertyChanged("clinicMainInformText");
            }
        }

        private string _clinicPathographyText;

        public string clinicPathographyText
        {
            get { return _clinicPathographyText; }
            set
            {
                _clinicPathographyText = value;
                RaisePropertyChanged("clinicPathographyText");
            }
        }


        private string _clinicPhysicalExamText;

        public string clinicPhysicalExamText
        {
            get { return _clinicPhysicalExamText; }
            set
            {
                _clinicPhysicalExamText = value;
                RaisePropertyChanged("clinicPhysicalExamText");
            }
        }

        private OuVitalSigns _vitalSignsRecord;

        public OuVitalSigns vitalSignsRecord
        {
            get { return _vitalSignsRecord; }
            set
            {
                _vitalSignsRecord = value;
                RaisePropertyChanged("vitalSignsRecord");
            }
        }

        private List<OuVitalSigns> _vitalSignsRecords;

        public List<OuVitalSigns> vitalSignsRecords
        {
            get { return _vitalSignsRecords; }
            set
            {
                _vitalSignsRecords = value;
                RaisePropertyChanged("vitalSignsRecords");
            }
        }
        private bool _isVSRecordsLoading;

        /// <summary>
        /// 标识生命体征记录列表是否正在加载
        /// </summary>
        public bool isVSRecordsLoading
        {
            get { return _isVSRecordsLoading; }
            set { _isVSRecordsLoading = value; RaisePropertyChanged("isVSRecordsLoading"); }
        }
        /// <summary>
        /// Guards against opening a second vital signs form while one is already shown.
        /// </summary>
        bool IsOpenVitalSignsForm = false;
        #endregion
        #region 助手
        /// <summary>
        /// 记录当前项目的数据集合
        /// </summary>
        /// 1:治疗项目
        /// 2:处置项目
        /// 3:检验项目
        /// 4:辅助检查项目
        /// 5:长期医嘱
        /// 6:临时医嘱
        private int _itemsGenre = 0;
        public int itemsGenre
        {
            get
            {
                return _itemsGenre;
            }
            set
            {
                _itemsGenre = value;
                RaisePropertyChanged("itemsGenre");
            }
        }
        #endregion

        #region 切换页面
        /// <summary>
        ///治疗记录tab
        /// </summary>
        private int _treatmentTabIndex;
        public int treatmentTabIndex
        {
            get
            {
                return _treatmentTabIndex;
            }
            set
            {
                _treatmentTabIndex = value;
                RaisePropertyChanged("treatmentTabIndex");
            }
        }

        /// <summary>
        /// 诊疗新页面tab
        /// </summary>
        private int _newTreatmentTabIndex;
        public int newTreatmentTabIndex
        {
            get
            {
                return _newTreatmentTabIndex;
            }
            set
            {

                // Setting the same tab index twice neither notifies the view nor repeats any
                // tab-switch handling bound to this property.
                if (_newTreatmentTabIndex == value)
                {
                    return;
                }
                else
                {
                    _newTreatmentTabIndex = value;
                }
                RaisePropertyChanged("newTreatmentTabIndex");
            }
        }
        #endregion

        #region 交费部分

        private string _chargeItemName;

        /// <summary>
        /// 查询项目名称（收费、退费模块）
        /// </summary>
        public string chargeItemName
        {
            get { return _chargeItemName; }
            set
            {
                _chargeItemName = value;
                RaisePropertyChanged("chargeItemName");
            }
        }

        /// <summary>
        /// 收费界面的结算按钮块编辑页面
        /// </summary>
        private int _cashierIndex;

        /// <summary>
        /// 收费界面的结算按钮块编辑页面
        /// </summary>
        public int cashierIndex
        {
            set
            {
                _cashierIndex = value;
                RaisePropertyChanged("cashierIndex");
            }
            get
            {
                return _cashierIndex;
            }
        }
        /// <summary>
        /// 需要删除会员积分记录
        /// </summary>
        List<VipIntegral> _deleteVipIntegralList = new List<VipIntegral>();
        #endregion
        #region 处方模块
        /// <summary>
        /// 现病史（首诊病史）
        /// </summary>
        ObservableCollection<MedicalHistory> _lstMedicalHistory;

        /// <summary>
        /// 现病史（首诊病史）
        /// </summary>
        public ObservableCollection<MedicalHistory> lstMedicalHistory
        {
            get { return _lstMedicalHistory; }
            set { _lstMedicalHistory = value; RaisePropertyChanged("lstMedicalHistory"); }
        }
        /// <summary>
        /// 主就诊记录
        /// </summary>
        AdEmrVisits _currentAdEmrvisits;

        /// <summary>
        /// 常用备注的数据集合
        /// </summary>
        ObservableCollection<KeyValuePair<int, string>> _addMemoList;
        /// <summary>
        /// 常用备注
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AddMemoList
        {
            get { return _addMemoList; }
            set
            {
                _addMemoList = value;
                RaisePropertyChanged("AddMemoList");
            }
        }

        /// <summary>
        /// 页签切换标记
        /// </summary>
        int ChangeIndex = 0;
        #endregion
        #region 烧单信息
        /// <summary>
        /// 烧单信息
        /// </summary>
        bool _isSave = false;
        List<BsItem> chargeItemAll;
        /// <summary>
        /// 烧单列表
        /// </summary>
        List<BsTjGroup> BsTjGroupList;
        /// <summary>
        /// 处置单列表
        /// </summary>
        List<BsXdRp> BsXdRpList;
        /// <summary>
        /// 烧单细单列表
        /// </summary>
        List<BsItem> XdRpDtlList;
        /// <summary>
        /// 启用科室列表
        /// </summary>
        List<BsCmmonData> UseRangeList;
        /// <summary>
        /// 治疗数据烧单
        /// </summary>
        List<TjPackage> TjPackageList;
        /// <summary>
        /// 治疗数据烧单细单项目
        /// </summary>
        List<BsItem> PackageDtlList;

#endregion
        #region 治疗方案信息



        /// <summary>
        /// 治疗方案信息
        /// </summary>
        PMTreatmentPlan TreatmentPlanInfo;
        /// <summary>
        /// 收费项目列表信息
        /// </summary>
        List<BsInvMzItem> _lstBsInvMzItem;




        #endregion
        #region 中药处方信息
        /// <summary>
        /// 诊断列表信息
        /// </summary>
        List<OuDiagnosis> OuDiagnosisList;

        ///<summary>
        ///中药处方用法明细项目列表 
        ///</summary>
        List<BsUsageItem> BsUsageItemList;
        /// <summary>
        /// 中药执行过程列表
        /// </summary>
        List<OuExecute> OuExecuteList;
        /// <summary>
        /// 中药用法
        /// </summary>
        List<BsUsage> BsUsageList;
        /// <summary>
        /// 中药频次
        /// </summary>
        List<BsFrequency> BsFrequencyList;
        #endregion
        #region 体检记录
        BPInfo _myinfo;





        List<TjItemRecord> _lstTjItemRecordAll;




        TjItemRecord _tjItemRecord;
        #endregion
        #region 牙位检查
        /// <summary>
        /// The tooth image collection is created up front, so bindings always have a collection to
        /// attach to.
        /// </summary>
        ObservableCollection<ToothImageSource> _lstToothImageSourceX = new ObservableCollection<ToothImageSource>();

        /// <summary>
        /// 根据牙位查询症状数据集合
        /// </summary>
        ObservableCollection<BsSymptom> _lstSymptomQry;

        #endregion
        #region 健康体检和住院登记
        /// <summary>
        /// 科室列表
        /// </summary>
        private List<BsLocation> _locationList;

        private OuHealthCheckBase _healthCheckBase;

        public OuHealthCheckBase healthCheckBase
        {
            set
            {
                _healthCheckBase = value;
                RaisePropertyChanged("healthCheckBase");
            }
            get { return _healthCheckBase; }
        }

        private OuAuxiliaryCheck _auxiliaryCheck;

        public OuAuxiliaryCheck auxiliaryCheck
        {
            set
            {
                _auxiliaryCheck = value;
                RaisePropertyChanged("auxiliaryCheck");
            }
            get { return _auxiliaryCheck; }
        }

        private OuHealthCheckHit _healthCheckHit;

        public OuHealthCheckHit healthCheckHit
        {
            get { return _healthCheckHit; }
            set
            {
                _healthCheckHit = value;
                RaisePropertyChanged("healthCheckHit");
            }
        }
        private ObservableCollection<OuHospitalization> _hospitalizationCourtyard;

        public ObservableCollection<OuHospitalization> hospitalizationCourtyard
        {
            get { return _hospitalizationCourtyard; }
            set
            {
                _hospitalizationCourtyard = value;
                RaisePropertyChanged("hospitalizationCourtyard");
            }
        }

        private ObservableCollection<OuHospitalization> _hospitalizationBed;

        public ObservableCollection<OuHospitalization> hospitalizationBed
        {
            get { return _hospitalizationBed; }
            set
            {
                _hospitalizationBed = value;
                RaisePropertyChanged("hospitalizationBed");
            }
        }

        private OuHealthCheckUse _healthCheckUse;

        public OuHealthCheckUse healthCheckUse
        {
            set
            {
                _healthCheckUse = value;
                RaisePropertyChanged("healthCheckUse");
            }
            get { return _healthCheckUse; }
        }

        private ObservableCollection<OuUseDrug> _useDrugQry;

        public ObservableCollection<OuUseDrug> useDrugQry
        {
            set
            {
                _useDrugQry = value;
                RaisePropertyChanged("useDrugQry");
            }
            get { return _useDrugQry; }
        }

        private ObservableCollection<OuAntiHistory> _antiHistories;

        public ObservableCollection<OuAntiHistory> antiHistories
        {
            get { return _antiHistories; }
            set
            {
                _antiHistories = value;
                RaisePropertyChanged("antiHistories");
            }
        }

        /// <summary>
        /// 记录触发health ID赋值的操作员Id
        /// </summary>
        int _inputHealthOperId = -1;

        /// <summary>
        /// 记录触发health ID赋值的时间
        /// </summary>
        DateTime _inputHealthDate = DateTime.Now;

        #endregion

        List<BsUser> _locationUsers = null;

        /// <summary>
        /// General loading flag used to stop a new load from starting while another is running. It
        /// raises no notification.
        /// </summary>
        private bool _isLoading = false;


        #region 超声特检

        /// <summary>
        ///超声特检
        /// </summary>
        List<BsDiagnose> _usSymptom;



        #endregion
        #region 处理键盘操作的命令
        /// <summary>
        /// 全屏显示或退出
        /// </summary>
        ICommand _fullScreenCommand;

        ICommand _keyCommand02;

        ICommand _keyCommand03;
        ICommand _keyCommand04;

        ICommand _keyCommand05;

        ICommand _keyCommand06;

        ICommand _keyCommand07;

        ICommand _keyCommand08;

        ICommand _keyCommand09;

        ICommand _keyCommand10;

        ICommand _keyCommand11;

        ICommand _keyCommand12;

        ICommand _keyCommand13;

        ICommand _keyCommand14;

        ICommand _keyCommand15;

        ICommand _keyCommand16;

        ICommand _keyCommand17;

        ICommand _keyCommand18;

        ICommand _keyCommand19;

        ICommand _keyCommand20;

        ICommand _keyCommand21;

        ICommand _keyCommand22;

        ICommand _keyCommand23;

        ICommand _keyCommand24;

        ICommand _keyCommand25;

        ICommand _keyCommand26;

        ICommand _keyCommand27;

        ICommand _keyCommand28;

        ICommand _keyCommand29;

        ICommand _keyCommand30;

        ICommand _keyCommand31;

        ICommand _keyCommand32;

        ICommand _keyCommand33;

        ICommand _keyCommand34;

        ICommand _keyCommand35;

        ICommand _keyCommand36;

        ICommand _keyCommand37;

        ICommand _keyCommand38;

        ICommand _keyCommand39;

        ICommand _keyCommand40;

        ICommand _keyCommand41;

        ICommand _keyCommand42;

        ICommand _keyCommand43;

        ICommand _keyCommand44;

        ICommand _keyCommand45;

        ICommand _keyCommand46;

        /// <summary>
        /// This is a plain Action kept among the key commands, to be invoked by a key handler
        /// instead of a command binding.
        /// </summary>
        Action _keyAction;

        ICommand _keyCommand47;


        ICommand _keyCommand48;

        ICommand _keyCommand49;

        ICommand _keyCommand50;


        ICommand _keyCommand51;


        ICommand _keyCommand52;

        ICommand _keyCommand53;

        ICommand _keyCommand54;

        ICommand _keyCommand55;

        ICommand _keyCommand56;

        ICommand _keyCommand57;

        ICommand _keyCommand58;

        ICommand _keyCommand59;

        ICommand _keyCommand60;

        ICommand _keyCommand61;

        ICommand _keyCommand62;

        ICommand _keyCommand63;
        ICommand _keyCommand64;

        ICommand _keyCommand65;
        ICommand _keyCommand66;


        ICommand _keyCommand67;

        ICommand _keyCommand68;

        ICommand _keyCommand69;

        ICommand _keyCommand70;

        ICommand _keyCommand71;

        #endregion

        /// <summary>
        /// 查询的患者列表的当前页
        /// </summary>
        int _patientPageIndex = 0;
        #region 中西药处方
        /// <summary>
        /// 用于简易发药的发票明细对象
        /// </summary>
        List<OuInvoiceDtl> _simpleDispenseInvoiceDtl = null;

        /// <summary>
        /// 成药处方项目明细
        /// </summary>
        List<UspOuRecipeDtl> _patentRecipeDtl;
        #endregion
        #region 治疗计划单打印


        /// <summary>
        /// Shared print routine for the plan reports. It always appends the HospitalName and logo
        /// parameters, so the report definition must declare both names or adding them will fail at
        /// render time.
        /// </summary>
        Action<string, List<ReportDataSource>, List<ReportParameter>, IEnumerable> _printReportAction = (fileName, reportDataSourceList, reportParameterList, lst) =>
        {
            // A null or empty parameter list is replaced by a fresh list, so callers may pass
            // null. A non-empty list from the caller is modified in place and gains the two extra
            // parameters.
            if (null == reportParameterList || reportParameterList.Count == 0)
            {
                reportParameterList = new List<ReportParameter>();
            }

            reportParameterList.Add(new ReportParameter("HospitalName", HisParameters.Instance.hospital.hospitalName));
            // The logo path is the client download root joined directly to the relative image
            // path, with no separator added. The root value must therefore already end with a
            // slash.
            reportParameterList.Add(new ReportParameter("logo", Application.Instance.result.data.ClientDownLoad + "Source/Images/logo.png"));

            DeviceMatch dc = new DeviceMatch();
            PrintViewer pv = new PrintViewer(fileName, reportDataSourceList, reportParameterList, lst);
            pv.Owner = System.Windows.Application.Current.MainWindow;
            // The viewer is sized to the screen less 10 pixels on each axis. For example, a 1920
            // by 1080 screen gives a 1910 by 1070 window.
            pv.Width = dc.ScreenWidth - 10;
            pv.Height = dc.ScreenHeight - 10;
            // Show is not modal, so this lambda returns before the user closes the viewer. Code
            // after a print call does not wait for printing.
            pv.Show();
        };
        #endregion
        #region 牙位检查数据


        /// <summary>
        /// 空的牙齿图片集合
        /// </summary>
        List<ToothImage> _emptyToothImages = null;

        /// <summary>
        /// 症状说明文本
        /// </summary>
        string _symptomText = string.Empty;
        #endregion
    }
}
