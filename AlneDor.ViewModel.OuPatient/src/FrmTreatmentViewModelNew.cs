/*
 * Declares the bindable state of a WPF view model. Every property setter shown stores the value in
 * a backing field and calls RaisePropertyChanged with the property's name as a string, so bound
 * controls re-read it. Some setters compare the new value with == first and return early when
 * nothing changed; the others raise on every assignment, including when the same value or the same
 * list instance is assigned again. Alongside the properties are plain fields with no notification:
 * cached lookup lists, keyboard command slots and flags. There is also a print delegate that adds
 * hospital parameters to a report and opens it in a near-full-screen window.
 */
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
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.Common;
using AlneDor.IServices.GblSystem;
using AlneDor.IServices.Login;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.WebInterface;
using AlneDor.Toolkit;
using AlneDor.ViewModel.Presenter;
using AlneDor.Framework.Services;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using Telemedicine.Core;
using VoiceRecorder.Audio;
using System.Security.Policy;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {

        #region 重患光标定位

        /// <summary>
        /// The setter returns early when the new value equals the old one. String == compares text,
        /// so assigning the same text, or null over null, raises no change event.
        /// </summary>
        public string selectIll
        {
            get { return _selectIll; }
            set
            {
                if (_selectIll == value) { return; }
                _selectIll = value;
                RaisePropertyChanged("selectIll");
            }
        }


        /// <summary>
        /// List&lt;T&gt; raises no collection-change events of its own, so adding to or removing
        /// from this list leaves the view stale. Because the setter has no equality guard,
        /// assigning the same instance again still raises the event and makes bindings re-read it.
        /// </summary>
        public List<string> lstIll
        {
            get { return _lstIll; }
            set
            {
                _lstIll = value;
                RaisePropertyChanged("lstIll");
            }
        }

        #endregion
        #region 病例文件
        /// <summary>
        /// This is guarded like selectIll: assigning equal text, or null over null, is skipped
        /// without raising an event.
        /// </summary>
        public string PatientFile
        {
            get { return _PatientFile; }
            set
            {
                if (_PatientFile == value) { return; }
                _PatientFile = value;
                RaisePropertyChanged("PatientFile");
            }
        }

        #endregion
        #region PACS 下载相关定义
        /// <summary>
        /// For ObservableCollection the == guard compares references. Assigning a different
        /// collection with identical items still raises an event. Adding or removing items in the
        /// current collection is reported by the collection itself, not by this setter.
        /// </summary>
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
        /// The same reference guard applies here. Replacing the whole collection notifies the view;
        /// changes inside the current collection reach the view through its own CollectionChanged
        /// event.
        /// </summary>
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


        /// <summary>
        /// Because of the guard, the event fires only when the flag actually flips between true and
        /// false. Repeated assignments of the current value do nothing.
        /// </summary>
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
        /// Holds a callback supplied from outside this class; it can be null until something
        /// assigns it.
        /// </summary>
        private Action _copyFileCancelAction;

        /// <summary>
        /// The guard uses delegate equality, which compares target and method lists rather than
        /// object identity. Assigning a delegate equal to the current one, or null over null,
        /// raises nothing. A caller that invokes it must handle null.
        /// </summary>
        public Action CopyFileCancelAction
        {
            get
            {
                return _copyFileCancelAction;

            }
            set
            {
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

        #endregion
        #region 西药中草药处方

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

        /// <summary>
        /// This is a plain field with no property wrapper, so writes to it never notify a bound
        /// view.
        /// </summary>
        private string _evaluateUri;

        #endregion
        #region 体检数据
        /// <summary>
        /// This setter has no guard and the list does not notify. Callers must assign a list, new
        /// or the same one, after changing its contents for the view to refresh.
        /// </summary>
        public List<BsTjItem> lstBsTjItem
        {
            get { return _lstBsTjItem; }
            set
            {
                _lstBsTjItem = value;
                RaisePropertyChanged("lstBsTjItem");
            }

        }

        /// <summary>
        /// Item changes inside the collection notify by themselves. The setter raises on every
        /// assignment, even when the same collection is assigned again.
        /// </summary>
        public ObservableCollection<TjItemRecord> tjItemRecordlist
        {
            get { return _tjItemRecordlist; }
            set { _tjItemRecordlist = value; RaisePropertyChanged("tjItemRecordlist"); }
        }

        /// <summary>
        /// Holds a WebBrowser control instance directly in the view model, rather than data for
        /// one.
        /// </summary>
        private WebBrowser _wbBrower;
        /// <summary>
        /// The setter comes before the getter here, which makes no difference in C#. Assignment is
        /// unconditional and always raises the change event.
        /// </summary>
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
        /// <summary>
        /// Lookup list assigned as a whole. Because there is no guard, reassigning the same list
        /// forces bound controls to reload it.
        /// </summary>
        public List<BsCmmonData> lstCheckType
        {
            get { return _lstCheckType; }
            set { _lstCheckType = value; RaisePropertyChanged("lstCheckType"); }
        }

        /// <summary>
        /// There is no equality check: each assignment raises the event, and item-level changes
        /// come from the collection itself.
        /// </summary>
        public ObservableCollection<TjItemRecordCollection> lstTjItemRecordCollection
        {
            get { return _lstTjItemRecordCollection; }
            set { _lstTjItemRecordCollection = value; RaisePropertyChanged("lstTjItemRecordCollection"); }
        }

        #endregion

        #region 会员卡
        /// <summary>
        /// Backing field for VIPCardID. The property setter below stores any string, including null
        /// or empty, without checking it.
        /// </summary>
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
        /// <summary>
        /// 现病史是否显示打印图标
        /// </summary>
        private bool _isPrintEmr = false;


        /// <summary>
        /// 既往史是否显示打印图标
        /// </summary>
        private bool _isPrintEmr1 = false;

        #endregion
        #region 收费员处理模块
        #region 会员卡充值信息
        /// <summary>
        /// Backing list for lstVipReckoningCharge. It notifies only through the property setter,
        /// never through item changes.
        /// </summary>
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
        /// <summary>
        /// Summary rows assigned as a whole list. The unguarded setter raises every time, so the
        /// same instance can be reassigned after it is edited.
        /// </summary>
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
        /// Starts null, so bound controls show nothing. Code that reads Count or enumerates before
        /// the first assignment would get a NullReferenceException.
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
        /// <summary>
        /// Also starts null and has no equality guard. Reading it before the first assignment must
        /// allow for null.
        /// </summary>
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
        /// <summary>
        /// Another list that starts null and is exposed through an unguarded setter.
        /// </summary>
        public List<uspHisOuPatientQry> lstChargepatientAll
        {
            set
            {
                _lstChargepatientAll = value;
                RaisePropertyChanged("lstChargepatientAll");
            }
            get { return _lstChargepatientAll; }
        }

        /// <summary>
        /// 待收费/已收费病历
        /// </summary>
        private uspHisOuPatientQry _currentPatient;
        /// <summary>
        /// For this model type, == means reference equality unless the type overloads it. Assigning
        /// the same instance again after editing its fields therefore raises no event, and bindings
        /// keep the old field values.
        /// </summary>
        public uspHisOuPatientQry currentPatient
        {
            get
            {
                return _currentPatient;
            }
            set
            {
                if (_currentPatient == value) { return; }
                _currentPatient = value;
                RaisePropertyChanged("currentPatient");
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
        #endregion
        #region 交费debug 
        /// <summary>
        /// 看到和操作在已收费病历中没项目
        /// </summary>
        public Visibility isVisibility
        {
            // The value is the WPF Visibility enum: Collapsed frees layout space, while Hidden
            // keeps the space but draws nothing. The setter raises on every assignment.
            get { return _isVisibility; }
            set { _isVisibility = value; RaisePropertyChanged("isVisibility"); }
        }



        /// <summary>
        /// 获取就诊所有 处置项目、处方项目
        /// </summary>
        List<BsItem> _chargeItem;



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

        #endregion
        #region 基础信息
        /// <summary>
        /// 门诊操作区域选项卡切换标识
        /// </summary>
        public int conTabIndex
        {
            // Plain int with no range check. If it is bound to a TabControl's SelectedIndex, a
            // value outside the tab count selects no tab rather than throwing.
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
        /// <summary>
        /// Private int with no notification, so changes to it stay invisible to bindings.
        /// </summary>
        private int _tjLocationID;

        #endregion
        #region 诊疗记录

        /// <summary>
        /// This collection and the UspOuRecipeDtl collections below share one pattern: no guard,
        /// raise on every assignment, and item edits reported by the collection itself.
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> additionalTreatmentDtl
        {
            get { return _additionalTreatmentDtl; }
            set
            {
                _additionalTreatmentDtl = value;
                RaisePropertyChanged("additionalTreatmentDtl");
            }
        }


        /// <summary>
        /// This is kept as a separate property. Nothing in its setter copies items to or from the
        /// other detail collections, so any link between them has to be kept by whatever code
        /// assigns them.
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> allTreatmentDtl
        {
            get { return _allTreatmentDtl; }
            set
            {
                _allTreatmentDtl = value;
                RaisePropertyChanged("allTreatmentDtl");
            }
        }

        /// <summary>
        /// 诊疗
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> treatmentDtl
        {
            // Unguarded assignment: a new or repeated collection always raises treatmentDtl.
            set { _treatmentDtl = value; RaisePropertyChanged("treatmentDtl"); }
            get { return _treatmentDtl; }
        }

        /// <summary>
        /// Same pattern as treatmentDtl, under its own property name.
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> fujiaTreatmentDtl
        {
            set { _fujiaTreatmentDtl = value; RaisePropertyChanged("fujiaTreatmentDtl"); }
            get { return _fujiaTreatmentDtl; }
        }

        /// <summary>
        /// Same pattern; replacing the collection is the only way this property itself notifies.
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> physiotherapyDtl
        {
            set { _physiotherapyDtl = value; RaisePropertyChanged("physiotherapyDtl"); }
            get { return _physiotherapyDtl; }
        }

        /// <summary>
        /// Same pattern as the other detail collections.
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> checkDtl
        {
            set { _checkDtl = value; RaisePropertyChanged("checkDtl"); }
            get { return _checkDtl; }
        }

        /// <summary>
        /// 中药集合
        /// </summary>
        public ObservableCollection<ChineseHerb> chineseHerbList
        {
            // Unguarded, so every assignment raises chineseHerbList even when the same collection
            // is assigned again.
            get { return _chineseHerbList; }
            set { _chineseHerbList = value; RaisePropertyChanged("chineseHerbList"); }
        }

        /// <summary>
        /// Holds WestHerb rows, the same element type as nutrientHerbList, but in a separate
        /// collection with its own change event.
        /// </summary>
        public ObservableCollection<WestHerb> westernHerbList
        {
            get { return _westernHerbList; }
            set
            {
                _westernHerbList = value;
                RaisePropertyChanged("westernHerbList");
            }
        }

        /// <summary>
        /// Same WestHerb type as westernHerbList. The two properties are independent, and assigning
        /// one never affects the other.
        /// </summary>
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

        /// <summary>
        /// 非药品项目
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> otherItemDtl
        {
            // Same pattern as the other UspOuRecipeDtl collections.
            set { _otherItemDtl = value; RaisePropertyChanged("otherItemDtl"); }
            get { return _otherItemDtl; }
        }

        /// <summary>
        /// 肠内营养
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> nutrientItemDtl
        {
            // Same pattern; no equality check before raising.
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

        /// <summary>
        /// 方剂总数
        /// </summary>
        public int herbIndex
        {
            // Plain int counter with no lower or upper bound. Negative values are accepted as they
            // are.
            set { _herbIndex = value; RaisePropertyChanged("herbIndex"); }
            get { return _herbIndex; }
        }

        /// <summary>
        /// 肠内营养方剂
        /// </summary>
        public int nutrientIndex
        {
            // Unbounded int like herbIndex; every assignment raises nutrientIndex.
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

        /// <summary>
        /// 西药
        /// </summary>
        public int westernHerbIndex
        {
            // Same unguarded int pattern as herbIndex and nutrientIndex.
            set { _westernHerbIndex = value; RaisePropertyChanged("westernHerbIndex"); }
            get { return _westernHerbIndex; }
        }

        /// <summary>
        /// 其他项目总金额
        /// </summary>
        public double otherItemAmount
        {
            // The amounts below come in pairs of a total and a medical-insurance figure. Neither
            // setter computes the other, so callers must assign both of a pair.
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

        /// <summary>
        /// 其他项目医保金额
        /// </summary>
        public double otherAfterAmount
        {
            // Nothing ties this to otherItemAmount. The setter takes any double, including values
            // above the total or below zero.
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

        /// <summary>
        /// 肠内营养总金额
        /// </summary>
        public double nutrientItemAmount
        {
            // Stored as double, so currency sums carry binary rounding; for example, 0.1 plus 0.2
            // gives 0.30000000000000004 unless it is rounded for display.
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

        /// <summary>
        /// 肠内营养医保总金额
        /// </summary>
        public double nutrientAfterAmount
        {
            // This is the insurance half of the nutrient pair and is assigned separately from
            // nutrientItemAmount.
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

        /// <summary>
        /// 附加项目总金额
        /// </summary>
        public double fujAmount
        {
            // Unguarded double: assigning the same amount again still raises fujAmount.
            get { return _fujAmount; }
            set
            {
                _fujAmount = value;
                RaisePropertyChanged("fujAmount");
            }
        }

        /// <summary>
        /// 附加项目医保总金额
        /// </summary>
        public double fujAfterAmount
        {
            // This is the insurance half of the fuj pair, independent of fujAmount.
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

        /// <summary>
        /// 诊疗项目总金额
        /// </summary>
        public double treAmount
        {
            // Total for treatment items. The setter stores the value as given, with no rounding.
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

        /// <summary>
        /// 诊疗项目医保总金额
        /// </summary>
        public double treAfterAmount
        {
            // This is the insurance half of the treatment pair.
            get { return _treAfterAmount; }
            set
            {
                _treAfterAmount = value;
                RaisePropertyChanged("treAfterAmount");
            }
        }

        /// <summary>
        /// 理疗项目总金额
        /// </summary>
        public double phyAmount
        {
            // Physiotherapy total, stored as given.
            set
            {
                _phyAmount = value;
                RaisePropertyChanged("phyAmount");
            }
            get { return _phyAmount; }
        }

        /// <summary>
        /// 理疗项目医保金额
        /// </summary>
        public double phyAfterAmount
        {
            // This is the insurance half of the physiotherapy pair.
            set
            {
                _phyAfterAmount = value;
                RaisePropertyChanged("phyAfterAmount");
            }
            get { return _phyAfterAmount; }
        }

        /// <summary>
        /// 检查费用总金额
        /// </summary>
        public double ckAmount
        {
            // Examination total, stored as given.
            set
            {
                _ckAmount = value;
                RaisePropertyChanged("ckAmount");
            }
            get { return _ckAmount; }
        }

        /// <summary>
        /// 检查费用医保金额
        /// </summary>
        public double ckAfterAmount
        {
            // This is the insurance half of the examination pair.
            set
            {
                _ckAfterAmount = value;
                RaisePropertyChanged("ckAfterAmount");
            }
            get { return _ckAfterAmount; }
        }

        /// <summary>
        /// 中草药总金额
        /// </summary>
        public double herAmount
        {
            // Herb total, stored as given.
            set
            {
                _herAmount = value;
                RaisePropertyChanged("herAmount");
            }
            get { return _herAmount; }
        }

        /// <summary>
        /// 中草药医保总金额
        /// </summary>
        public double herAfterAmount
        {
            // This is the insurance half of the herb pair.
            set
            {
                _herAfterAmount = value;
                RaisePropertyChanged("herAfterAmount");
            }
            get { return _herAfterAmount; }
        }

        /// <summary>
        /// Backing field for westernAmount. Its default of 0 shows as zero until something is
        /// assigned.
        /// </summary>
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

        /// <summary>
        /// Defaults to 0. The setter accepts any double, so zero or negative heights reach the view
        /// unchanged.
        /// </summary>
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
        /// <summary>
        /// Defaults to 0 with the same lack of range checks as the height.
        /// </summary>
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

        /// <summary>
        /// Backing field for the insurance half of the western-medicine pair.
        /// </summary>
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

        /// <summary>
        /// 是否能点诊疗的选项卡
        /// </summary>
        public bool isTabEnabled
        {
            // A bound flag. Nothing here stops the tab from being reached by other means when it
            // is false.
            get { return _isTabEnabled; }
            set { _isTabEnabled = value; RaisePropertyChanged("isTabEnabled"); }
        }

        #endregion
        #region 加载相关标识
        /// <summary>
        /// 是否加载费用信息
        /// </summary>
        public bool loadingChargeInfo
        {
            // Flag read by the view. Code that sets it must also reset it, because nothing here
            // clears it automatically.
            get { return _loadingChargeInfo; }
            set { _loadingChargeInfo = value; RaisePropertyChanged("loadingChargeInfo"); }
        }

        #endregion
        #region 床位医嘱模块
        /// <summary>
        /// 0：治疗项目  1：处置项目
        /// </summary>
        public int itemsType
        {
            // The setter does not restrict the value to the two listed codes; any int is stored
            // and raised.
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
        /// <summary>
        /// 医生级别
        /// </summary>
        public int docLevel
        {
            // Unchecked int, stored and raised as given.
            set
            {
                _docLevel = value;
                RaisePropertyChanged("docLevel");
            }
            get { return _docLevel; }
        }
        /// <summary>
        /// Public field that backs verifyTabIndex. Writing to it directly skips the setter, so no
        /// change event fires and bound controls keep the old value.
        /// </summary>
        public int _verifyTabIndex = 0;
        /// <summary>
        /// 病历书写页签是否修改
        /// </summary>
        public int verifyTabIndex
        {
            // Going through this property, rather than the public field above, is what notifies
            // the view.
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


        /// <summary>
        /// 当前收费项目
        /// </summary>
        public List<ItemsTreeNodeTempate> curItemsTreeNode
        {
            // A List, so tree nodes added in place stay invisible until the list is assigned
            // again.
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


        /// <summary>
        /// 会员 医嘱类型——医嘱对象
        /// </summary>
        public List<VipReckoningCharge> vipItemList
        {
            // Unguarded List property; reassign after editing to refresh bindings.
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

        #endregion
        #region 诊疗记录
        /// <summary>
        /// Each entry pairs an int key with display text. The key is the value stored elsewhere,
        /// and the text is what a list control can show.
        /// </summary>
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
        /// Same int/text pair shape as fireList.
        /// </summary>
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
        /// Same int/text pair shape as fireList.
        /// </summary>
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
        public List<KeyValuePair<int, string>> lstSamlingType
        {
            // Same int/text pair shape; duplicate keys are not prevented by List.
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
        public List<BsUsage> lstBsUsage
        {
            // Lookup list replaced as a whole, with no guard.
            get { return _lstBsUsage; }
            set { _lstBsUsage = value; RaisePropertyChanged("lstBsUsage"); }
        }

        /// <summary>
        /// 医嘱计量单位
        /// </summary>
        public List<BsUnit> lstBsUnit
        {
            // Lookup list replaced as a whole, with no guard.
            get { return _lstBsUnit; }
            set { _lstBsUnit = value; RaisePropertyChanged("lstBsUnit"); }
        }



        /// <summary>
        /// 用药频次
        /// </summary>
        public List<BsFrequency> lstBsFrequency
        {
            // Lookup list replaced as a whole, with no guard.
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
            // often, onally and never are three separate flags. Setting one does not clear the
            // other two, so any one-of-three choice has to be enforced by the view or by callers.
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
            // Independent of often and never; all three may be true together.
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
        public bool never
        {
            // Independent of often and onally.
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

        /// <summary>
        /// 所有体检建议
        /// </summary>
        public List<TjSuggestion> lstTjSuggestion
        {
            // Unguarded List; reassign after editing.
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
        public string txtUterus
        {
            // Uses this.RaisePropertyChanged, which is the same call as the unqualified form used
            // elsewhere.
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

        /// <summary>
        /// 宫颈输入框的值
        /// </summary>
        public string strCervical1
        {
            // strCervical1 to strCervical3 are three independent strings with identical unguarded
            // setters. Nothing joins or validates them here.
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
        public string strCervical2
        {
            // Second string of the set, stored as given.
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
        public string strCervical3
        {
            // Third string of the set, stored as given.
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
        public string strUterus1
        {
            // strUterus1 to strUterus3 follow the same pattern as the strCervical strings.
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
        public string strUterus2
        {
            // Second string of this set, stored as given.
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
        public string strUterus3
        {
            // Third string of this set, stored as given.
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
        public bool isRun
        {
            // A plain flag. The comment's normal/abnormal meaning rests on whoever sets it.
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
        /// Starts at -1. Bound to a Selector's SelectedIndex, -1 means nothing is selected until a
        /// real index is assigned.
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
        /// Unguarded int; each assignment raises clinicTabIndex.
        /// </summary>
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

        /// <summary>
        /// 临床模式选择的诊断列表
        /// </summary>
        public ObservableCollection<DiagnosisTempate> diagnosisList
        {
            // Replacing the collection raises diagnosisList. Adding diagnoses to the existing one
            // notifies through the collection.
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

        /// <summary>
        /// Changes to fields of the record object are not reported by this setter; only assigning a
        /// record raises medicalRecord.
        /// </summary>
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


        /// <summary>
        /// Unguarded string; empty and null are stored as given.
        /// </summary>
        public string clinicMainInformText
        {
            get { return _clinicMainInformText; }
            set
            {
                _clinicMainInformText = value;

                RaisePropertyChanged("clinicMainInformText");
            }
        }


        /// <summary>
        /// Unguarded string; empty and null are stored as given.
        /// </summary>
        public string clinicPathographyText
        {
            get { return _clinicPathographyText; }
            set
            {
                _clinicPathographyText = value;
                RaisePropertyChanged("clinicPathographyText");
            }
        }


        /// <summary>
        /// Unguarded string; empty and null are stored as given.
        /// </summary>
        public string clinicPhysicalExamText
        {
            get { return _clinicPhysicalExamText; }
            set
            {
                _clinicPhysicalExamText = value;
                RaisePropertyChanged("clinicPhysicalExamText");
            }
        }

        /// <summary>
        /// Single record object. Its own fields notify only if its type does so itself.
        /// </summary>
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

        /// <summary>
        /// A List of records, so reassign it after adding entries for the view to update.
        /// </summary>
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


        /// <summary>
        /// 标识生命体征记录列表是否正在加载
        /// </summary>
        public bool isVSRecordsLoading
        {
            // Loading flag. Whoever sets it to true must set it back to false, including on
            // failure.
            get { return _isVSRecordsLoading; }
            set { _isVSRecordsLoading = value; RaisePropertyChanged("isVSRecordsLoading"); }
        }

        #endregion
        #region 助手
        /// <summary>
        /// Unguarded int with no range check.
        /// </summary>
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
        /// Unguarded: assigning the current index again still raises treatmentTabIndex.
        /// </summary>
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
        /// Unlike treatmentTabIndex, this setter skips equal values, so re-selecting the current
        /// tab index triggers nothing.
        /// </summary>
        public int newTreatmentTabIndex
        {
            get
            {
                return _newTreatmentTabIndex;
            }
            set
            {

                // Returning here before the event avoids a second notification when a binding
                // writes back the same index.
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

        /// <summary>
        /// Backing text for chargeItemName, a query string that may be null or empty.
        /// </summary>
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
        public int cashierIndex
        {
            // Unguarded int; each assignment raises cashierIndex.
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

        #endregion
        #region 处方模块

        /// <summary>
        /// 现病史（首诊病史）
        /// </summary>
        public ObservableCollection<MedicalHistory> lstMedicalHistory
        {
            // Replacing the collection raises lstMedicalHistory; item changes notify through the
            // collection.
            get { return _lstMedicalHistory; }
            set { _lstMedicalHistory = value; RaisePropertyChanged("lstMedicalHistory"); }
        }

        #endregion
        #region 烧单信息
        /// <summary>
        /// chargeItemAll and the lists below are plain fields. Assigning them never notifies the
        /// view, and they are null until set.
        /// </summary>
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
        #endregion
        #region 牙位检查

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

        /// <summary>
        /// Backing object for healthCheckBase; its own field edits are not reported here.
        /// </summary>
        private OuHealthCheckBase _healthCheckBase;

        /// <summary>
        /// Only replacing the object raises healthCheckBase.
        /// </summary>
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

        /// <summary>
        /// Only replacing the object raises auxiliaryCheck.
        /// </summary>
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

        /// <summary>
        /// Only replacing the object raises healthCheckHit.
        /// </summary>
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

        /// <summary>
        /// hospitalizationCourtyard and hospitalizationBed hold the same element type in two
        /// separate collections. Assigning one leaves the other unchanged.
        /// </summary>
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

        /// <summary>
        /// Independent of hospitalizationCourtyard.
        /// </summary>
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

        /// <summary>
        /// Only replacing the object raises healthCheckUse.
        /// </summary>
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

        /// <summary>
        /// Replacing the collection raises useDrugQry; item changes notify through the collection.
        /// </summary>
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

        /// <summary>
        /// Replacing the collection raises antiHistories; item changes notify through the
        /// collection.
        /// </summary>
        public ObservableCollection<OuAntiHistory> antiHistories
        {
            get { return _antiHistories; }
            set
            {
                _antiHistories = value;
                RaisePropertyChanged("antiHistories");
            }
        }


        #endregion

        /// <summary>
        /// Starts null; code reading it must allow for null before it is first filled.
        /// </summary>
        List<BsUser> _locationUsers = null;

        /// <summary>
        /// Private flag with no property, so the view never sees it.
        /// </summary>
        private bool _isLoading = false;

        #region 超声特检



        #endregion
        #region 处理键盘操作的命令
        /// <summary>
        /// 全屏显示或退出
        /// </summary>
        ICommand _fullScreenCommand;

        /// <summary>
        /// The region title says these command slots handle keyboard operations. Each is a separate
        /// ICommand field with no property wrapper, so swapping one in later raises no change
        /// event.
        /// </summary>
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
        /// An Action kept among the command fields. Like them, it is null until assigned.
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
        /// This is a field initializer, so the lambda cannot touch instance members. It uses only
        /// its four arguments and members reached through the UserProfiles type name.
        /// </summary>
        Action<string, List<ReportDataSource>, List<ReportParameter>, IEnumerable> _printReportAction = (fileName, reportDataSourceList, reportParameterList, lst) =>
        {
            // A null or empty parameter list is replaced with a new list. A non-empty list passed
            // by the caller is modified in place, so it gains the two entries added below.
            if (null == reportParameterList || reportParameterList.Count == 0)
            {
                reportParameterList = new List<ReportParameter>();
            }

            // HospitalName and logo are added on every call, in that order, after any parameters
            // the caller supplied.
            reportParameterList.Add(new ReportParameter("HospitalName", UserProfiles.HospitalName));
            // The logo bytes are passed to the report as Base64 text. Convert.ToBase64String
            // throws ArgumentNullException if HospitalLogo is null, so the window never opens in
            // that case.
            reportParameterList.Add(new ReportParameter("logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));

            // DeviceMatch supplies the screen size that the window is fitted to.
            DeviceMatch dc = new DeviceMatch();
            // The report file name, data sources, parameters and the extra enumerable are all
            // passed to PrintViewer unchanged.
            PrintViewer pv = new PrintViewer(fileName, reportDataSourceList, reportParameterList, lst);
            // In WPF an owned window stays above its owner, minimises with it and closes when the
            // owner closes.
            pv.Owner = System.Windows.Application.Current.MainWindow;
            // The window is made 10 units narrower and shorter than the screen; for example, a
            // 1920 by 1080 screen gives a 1910 by 1070 window.
            pv.Width = dc.ScreenWidth - 10;
            pv.Height = dc.ScreenHeight - 10;
            // Show is non-modal, so the delegate returns at once while the viewer stays open.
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
