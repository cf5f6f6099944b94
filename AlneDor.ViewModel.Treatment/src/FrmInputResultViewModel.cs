/*
 * Drives the result-entry screen for department checks on an outpatient visit. It loads the group
 * and child test records for the selected patient and check location, lets the user type or import
 * results, flags out-of-range values, attaches images, and saves, completes, audits, approves or
 * prints them. Patient changes arrive through the event aggregator and reset the bound views.
 * Location and item choices reload records from the business layer into _tjItemRecordList, which
 * every save, audit and approval path checks first. Item choice then regroups those records into
 * TjItemRecordCollectionList, which the save paths flatten back into TjItemRecord rows that are
 * sent with CurrentTjSummary and ResultImageList. The tjLocationID field and ConTabIndex are
 * shared state that decide which records load, which defaults the summary gets and which report
 * prints.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Reporting.WinForms;
using Microsoft.Win32;
using AlneDor.Client.Base;
using AlneDor.Client.CommonActive;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Utilities;
using FileHelper = AlneDor.Config.Common.FileHelper;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// Every command is wired in InitCommand. The constructor then loads plan choices and
    /// subscribes to patient events, so a new instance starts with empty collections and no patient
    /// until a message supplies one.
    /// </summary>
    public class FrmInputResultViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// 是否总检
        /// </summary>
        private bool _isOver;
        /// <summary>
        /// 是否批准
        /// </summary>
        private bool _isApproval;

        /// <summary>
        /// 是否有地点的角色
        /// </summary>
        private bool _isCheckLocation;
        /// <summary>
        /// Child record the user last focused. Result templates and instrument rereads write into
        /// it, and item regrouping sets it to the first child when it is null.
        /// </summary>
        private TjItemRecordEx _selectedTjItemRecordEx;

        private uspHisOuPatientQry _currentPatient;
        private TjSummary _curTjSummary;
        /// <summary>
        /// Bytes of the most recently chosen picture file. SetBitmapImage fills it and
        /// AddTjResultImageSources1 reads it right after, so the two must run in that order.
        /// </summary>
        private byte[] _bytPhoto;

        /// <summary>
        /// 方案对应的仪器接口
        /// </summary>
        private List<TjItemInterface> _itemInterface;

        #endregion
        /// <summary>
        /// Records still waiting for audit for the current location and item, rebuilt by
        /// GetAuditlist. The audit command saves the ones whose IsSelected is set.
        /// </summary>
        private ObservableCollection<TjItemRecord> _noAuditlist = new ObservableCollection<TjItemRecord>();
        public ObservableCollection<TjItemRecord> NoAuditlist
        {
            get { return _noAuditlist; }
            set { SetProperty(ref _noAuditlist, value); }
        }

        /// <summary>
        /// Every summary record from the last seven days for the user's location, as loaded by
        /// GetAuditlist before it splits them into the two observable lists.
        /// </summary>
        private List<TjItemRecord> auditlist = new List<TjItemRecord>();
        public List<TjItemRecord> Auditlist
        {
            get { return auditlist; }
            set { SetProperty(ref auditlist, value); }
        }
        /// <summary>
        /// Audited records for the current location and item. The cancel-audit command reverts the
        /// selected ones.
        /// </summary>
        private ObservableCollection<TjItemRecord> _isAuditlist = new ObservableCollection<TjItemRecord>();
        public ObservableCollection<TjItemRecord> IsAuditlist
        {
            get { return _isAuditlist; }
            set { SetProperty(ref _isAuditlist, value); }
        }

        /// <summary>
        /// 是否总检
        /// </summary>
        public bool IsOver
        {
            // Set from the first record of the chosen group item, or from the summary when all
            // items are shown. ApprovalExecute refuses to approve unless it is true.
            get { return _isOver; }
            set { SetProperty(ref _isOver, value); }
        }
        /// <summary>
        /// 是否批准
        /// </summary>
        public bool IsApproval
        {
            // True when the chosen item is approved or, with all items shown, when no loaded
            // record is unapproved, which includes an empty record list.
            get { return _isApproval; }
            set { SetProperty(ref _isApproval, value); }
        }

        /// <summary>
        /// 是否有地点的角色
        /// </summary>
        public bool IsCheckLocation
        {
            // Recomputed on each reload from the cached location entry: true only when its
            // LocationType equals 2.
            get { return _isCheckLocation; }
            set { SetProperty(ref _isCheckLocation, value); }
        }

        /// <summary>
        /// 当前选项
        /// </summary>
        public TjItemRecordEx SelectedTjItemRecordEx
        {
            get { return _selectedTjItemRecordEx; }
            set { SetProperty(ref _selectedTjItemRecordEx, value); }
        }


        /// <summary>
        /// 当前选择病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            // Most record flows read its ID, PatId, Age and Sex without a null check, so they
            // expect a patient to be selected first. The loaded handler removes the view when it
            // is null.
            get { return _currentPatient; }
            set { SetProperty(ref _currentPatient, value); }
        }




        /// <summary>
        /// 总检
        /// </summary>
        private TjSummary _tjSummary = new TjSummary();

        public TjSummary CurrentTjSummary
        {
            // Summary shown and saved for the current visit and location. Its ItemID selects one
            // group item, with 0 meaning all. Reloads read that ItemID before replacing the
            // object, so the choice carries over.
            get { return _tjSummary; }
            set { SetProperty(ref _tjSummary, value); }
        }

        /// <summary>
        /// 当前总检
        /// </summary>
        public TjSummary currentTjSummary
        {
            // Assigned on each reload to the same summary object that CurrentTjSummary receives
            // afterwards.
            get { return _curTjSummary; }
            set { SetProperty(ref _curTjSummary, value); }
        }

        public byte[] BytPhoto
        {
            get { return _bytPhoto; }
            set { SetProperty(ref _bytPhoto, value); }
        }

        /// <summary>
        /// 是否遗传病
        /// </summary>
        private List<TjDisease> _tjDiseaseList = new List<TjDisease>();

        /// <summary>
        /// 是否遗传病
        /// </summary>
        public List<TjDisease> TjDiseaseList
        {
            // Diseases added from flagged suggestions. The list is passed with every
            // SaveTjItemResult call, alongside the records and the summary.
            get { return _tjDiseaseList; }
            set { SetProperty(ref _tjDiseaseList, value); }
        }


        /// <summary>
        /// 检测项目记录集合
        /// </summary>
        private ObservableCollection<TjItemRecordCollection> _tjItemRecordCollectionList = new ObservableCollection<TjItemRecordCollection>();

        /// <summary>
        /// 检测项目记录集合
        /// </summary>
        public ObservableCollection<TjItemRecordCollection> TjItemRecordCollectionList
        {
            // One entry per displayed group item, each holding its child records and attached
            // images. The save, approval, comment, import and image commands all walk this list.
            get { return _tjItemRecordCollectionList; }
            set { SetProperty(ref _tjItemRecordCollectionList, value); }
        }

        /// <summary>
        /// 图片集合
        /// </summary>
        private List<TjResultImage> _resultImageList = new List<TjResultImage>();

        /// <summary>
        /// 图片集合
        /// </summary>
        public List<TjResultImage> ResultImageList
        {
            // Rebuilt by the save and complete paths from each group's LstImageSource1 just before
            // SaveTjItemResult. The cancel-completion path sends it empty.
            get { return _resultImageList; }
            set { SetProperty(ref _resultImageList, value); }
        }

        /// <summary>
        /// 组合项目集合
        /// </summary>
        private ObservableCollection<uspTjItemRecord> _tjItemObservableCollection = new ObservableCollection<uspTjItemRecord>();

        /// <summary>
        /// 组合项目集合
        /// </summary>
        public ObservableCollection<uspTjItemRecord> TjItemObservableCollection
        {
            // Group items offered in the item selector, plus a trailing entry with ItemId 0 that
            // IsNTjSummaryItemIdGreater0 treats as all items.
            get { return _tjItemObservableCollection; }
            set { SetProperty(ref _tjItemObservableCollection, value); }
        }


        /// <summary>
        /// Commands bound from the view. InitCommand assigns each one to a private handler that
        /// receives the raw command parameter and checks its type itself.
        /// </summary>
        public ICommand BtnInputCommand { get; private set; }
        public ICommand ItemLstSelectionChangedCommand { get; private set; }

        public ICommand TjItemResultTmpDoubleClickCommand { get; private set; }

        public ICommand TjSuggestionDoubleClickCommand { get; private set; }
        public ICommand BtnSaveCommand { get; private set; }

        public ICommand BtnCompleteCommand { get; private set; }

        public ICommand BtnDeleteSummaryCommand { get; private set; }

        public ICommand UCLoadedCommand { get; private set; }
        public ICommand UCUnLoadedCommand { get; private set; }
        public ICommand TxtTjItemResultChangedCommand { get; private set; }
        public ICommand BCBTjLocationSelectionChangedCommand { get; private set; }
        public ICommand BtnPrintCommand { get; private set; }
        public ICommand BtnPictureOpenFileDialogClickCommand { get; private set; }
        public ICommand LstImageMouseDoubleClickCommand { get; private set; }
        public ICommand BtnDeleteImageCommand { get; private set; }
        public ICommand CmbTjItemSelectCommand { get; private set; }
        public ICommand BtnAuditlistCommand { get; private set; }
        public ICommand BtnNoAuditlistCommand { get; private set; }
        public ICommand DrgSelectValueClickCommand { get; private set; }
        public ICommand BtnApprovalCommand { get; private set; }//批准
        public ICommand BtnStressCurrentCommand { get; private set; }//重读
        public ICommand BtnCommentsCommand { get; private set; }
        public ICommand CmbTjPlanSelectCommand { get; private set; }

        /// <summary>
        /// Commands are created first, then data, then subscriptions. A patient delivered while
        /// SubscribeInit runs therefore resets collections that Init has already created.
        /// </summary>
        public FrmInputResultViewModel()
        {
            InitCommand();

            Init();
            SubscribeInit();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            UCLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlLoadedExecute(parameter);
            });

            UCUnLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlUnLoadedExecute(parameter);
            });

            ItemLstSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                ItemSelectionChanged(obj);
            });

            TjItemResultTmpDoubleClickCommand = new ViewModelCommand(obj =>
            {
                TjItemResultTmpDoubleClick(obj);
            });

            TjSuggestionDoubleClickCommand = new ViewModelCommand(obj =>
            {
                TjSuggestionDoubleClick(obj);
            });

            BtnSaveCommand = new ViewModelCommand(obj =>
            {
                Save();
            });

            BtnCompleteCommand = new ViewModelCommand(obj =>
            {
                CompleteExcute();
            });

            BtnDeleteSummaryCommand = new ViewModelCommand(obj =>
            {
                DeleteSummary();
            });

            TxtTjItemResultChangedCommand = new ViewModelCommand(obj =>
            {
                TjItemResultChanged(obj);
            });

            BCBTjLocationSelectionChangedCommand = new ViewModelCommand(obj =>
            {
                TjLocationSelectionChangedExcute(obj);
            });

            BtnInputCommand = new ViewModelCommand(obj =>
            {
                InputExcute();
            });

            BtnPrintCommand = new ViewModelCommand(obj =>
            {
                ButtonPrintExcute();
            });
            BtnPictureOpenFileDialogClickCommand = new ViewModelCommand((parameter) =>
            {
                PictureOpenFileDialogClickExecute(parameter);
            });

            LstImageMouseDoubleClickCommand = new ViewModelCommand((parameter) =>
            {
                ImageMouseDoubleClickExecute(parameter);
            });

            BtnDeleteImageCommand = new ViewModelCommand((parameter) =>
            {
                DeleteImageExecute(parameter);
            });

            CmbTjItemSelectCommand = new ViewModelCommand((parameter) =>
            {
                TjItemSelectExecute(parameter);
            });

            BtnAuditlistCommand = new ViewModelCommand((parameter) =>
            {
                AuditlistExecute(parameter);
            });
            BtnNoAuditlistCommand = new ViewModelCommand((parameter) =>
            {
                NoAuditlistExecute(parameter);
            });
            DrgSelectValueClickCommand = new ViewModelCommand((parameter) =>
            {
                SelectValueClickExecute(parameter);
            });

            BtnApprovalCommand = new ViewModelCommand((parameter) =>
            {
                ApprovalExecute(parameter);
            });

            BtnStressCurrentCommand = new ViewModelCommand((parameter) =>
            {
                StressCurrentExecute(parameter);
            });

            // This command passes the handler directly. TjPlanSelect ignores any parameter that is
            // not an int.
            CmbTjPlanSelectCommand = new ViewModelCommand(TjPlanSelect);

            BtnCommentsCommand = new ViewModelCommand((parameter) =>
            {
                BtnCommentsExecute(parameter);
            });

        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void Init()
        {
            CurrentTjSummary = new TjSummary();
            TjItemObservableCollection = new ObservableCollection<uspTjItemRecord>();
            TjItemRecordCollectionList = new ObservableCollection<TjItemRecordCollection>();
            List<TjPlan> tjPlanList = DBClientService.GetAllList<TjPlan>();
            // The plan list gets a leading placeholder with Code -1 and an empty name, so the
            // selector can show no plan chosen.
            tjPlanList.Insert(0, new TjPlan() { Code = -1, Name = string.Empty });
            TjPlanList = tjPlanList;
        }

        /// <summary>
        /// 订阅事件
        /// </summary>
        private void SubscribeInit()
        {
            // Shared handler for every source of a patient. Null, or the visit ID already shown,
            // is ignored, so repeated messages keep the data entered. A new patient clears the
            // summary and both record collections.
            Action<uspHisOuPatientQry> selectPatient = ouPatientQry =>
            {
                if (ouPatientQry == null || (CurrentPatient != null && CurrentPatient.ID == ouPatientQry.ID))
                {
                    return;
                }
                CurrentPatient = ouPatientQry;
                GetUspTjItemRecord();
            };
            // 打开时取门诊工作首页当前的病人；没有时取门诊首页选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", selectPatient);
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", p => { if (CurrentPatient == null) selectPatient(p); });
            // The patient is cleared only when the deleted PatId matches. The record collections
            // are left as they are.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", patId =>
            {
                if (CurrentPatient != null && CurrentPatient.PatId == patId)
                {
                    CurrentPatient = null;
                }
            });
            EventAggregatorInstance.Subscribe<string>(this, "FrmTotalInspectionViewModel-今日病人", str =>
            {
                // The current patient is reloaded by ID to pick up changes made elsewhere. Without
                // a selected patient nothing is reloaded.
                if (CurrentPatient == null) return;
                CurrentPatient = OuClinicDiagnosis.GetOuPatientQry(CurrentPatient.ID);
            });
            // Uses the same handler as the initial request, so this instance also reacts to its
            // own selection messages. SelectValueClickExecute sets CurrentPatient before it
            // publishes, so the ID check turns that echo into a no-op.
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmInputResultViewModel-当前病人", selectPatient);
        }

        /// <summary>
        /// 加载方案
        /// </summary>
        /// <param name="number">号码</param>
        private void TjPlanSelect(object number)
        {
            // The parameter is the plan number. The instrument interfaces it loads are what
            // InputExcute requires and what FileStringSplit matches against.
            if(!(number is int)) return;
            _itemInterface = DBClientService.GetList<TjItemInterface>("Plan=@0",new object[]{number});
        }


        private void BtnCommentsExecute(object parameter)
        {
            // Builds a commentary for one group from its children's AbnormalTips arrows. The text
            // is appended to the Commentary of that group's entries in the shared list.
            if (parameter == null || !(parameter is TjItemRecordCollection)) return;
            TjItemRecordCollection tjItemRecordCollection = parameter as TjItemRecordCollection;
            string existing = string.Format("{0}","\r\n      本次检测结果显示：");
            List<TjItemRecordEx> lowerReader = new List<TjItemRecordEx>();
            List<TjItemRecordEx> topReader = new List<TjItemRecordEx>();
            // Only single or double up arrows count as high, and only single or double down arrows
            // as low. Any other tip, including an empty one, falls under the closing sentence
            // about the other indicators.
            topReader = tjItemRecordCollection.LstTjItemRecordEx.Where(t => t.AbnormalTips =="↑" || t.AbnormalTips =="↑↑").ToList();
            lowerReader = tjItemRecordCollection.LstTjItemRecordEx.Where(t => t.AbnormalTips == "↓" || t.AbnormalTips == "↓↓").ToList();
            int fractioned = 0;
            // Names are joined with the enumeration comma, with none after the last. For high
            // items A and B the text gains 'A、B' followed by the high-range sentence.
            foreach (var tjItemRecordEx in topReader)
            {
                fractioned += 1;
                if (fractioned < topReader.Count)
                {
                    existing = string.Format("{0}{1}、", existing, tjItemRecordEx.ItemName);
                }
                else
                {
                    existing = string.Format("{0}{1}", existing, tjItemRecordEx.ItemName);
                }
            }

            // A range sentence is added only when its list is non-empty. With no high and no low
            // items, the commentary is just the lead-in plus the closing sentence.
            if (topReader.Count > 0)
            {
                existing = string.Format("{0}{1}", existing, "结果偏高，高于客户所在年龄段参考值上限；");
            }
            int lowerReaderCount = 0;
            foreach (var tjItemRecordEx in lowerReader)
            {
                lowerReaderCount += 1;
                if (lowerReaderCount < lowerReader.Count)
                {
                    existing = string.Format("{0}{1}、", existing, tjItemRecordEx.ItemName);
                }
                else
                {
                    existing = string.Format("{0}{1}", existing, tjItemRecordEx.ItemName);
                }
            }

            if (lowerReader.Count > 0)
            {
                existing = string.Format("{0}{1}", existing, "结果偏低，低于客户所在年龄段参考值下限；");
            }

            string commentary = string.Format("{0}{1}", existing, "其他检测指标正常，位于客户所在年龄段参考值范围内。\r\n      本次检测结果和评论仅供参考，请临床医生结合相关临床表现进行综合评估。");

            // Every collection with the same group ItemId is appended to. Because += is used, each
            // click adds another copy of the text.
            foreach (TjItemRecordCollection tjItemRecord in TjItemRecordCollectionList)
            {
                if (tjItemRecord.GroupItem.ItemId == tjItemRecordCollection.GroupItem.ItemId)
                {
                    tjItemRecord.GroupItem.Commentary += commentary;
                }
            }
            // The list is swapped for an empty one and back, so the setter receives a different
            // reference twice and bindings can re-read Commentary that was edited in place.
            var newList = TjItemRecordCollectionList;
            TjItemRecordCollectionList = new ObservableCollection<TjItemRecordCollection>();
            TjItemRecordCollectionList = newList;
        }

        private void StressCurrentExecute(object parameter)
        {
            try
            {
                // A reread needs IsPriceSub and a child-record parameter; otherwise the
                // interface-setup message is shown. Exceptions from the lookup are caught and
                // shown with their message.
                if (IsPriceSub&&parameter is TjItemRecordEx)
                {
                    TjItemRecordEx tjItemRecordEx = AcquiringTjItemRecordEx(parameter);
                    SelectedTjItemRecordEx = tjItemRecordEx;
                }
                else
                    FrmMessageRemind.Show("重读失败！请在诊所信息中设置读取仪器接口信息", "提示");
            }
            catch(Exception exc)
            {
                FrmMessageRemind.Show(string.Format("重读失败！{0}",exc.Message),"提示");
            }
        }
        /// <summary>
        /// Queries today's instrument output for the record's CKMId and sample number, writes the
        /// result into the same object and returns it. With no rows, the record comes back
        /// unchanged.
        /// </summary>
        private static TjItemRecordEx AcquiringTjItemRecordEx(object parameter)
        {
            TjItemRecordEx tjItemRecordEx = parameter as TjItemRecordEx;

            DataTable ckMachineResult = Utils.GetCKMachineResult(tjItemRecordEx.CKMId, tjItemRecordEx.SampleNum.ToString(), DateTime.Now.Date);

            if (ckMachineResult.Rows.Count <= 0)
            {
                return tjItemRecordEx;
            }

            foreach (DataRow dataRow in ckMachineResult.Rows)
            {

                // A row is skipped only when its channel, machine and sample number all differ
                // from the record. A row matching any one of them is applied, and a later applied
                // row overwrites an earlier one.
                if (dataRow["MajorName"].ToString() != tjItemRecordEx.ItemInterfaceChannel && dataRow["MachineID"].ToString() != tjItemRecordEx.CKMId.ToString() && dataRow["SampleNum"].ToString() != tjItemRecordEx.SampleNum.ToString()) continue;
                // Plain decimals such as '-2', '3.' or '.5' pass the pattern. Text such as '<5' or
                // '1e3' does not, and is stored as received.
                bool b = Regex.IsMatch(dataRow["result"].ToString(), @"^[+-]?(\d+[.]?\d*|[.]\d+)$");

                if (b)
                {
                    double n = double.Parse(dataRow["result"].ToString());
                    // Numeric results are rounded to the item's DecimalDigits, with halves rounded
                    // away from zero. For example, '3.14159' with 2 digits becomes '3.14', and
                    // '2.5' with 0 digits becomes '3'.
                    tjItemRecordEx.TjResult = Math.Round(n, tjItemRecordEx.DecimalDigits, MidpointRounding.AwayFromZero).ToString();
                }
                else
                {

                    tjItemRecordEx.TjResult = dataRow["result"].ToString();

                }

            }
            return tjItemRecordEx;
        }
        /// <summary>
        /// 批准
        /// </summary>
        private void ApprovalExecute(object parameter)
        {
            // Approval needs the approval right, loaded records and IsOver set. Every record in
            // every displayed group is rebuilt and stamped with the visit, patient, approval flag
            // and time, then saved in one call.
            if (!GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul.门诊就诊, EnumCanAccesTwoModul.科室分检, EnumAudit.批准维护)) return;

            if (_tjItemRecordList.Count == 0)
            {
                FrmMessageRemind.Show("请选择项目！");
                return;
            }

            if (IsOver)
            {
                //批准
                List<TjItemRecord> tjItemRecordList = new List<TjItemRecord>();
                foreach (TjItemRecordCollection tjItemRecordCollection in TjItemRecordCollectionList)
                {
                    tjItemRecordList.AddRange(GetSaveLstTjItemRecord(tjItemRecordCollection));
                }
                // With no groups displayed, the list stays empty and an empty save is still sent.
                if (tjItemRecordList.Count > 0)
                {
                    tjItemRecordList.Fill("MzRegId", CurrentPatient.ID);
                    tjItemRecordList.Fill("PatID", CurrentPatient.PatId);
                    tjItemRecordList.Fill("IsApproval", true);
                    tjItemRecordList.Fill("IsModify", true);
                    tjItemRecordList.Fill("ApprovalTime", DateTime.Now);
                }
                
                // This path saves through SaveTjItemRecord, so the summary, diseases and images
                // are not passed here.
                ReturnValue returnValue = OuPatientBusiness.SaveTjItemRecord(tjItemRecordList);
                if (returnValue.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("批准成功！");
                    // On success, the audit lists are rebuilt for the summary's ItemID and the
                    // records are reloaded for the tjLocationID field.
                    GetAuditlist(CurrentTjSummary.ItemID);
                    GetTjItemRecord(CurrentPatient.ID, tjLocationID);
                }
                else
                {
                    FrmMessageRemind.Show(returnValue.ErrorMsg);
                }

            }
            else
            {
                FrmMessageRemind.Show("未审核项目请先审核！");
            }
        }

        /// <summary>
        /// Opens the visit behind a clicked audit row. The patient is reloaded by the row's MzRegId
        /// and announced to other views, then records for the current location are loaded with
        /// empty results filtered out.
        /// </summary>
        private void SelectValueClickExecute(object parameter)
        {
            if (parameter == null || !(parameter is TjItemRecord))
                return;
            TjItemRecord Patient = parameter as TjItemRecord;
            CurrentPatient = OuClinicDiagnosis.GetOuPatientQry(Patient.MzRegId);
            EventAggregatorInstance.Publish(CurrentPatient, "FrmInputResultViewModel-当前病人"); //选择的病人
            GetTjItemRecordLstUspTjItemRecord(CurrentPatient.ID, tjLocationID);
        }
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="parameter"></param>
        private void AuditlistExecute(object parameter)
        {
            if (!GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul.门诊就诊, EnumCanAccesTwoModul.科室分检, EnumAudit.批准维护)) return;
            // Only rows ticked in the pending list are audited. Each gets the current user and
            // time, with IsOver and IsModify set, before SaveTjSummary.
            List<TjItemRecord> Auditlist = NoAuditlist.Where(t => t.IsSelected).ToList();
            if(!(Auditlist.Count > 0))
            {
                FrmMessageRemind.Show("请选择要审核的项目！");
                return;
            }
            Auditlist.ForEach(t =>
            {
                t.OperId = UserProfiles.UserID;
                t.OperTime = DateTime.Now;
                t.IsOver = true;
                t.IsModify = true;
            });
            ReturnValue returnValue = OuPatientBusiness.SaveTjSummary(Auditlist);
            IsCancelAudit(returnValue);
        }
        /// <summary>
        /// 取消审核
        /// </summary>
        /// <param name="parameter"></param>
        private void NoAuditlistExecute(object parameter)
        {
            if (!GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul.门诊就诊, EnumCanAccesTwoModul.科室分检, EnumAudit.批准维护)) return;
            // Mirror of the audit command: it works on the audited list and clears IsOver. Both
            // commands hand the outcome to IsCancelAudit.
            List<TjItemRecord> Auditlist = IsAuditlist.Where(t => t.IsSelected)
                .ToList();
            if (!(Auditlist.Count > 0))
            {
                FrmMessageRemind.Show("请选择要审核的项目！");
                return;
            }
            Auditlist.ForEach(t =>
            {
                t.OperId = UserProfiles.UserID;
                t.OperTime = DateTime.Now;
                t.IsOver = false;
                t.IsModify = true;
            });
            ReturnValue returnValue = OuPatientBusiness.SaveTjSummary(Auditlist);
            IsCancelAudit(returnValue);

        }

        /// <summary>
        /// 取消审核判定
        /// </summary>
        /// <param name="returnValue"></param>
        private void IsCancelAudit(ReturnValue returnValue)
        {
            // Used by audit and cancel alike. On success both lists and the records are reloaded;
            // otherwise the business layer's ErrorMsg is shown.
            if (returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("取消审核成功！");
                GetAuditlist(CurrentTjSummary.ItemID);
                GetTjItemRecord(CurrentPatient.ID, tjLocationID);
            }
            else
            {
                FrmMessageRemind.Show(returnValue.ErrorMsg);
            }
        }

        /// <summary>
        /// 数据导入
        /// </summary>
        private void InputExcute()
        {
            // Import needs a plan chosen first, because FileStringSplit iterates _itemInterface.
            if (_itemInterface == null)
            {
                FrmMessageRemind.Show("请选择方案！", "提示");
                return;
            }
            FileRead();
        }
        /// <summary>
        /// TXT 文件读取
        /// </summary>
        private void FileRead()
        {
            // Reads the chosen text file line by line. Reading stops at the first empty line or at
            // end of file, so content after a blank line is not imported.
            using (StreamReader sr = FileHelper.ReadTextFile("检验检查"))
            {
                string line = sr.ReadLine();
                while (!string.IsNullOrEmpty(line))
                {
                    // Each line must contain a pipe. Any failure inside FileStringSplit, such as a
                    // line with too few fields, is rethrown as the same format exception, which
                    // ends the import with earlier lines already applied.
                    if (line.IndexOf("|") == -1)
                    {
                        throw new Exception("导入内容格式不正确，请检查！");
                    }
                    string[] temp = line.Split('|');
                    if (temp.Length == 0)
                    {
                        throw new Exception("导入内容格式不正确，请检查！");
                    }
                    try
                    {
                        FileStringSplit(temp);
                    }
                    catch
                    {
                        throw new Exception("导入内容格式不正确，请检查！");
                    }
                    line = sr.ReadLine();
                }
            }

        }
        /// <summary>
        /// 以R和2开头存储，文件字符串的分离
        /// </summary>
        /// <param name="stringArr"></param>
        private void FileStringSplit(string[] stringArr)
        {
            // Only lines whose first two fields are 'R' and '2' carry results; others are skipped.
            // The third field is split on '^' and must give six parts, and the sixth part is
            // compared with the channel code.
            if (stringArr[0] != "R" || stringArr[1] != "2")
            {
                return;
            }
            foreach (var ckerm in TjItemRecordCollectionList)
            {
                foreach (var tjItemRecordEx in ckerm.LstTjItemRecordEx)
                {
                    foreach (var itemInterface in _itemInterface)
                    {
                        if(string.IsNullOrEmpty(itemInterface.ItemInterface))
                        {
                            continue;
                        }
                        string[] arry = stringArr[2].Split(new char[] { '^' });
                        if (arry.Length != 6) continue;
                        string str;
                        // The channel to match is the interface code trimmed, with SelectPat
                        // appended when it is non-zero. For example, code ' ABC ' with SelectPat 3
                        // must match 'ABC3'.
                        if (SelectPat == 0)
                        {
                            str = itemInterface.ItemInterface.Trim().ToString();
                        }
                        else
                        {
                            str = itemInterface.ItemInterface.Trim().ToString() + SelectPat.ToString();
                        }
                        // A match also needs the child's ItemCode to equal the interface's
                        // TjItemCode. The fourth field then becomes the result, with 'Max' written
                        // as '100' and '>Max' written as '>100'.
                        if (arry[5] == str && tjItemRecordEx.ItemCode == itemInterface.TjItemCode)
                        {
                            tjItemRecordEx.TjResult = (stringArr[3] == "Max") ? "100" :
                                                        (stringArr[3] == ">Max") ? ">100" : stringArr[3];
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        private void ButtonPrintExcute()
        {
            // Results for the visit and location are fetched with the patient's age and sex. They
            // are narrowed to group rows of the chosen item, or to all group rows when ItemID is
            // 0, and nothing prints when none remain.
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
                return;
            }
            List<uspTjItemRecordResult> result = OuPatientBusiness.GetTjItemRecordResultBY(CurrentPatient.ID, CurrentPatient.Age, CurrentPatient.Sex, tjLocationID);
            List<uspTjItemRecordResult> Results = new List<uspTjItemRecordResult>();
            if (CurrentTjSummary.ItemID > 0)
            {
                Results = result.FindAll(t => t.IsGroup && t.GroupItemID == CurrentTjSummary.ItemID);
            }
            else
            {
                Results = result.FindAll(t => t.IsGroup);
            }
            if (Results.Count == 0)
            {
                return;
            }
            List<ReportParameter> ReportParameterList = SetReportParameterValue();
            if (Results.Count > 0)
            {
                // Collection and receipt times come from the recipe detail of the first result.
                // They are added only when that detail exists.
                OuRecipeDtl OuRecipeDtl = DBClientService.GetModelByID<OuRecipeDtl>(Results[0].OuRecipeDtlID);
                if (OuRecipeDtl != null)
                {
                    ReportParameterList.Add(new ReportParameter("AcquisitionTime", OuRecipeDtl.AcquisitionTime.ToString()));
                    ReportParameterList.Add(new ReportParameter("ReceiveTime", OuRecipeDtl.ReceiveTime.ToString()));
                }
            }
            PrintTjItemRecordResult(Results, ReportParameterList);
        }
        /// <summary>
        /// 打印预览
        /// </summary>
        /// <param name="recordResult">recordResult</param>
        /// <param name="ReportParameterList">ReportParameterList</param>
        private void PrintTjItemRecordResult(List<uspTjItemRecordResult> recordResult, List<ReportParameter> ReportParameterList)
        {
            // The report depends on the active tab. An index outside 0 to 4 prints nothing.
            switch (ConTabIndex)
            {
                case 0://中检
                    ReportHelper.PrintPreview("InterimTestReport", recordResult, ReportParameterList);
                    break;
                case 1://特检
                    // Tab 1 adds the visit's stored images as a sub-report data source.
                    List<TjResultImage> tjrt = PrintGetTjResultImage();
                    List<ReportDataSource> rds = new List<ReportDataSource>();
                    rds.Add(new ReportDataSource("SubTjImageReport", tjrt));
                    ReportHelper.PrintPreview("SpecialTestReport", recordResult, rds, ReportParameterList);
                    break;
                case 2://易感基因检测
                    List<ReportDataSource> rdsEfees = new List<ReportDataSource>();
                    rdsEfees.Add(new ReportDataSource("TjIntolerance", recordResult));
                    // Tab 2 gets two data sources: every result, and only the results whose
                    // TjResultLevel is above 0.
                    List<uspTjItemRecordResult> PrintRecord = recordResult.Where(t => t.TjResultLevel > 0).ToList();
                    rdsEfees.Add(new ReportDataSource("tjseef", PrintRecord));
                    ReportHelper.PrintPreview("TjIntolerance", rdsEfees, (System.Collections.IEnumerable)null, ReportParameterList);
                    break;
                case 3://TjSList
                    ReportHelper.PrintPreview("TjSortingResultReport", recordResult, ReportParameterList);
                    break;
                case 4://拷贝
                    ReportHelper.PrintPreview("InterimTestReportCopy", recordResult, ReportParameterList);
                    break;
            }
        }


        /// <summary>
        /// 设置报表参数值
        /// </summary>
        private List<ReportParameter> SetReportParameterValue()
        {
            // Values come from CurrentPatient and the session location. A null VIP card number or
            // mobile number becomes an empty string.
            List<ReportParameter> reportParameterList = new List<ReportParameter>();
            reportParameterList.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));//检测号
            reportParameterList.Add(new ReportParameter("PatientName", CurrentPatient.PatientName));//姓名
            reportParameterList.Add(new ReportParameter("AgeString", CurrentPatient.Age.ToString()));//年龄
            reportParameterList.Add(new ReportParameter("Sex", CurrentPatient.Sex));//性别
            reportParameterList.Add(new ReportParameter("LocationName", UserProfiles.LocationName));//机构名称
            reportParameterList.Add(new ReportParameter("RegTime", CurrentPatient.RegTime.ToString()));//日期
            reportParameterList.Add(new ReportParameter("VipCardID", CurrentPatient.VipCardNo == null ? string.Empty : CurrentPatient.VipCardNo.ToString()));//VIP卡
            reportParameterList.Add(new ReportParameter("Mobile", CurrentPatient.Mobile == null ? string.Empty : CurrentPatient.Mobile.ToString()));//手机
            return reportParameterList;
        }
        /// <summary>
        /// Loads every image stored for the visit and writes each image's bytes as Base64 into
        /// ImgName for the report. Records with no image bytes are left as loaded.
        /// </summary>
        private List<TjResultImage> PrintGetTjResultImage()
        {
            List<TjResultImage> tjResultImages = DBClientService.GetList<TjResultImage>("MzRegId=@0", new object[] { CurrentPatient.ID });
            if (tjResultImages.Count > 0)
            {
                foreach (var tjri in tjResultImages)
                {
                    TjResultImageSource ind = new TjResultImageSource();
                    if (tjri.Image == null)
                    {
                        continue;
                    }
                    tjri.ImgName = Convert.ToBase64String(tjri.Image);
                    ind.BitmapImageSource = AlneDor.Config.Common.FileHelper.ByteArrayToBitmapImage(tjri.Image);
                }    
            }
            return tjResultImages;
        }
        /// <summary>
        /// 切换分检地点
        /// </summary>
        /// <param name="parameter"></param>
        private void TjLocationSelectionChangedExcute(object parameter)
        {
            // Ignored until the summary carries a non-zero location. The choice is kept in
            // tjLocationID, which the later reloads, audit refreshes and printing reuse.
            if (CurrentTjSummary == null || CurrentTjSummary.TjLocationID == 0)
            {
                return;
            }
            IsEnabledSelect = true;//加载科室成功允许选择项目
            tjLocationID = CurrentTjSummary.TjLocationID;
            GetTjItemRecordLstUspTjItemRecord(CurrentPatient.ID, tjLocationID);
        }


        /// <summary>
        /// 获取项目信息,uspTjItemRecord 是否备份数据库
        /// </summary>
        /// <param name="mzRegID">门诊就诊ID</param>
        /// <param name="tjLocationID">分检地点ID</param>
        private bool GetTjItemRecordLstUspTjItemRecord(int mzRegID, int tjLocationID)
        {
            // Server time is read once so that every group item without an operation time gets the
            // same stamp.
            DateTime presentDateTime = DBClientService.GetServerTime();
            // A zero location falls back to the user's default and clears the displayed groups.
            // The parameter shadows the field, so the tjLocationID field is not changed here.
            if (tjLocationID == 0)
            {
                tjLocationID = UserProfiles.TjLocationID;
                TjItemRecordCollectionList.Clear();
            }
            TjItemObservableCollection = new ObservableCollection<uspTjItemRecord>();
            IsCheckLocation = UtilsLocCache.GetCacheByID<BsTjLocation>(tjLocationID).LocationType == 2;
            // The stored summary for this visit and location is used when present. Otherwise a new
            // one is created with CAnalysis set to empty, which the Trim in VerifyTjSummary relies
            // on.
            TjSummary currentTjSummary = DBClientService.GetList<TjSummary>("MzRegID= @0 and TjLocationID= @1", new object[] { mzRegID, tjLocationID })
                                        .FirstOrDefault();
            if (currentTjSummary == null)
            {
                currentTjSummary = new TjSummary() { TjLocationID = tjLocationID, CAnalysis = string.Empty };
            }
            this.currentTjSummary = currentTjSummary;

            List<uspTjItemRecord> uspTjItemRecordList = OuPatientBusiness.GetTjItemRecordByLocationIDAndMzRegID(tjLocationID, mzRegID, CurrentPatient.Age, CurrentPatient.Sex);
            //过滤检测结果为空的检测项目
            uspTjItemRecordList = uspTjItemRecordList.FindAll(t => !string.IsNullOrWhiteSpace(t.TjResult));
            // Only records with a non-blank result are kept here, unlike GetTjItemRecord, which
            // keeps them all. This filtered list becomes _tjItemRecordList.
            _tjItemRecordList = uspTjItemRecordList;

            ReadSqlData(uspTjItemRecordList);
            VerifyTjSummary(mzRegID, tjLocationID, presentDateTime, currentTjSummary, uspTjItemRecordList);

            // A trailing entry with ItemId 0 and an empty name is added.
            // IsNTjSummaryItemIdGreater0 treats ItemID 0 as all items.
            TjItemObservableCollection.Add(new uspTjItemRecord() { ItemId = 0, ItemName = string.Empty });
            return true;
        }

        /// <summary>
        /// 核实检测总况
        /// </summary>
        /// <param name="mzRegID">门诊就诊ID</param>
        /// <param name="tjLocationID">分检地点ID</param>
        /// <param name="presentDateTime">当前时间</param>
        /// <param name="currentTjSummary">检测总况</param>
        /// <param name="uspTjItemRecordList">结果源数据</param>
        private void VerifyTjSummary(int mzRegID, int tjLocationID, DateTime presentDateTime, TjSummary currentTjSummary, List<uspTjItemRecord> uspTjItemRecordList)
        {
            // Fills gaps in the summary: the current user as doctor, the given location and visit,
            // and the ItemID of the summary shown before.
            if (currentTjSummary.DoctorId == 0)
            {
                currentTjSummary.DoctorId = UserProfiles.UserID;
            }
            if (currentTjSummary.TjLocationID == 0)
            {
                currentTjSummary.TjLocationID = tjLocationID;
            }
            if (currentTjSummary.MzRegId == 0)
            {
                currentTjSummary.MzRegId = mzRegID;
            }
            // CurrentTjSummary still holds the old summary at this point, so this carries the
            // selected item across the reload. It must be read before the assignment below
            // replaces it.
            if (CurrentTjSummary.ItemID != 0)
            {
                currentTjSummary.ItemID = CurrentTjSummary.ItemID;
            }
            // On tab 1, an empty analysis is prefilled with a fixed paragraph about three measured
            // levels being in range.
            if (ConTabIndex == 1 && string.IsNullOrEmpty(currentTjSummary.CAnalysis.Trim()))
            {
                currentTjSummary.CAnalysis = string.Format("{0}", "    本次检测结果显示维生素A的水平位于成人参考范围之内，说明维生素A的水平正常。\r\n    本次检测显示维生素E的水平位于成人参考范围之内，说明维生素E的水平正常。\r\n    本次检测显示辅助酶Q10的水平位于成人参考范围之内，说明辅助酶Q10的水平正常。\r\n    详细的检测结果、说明、评论及常见问答请查阅每一个检测项目的检测结果表。");
            }
            CurrentTjSummary = currentTjSummary;

            // The selector lists only group records, and any of them without an operation time
            // gets the server time.
            TjItemObservableCollection = uspTjItemRecordList.FindAll(t => t.IsGroup).ToObservableCollection();
            foreach (uspTjItemRecord item in TjItemObservableCollection)
            {
                if (item.OperTime == DateTime.MinValue)
                {
                    item.OperTime = presentDateTime;
                }
            }
        }
        /// <summary>
        /// 导入数据源
        /// </summary>
        private void ReadSqlData(List<uspTjItemRecord> uspTjItemRecordList)
        {
            // Skipped when IsPriceSub is false. On success, _tjItemRecordList is replaced by the
            // DeepClone result, keeping it apart from the list the caller then feeds to the
            // selector. An exception is shown and leaves the field as it was.
            if (!IsPriceSub)
                return;

            try
            {

                List<uspTjItemRecord> collection = _tjItemRecordList.Where(t => t.IsGroup && !t.SendStatus).ToList();
                foreach (uspTjItemRecord tjItemRecord in collection)
                {
                    List<BsTjItem> bsTjItemList = SystemMaintenance.GetBsTjGroupByCodetj(tjItemRecord.ItemCode).FindAll(t => t.IsActive && t.LocationId == UserProfiles.LocationID);
                    List<uspTjItemRecord> uspTjItemRecords = uspTjItemRecordList.FindAll(t => t.SampleNum == tjItemRecord.SampleNum && t.CKMId == tjItemRecord.CKMId && !t.SendStatus);
                }
                _tjItemRecordList = _tjItemRecordList.DeepClone() as List<uspTjItemRecord>;

            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show(ex.Message);
            }

        }


        /// <summary>
        /// 项目结果值修改事件
        /// </summary>
        /// <param name="parameter">TjItemRecordEx</param>
        private void TjItemResultChanged(object parameter)
        {
            // Runs on each result edit. The record becomes selected and its tip is cleared, so
            // only items of DataType 'N' whose result parses as a number get a new tip.
            if (!(parameter is TjItemRecordEx)) return;
            TjItemRecordEx tjItemRecordEx = parameter as TjItemRecordEx;
            SelectedTjItemRecordEx = tjItemRecordEx;
            tjItemRecordEx.AbnormalTips = string.Empty;
            if (tjItemRecordEx.DataType != "N") return;
            TjItemRecordExDataTypeEqualN(tjItemRecordEx);
        }

        private static void TjItemRecordExDataTypeEqualN(TjItemRecordEx tjItemRecordEx)
        {
            const string REFERTYPEX_Y = "X-Y";
            const string REFERTYPE_LESS_X = ">X";
            const string REFERTYPE_GREATERY = "<Y";

            // The reference type and tip texts come from the item definition looked up by code,
            // while the limits compared come from the record. Unknown items, other reference types
            // and results that do not parse leave the tip empty.
            BsTjItem bsTjItem = DBClientService.GetList<BsTjItem>(string.Format("Code=@0"), new object[] { tjItemRecordEx.ItemCode })
            .FirstOrDefault();
            if (bsTjItem == null || bsTjItem.ID == 0) return;
            if (bsTjItem.ReferType != REFERTYPEX_Y && bsTjItem.ReferType != REFERTYPE_LESS_X && bsTjItem.ReferType != REFERTYPE_GREATERY) return;
            double number = 0;
            if (!double.TryParse(tjItemRecordEx.TjResult.Trim(), out number)) return;
            if (bsTjItem.ReferType == REFERTYPEX_Y)//X-Y
            {
                TjItemRecordExReferTypeEqualX_Y(tjItemRecordEx, bsTjItem, number);
                return;
            }
            if (bsTjItem.ReferType == REFERTYPE_LESS_X)//>X
            {
                TjItemRecordExReferTypeGreaterX(tjItemRecordEx, bsTjItem, number);
                return;
            }
            if (bsTjItem.ReferType == REFERTYPE_GREATERY)//<Y
            {
                TjItemRecordExReferTypeLessY(tjItemRecordEx, bsTjItem, number);
                return;
            }
        }

        /// <summary>
        /// Handles '&lt;Y' items. The tip text comes from bsTjItem, while every limit is read from
        /// the record.
        /// </summary>
        private static void TjItemRecordExReferTypeLessY(TjItemRecordEx tjItemRecordEx, BsTjItem bsTjItem, double number)
        {
            if (number > tjItemRecordEx.ReferTopLimit) return;
            if (number < tjItemRecordEx.VeryTopLimit && tjItemRecordEx.VeryTopLimit != 0)
            {
                tjItemRecordEx.AbnormalTips = bsTjItem.VeryTopTips;
            }
            else if (tjItemRecordEx.ReferLowerLimit != 0)
            {
                tjItemRecordEx.AbnormalTips = bsTjItem.HigherTips;
            }
        }

        /// <summary>
        /// Handles '&gt;X' items. The tip text comes from bsTjItem, while every limit is read from
        /// the record.
        /// </summary>
        private static void TjItemRecordExReferTypeGreaterX(TjItemRecordEx tjItemRecordEx, BsTjItem bsTjItem, double number)
        {
            if (number < tjItemRecordEx.ReferLowerLimit)
            {
                return;
            }
            if (number > tjItemRecordEx.VeryLowLimit && tjItemRecordEx.VeryLowLimit != 0)
            {
                tjItemRecordEx.AbnormalTips = bsTjItem.VeryLowTips;
            }
            else if (tjItemRecordEx.ReferLowerLimit != 0)
            {
                tjItemRecordEx.AbnormalTips = bsTjItem.LowerTips;
            }
        }



        /// <summary>
        /// Example with ReferLowerLimit 3.5, ReferTopLimit 5.5, VeryLowLimit 2 and VeryTopLimit 8:
        /// 1.8 gets VeryLowTips, 3.0 gets LowerTips, 4.0 gets no tip, 6.0 gets HigherTips and 9.0
        /// gets VeryTopTips.
        /// </summary>
        private static void TjItemRecordExReferTypeEqualX_Y(TjItemRecordEx tjItemRecordEx, BsTjItem bsTjItem, double number)
        {
            if (number < tjItemRecordEx.ReferLowerLimit)
            {
                // A VeryLowLimit of 0 disables the very-low tier. A ReferLowerLimit of 0 leaves
                // values below it without a tip; the top side follows the same rule with its own
                // limits.
                if (number < tjItemRecordEx.VeryLowLimit && tjItemRecordEx.VeryLowLimit != 0)
                {
                    tjItemRecordEx.AbnormalTips = bsTjItem.VeryLowTips;
                }
                else if (tjItemRecordEx.ReferLowerLimit != 0)
                {
                    tjItemRecordEx.AbnormalTips = bsTjItem.LowerTips;
                }
                return;
            }
            if (number > tjItemRecordEx.ReferTopLimit)
            {
                if (number > tjItemRecordEx.VeryTopLimit && tjItemRecordEx.VeryTopLimit != 0)
                {
                    tjItemRecordEx.AbnormalTips = bsTjItem.VeryTopTips;
                }
                else if (tjItemRecordEx.ReferTopLimit != 0)
                {
                    tjItemRecordEx.AbnormalTips = bsTjItem.HigherTips;
                }
            }
        }

        /// <summary>
        /// UserControl加载事件
        /// 未选择病人，则删除当前界面
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {
            // With no patient, the view removes itself from its parent Panel and asks for a
            // patient. With any other kind of parent it stays in place.
            if (CurrentPatient != null)
            {
                return;
            }
            if (!(parameter is FrameworkElement))
            {
                return;
            }
            FrameworkElement fe = parameter as FrameworkElement;
            if (!(fe.Parent is Panel))
            {
                return;
            }
            Panel panel = fe.Parent as Panel;
            panel.Children.Remove(fe);
            FrmMessageRemind.Show("请先选择病人！", "系统提示");
        }


        /// <summary>
        /// UserControlUnLoadedExecute
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlUnLoadedExecute(object parameter)
        {
            // New collections are assigned rather than cleared, so anything still holding the old
            // instances keeps their contents.
            CurrentTjSummary = new TjSummary();
            TjItemObservableCollection = new ObservableCollection<uspTjItemRecord>();
            TjItemRecordCollectionList = new ObservableCollection<TjItemRecordCollection>();
            NoAuditlist = new ObservableCollection<TjItemRecord>();
            IsAuditlist = new ObservableCollection<TjItemRecord>();
        }

        /// <summary>
        /// 取消总检事件
        /// </summary>
        private void DeleteSummary()
        {
            // Reopens a completed department check, and is refused once the patient's overall
            // check is over. Every record is rebuilt with IsOver and IsApproval false, the
            // summary's IsOver is cleared, and everything is saved with an empty image list.
            if (!GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul.门诊就诊, EnumCanAccesTwoModul.科室分检, EnumAudit.批准维护)) return;
            if (_tjItemRecordList.Count == 0)
            {
                FrmMessageRemind.Show("请选择项目！");
                return;
            }
            List<TjItemRecord> tjItemRecordList = new List<TjItemRecord>();
            ResultImageList = new List<TjResultImage>();
            if (CurrentPatient.IsTjOver)
            {
                FrmMessageRemind.Show("该病人已完成总检不允许取消完成分检！", "系统提示");
                return;
            }
            foreach (TjItemRecordCollection tjItemRecordCollection in TjItemRecordCollectionList)
            {
                tjItemRecordList.AddRange(GetSaveLstTjItemRecord(tjItemRecordCollection));

            }

            if (tjItemRecordList.Count > 0)
            {
                tjItemRecordList.Fill("MzRegId", CurrentPatient.ID);
                tjItemRecordList.Fill("PatID", CurrentPatient.PatId);
                tjItemRecordList.Fill("IsModify", true);
                tjItemRecordList.Fill("IsOver", false);
                tjItemRecordList.Fill("IsApproval", false);
            }
            CurrentTjSummary.IsOver = false;
            ReturnValue returnValue = OuPatientBusiness.SaveTjItemResult(CurrentPatient.ID, UserProfiles.TjLocationID, CurrentPatient.PatId, TjDiseaseList, tjItemRecordList, CurrentTjSummary, ResultImageList);
            if (returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                GetTjItemRecord(CurrentPatient.ID, tjLocationID);
                GetAuditlist(CurrentTjSummary.ItemID);
            }
            else
            {
                FrmMessageRemind.Show(returnValue.ErrorMsg);
            }
        }

        /// <summary>
        /// 完成执行
        /// </summary>
        private void CompleteExcute()
        {
            // Marks every record over, then decides the summary's IsOver. It is always set when
            // all items are shown; otherwise IsOverTjItemRecord decides from the pending group
            // records at the location.
            if (!GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul.门诊就诊, EnumCanAccesTwoModul.科室分检, EnumAudit.批准维护)) return;
            if (_tjItemRecordList.Count == 0)
            {
                FrmMessageRemind.Show("请选择项目！");
                return;
            }

            List<TjItemRecord> tjItemRecordList = SetTjItemRecordFill();
            if (CurrentTjSummary.ItemID == 0)
            {
                CurrentTjSummary.IsOver = true;
            }
            else
            {
                IsOverTjItemRecord();
            }
            IsTjItemRecordSucceedOrLose(tjItemRecordList);

        }

        private void IsOverTjItemRecord()
        {
            // The query runs before the save, so the item being completed, if it is still pending
            // in storage, is among those counted. When it is the last one, the count is 1 and the
            // summary is marked over.
            List<TjItemRecord> isOverList = DBClientService.GetList<TjItemRecord>("TjLocationID= @0 and IsOver=@1 and MzRegId =@2 and IsGroup", new object[] { tjLocationID, false, CurrentPatient.ID })
                                          .ToList();
            if (isOverList.Count == 1 || isOverList.Count == 0)
            {
                CurrentTjSummary.IsOver = true;
            }
            else
            {
                CurrentTjSummary.IsOver = false;
            }
        }

        private void IsTjItemRecordSucceedOrLose(List<TjItemRecord> tjItemRecordList)
        {
            // Operation time comes from the server clock and the operator from the session, both
            // set just before the save.
            CurrentTjSummary.OperTime = DBClientService.GetServerTime();
            CurrentTjSummary.OperId = UserProfiles.UserID;
            ReturnValue returnValue = OuPatientBusiness.SaveTjItemResult(CurrentPatient.ID, UserProfiles.TjLocationID, CurrentPatient.PatId, TjDiseaseList, tjItemRecordList, CurrentTjSummary, ResultImageList);
            if (returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                GetTjItemRecord(CurrentPatient.ID, tjLocationID);
                GetAuditlist(CurrentTjSummary.ItemID);
            }
            else
            {
                FrmMessageRemind.Show(returnValue.ErrorMsg);
            }

        }

        /// <summary>
        /// Flattens every group into records and images and stamps the visit and patient. It sets
        /// IsModify and IsOver on all records and fills OperTime when the first record has none.
        /// </summary>
        private List<TjItemRecord> SetTjItemRecordFill()
        {
            List<TjItemRecord> tjItemRecordList = new List<TjItemRecord>();
            ResultImageList = new List<TjResultImage>();
            foreach (TjItemRecordCollection tjItemRecordCollection in TjItemRecordCollectionList)
            {
                tjItemRecordList.AddRange(GetSaveLstTjItemRecord(tjItemRecordCollection));
                foreach (var imageSource in tjItemRecordCollection.LstImageSource1)
                {
                    TjResultImage tjResultImage = new TjResultImage();
                    tjResultImage.PatID = CurrentPatient.PatId;
                    tjResultImage.Image = imageSource.ImageBye;
                    tjResultImage.OuRecipeDtlID = imageSource.OuRecipedID;
                    ResultImageList.Add(tjResultImage);
                }
            }
            if (tjItemRecordList.Count > 0)
            {
                tjItemRecordList.Fill("MzRegId", CurrentPatient.ID);
                tjItemRecordList.Fill("PatID", CurrentPatient.PatId);
                if (tjItemRecordList[0].OperTime == DateTime.MinValue)
                {
                    tjItemRecordList.Fill("OperTime", DateTime.Now);
                }
                tjItemRecordList.Fill("IsModify", true);
                tjItemRecordList.Fill("IsOver", true);

            }
            return tjItemRecordList;
        }
        /// <summary>
        /// 保存执行
        /// </summary>
        /// <returns></returns>
        protected override bool Save()
        {
            // Uses the edit right directly rather than the approval check. It returns true once
            // the checks pass, whatever the save outcome shown to the user.
            if (!IsCanAccessThisModule("门诊就诊", "科室分检", "编辑"))
            {
                return false;
            }
            if (_tjItemRecordList.Count == 0)
            {
                FrmMessageRemind.Show("请选择项目！");
                return false;
            }

            IsNSaveTjItemResult();
            return true;

        }

        private void IsNSaveTjItemResult()
        {
            List<TjItemRecord> tjItemRecordList = SetTjResultImageSources1AndFillTjItemRecord();

            // SaveTime comes from the server clock. On success, the summary is re-read from
            // storage so it holds the persisted values before the lists reload.
            CurrentTjSummary.SaveTime = DBClientService.GetServerTime();
            ReturnValue returnValue = OuPatientBusiness.SaveTjItemResult(CurrentPatient.ID, UserProfiles.TjLocationID, CurrentPatient.PatId, TjDiseaseList, tjItemRecordList, CurrentTjSummary, ResultImageList);

            if (returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                CurrentTjSummary = DBClientService.GetList<TjSummary>("MzRegID= @0 and TjLocationID= @1", new object[] { CurrentPatient.ID, tjLocationID })
                                   .FirstOrDefault();
                GetTjItemRecord(CurrentPatient.ID, tjLocationID);
                GetAuditlist(CurrentTjSummary.ItemID);

            }
            else
            {
                FrmMessageRemind.Show(returnValue.ErrorMsg);
            }
        }

        /// <summary>
        /// Same flattening as SetTjItemRecordFill, except that IsOver is left as each group had it
        /// and records with OperId 0 take the current user.
        /// </summary>
        private List<TjItemRecord> SetTjResultImageSources1AndFillTjItemRecord()
        {
            List<TjItemRecord> tjItemRecordList = new List<TjItemRecord>();
            ResultImageList = new List<TjResultImage>();
            foreach (TjItemRecordCollection tjItemRecordCollection in TjItemRecordCollectionList)
            {
                tjItemRecordList.AddRange(GetSaveLstTjItemRecord(tjItemRecordCollection));
                foreach (var imageSource in tjItemRecordCollection.LstImageSource1)
                {
                    TjResultImage tjResultImage = new TjResultImage();
                    tjResultImage.PatID = CurrentPatient.PatId;
                    tjResultImage.Image = imageSource.ImageBye;
                    tjResultImage.OuRecipeDtlID = imageSource.OuRecipedID;
                    ResultImageList.Add(tjResultImage);
                }
            }

            if (tjItemRecordList.Count > 0)
            {
                tjItemRecordList.Fill("MzRegId", CurrentPatient.ID);
                tjItemRecordList.Fill("PatID", CurrentPatient.PatId);
                // Only the first record's OperTime is checked. When it is unset, the local time is
                // written into every record.
                if (tjItemRecordList[0].OperTime == DateTime.MinValue)
                {
                    tjItemRecordList.Fill("OperTime", DateTime.Now);
                }
                foreach (var tjItemRecord in tjItemRecordList)
                {
                    if (tjItemRecord.OperId == 0)
                    {
                        tjItemRecord.OperId = UserProfiles.UserID;
                    }
                }
                tjItemRecordList.Fill("IsModify", true);

            }
            return tjItemRecordList;
        }

        /// <summary>
        /// Produces the group record first, then one record per child in LstTjItemRecordEx order.
        /// The group record is passed along so that children inherit its fields.
        /// </summary>
        private List<TjItemRecord> GetSaveLstTjItemRecord(TjItemRecordCollection tjItemRecordCollection)
        {
            List<TjItemRecord> tjItemRecordList = new List<TjItemRecord>();
            TjItemRecord groupTjItemRecord = SetTjItemRecord(tjItemRecordCollection, tjItemRecordList);
            foreach (TjItemRecordEx tjItemRecordEx in tjItemRecordCollection.LstTjItemRecordEx)
            {
                tjItemRecordList = SetTjItemRecord(tjItemRecordList, groupTjItemRecord, tjItemRecordEx);
            }
            return tjItemRecordList;
        }

        /// <summary>
        /// 设置TjItemRecord  组合项
        /// </summary>
        /// <param name="tjItemRecordCollection">TjItemRecordCollection</param>
        /// <param name="tjItemRecordList">tjItemRecordList</param>
        /// <returns>TjItemRecord</returns>
        private static TjItemRecord SetTjItemRecord(TjItemRecordCollection tjItemRecordCollection, List<TjItemRecord> tjItemRecordList)
        {
            // Copies the group item into a new TjItemRecord and appends it. A missing OperTime
            // becomes the local time, which the children then copy.
            TjItemRecord tjItemRecord = new TjItemRecord();
            tjItemRecord.ID = tjItemRecordCollection.GroupItem.ID;
            tjItemRecord.TjItemCode = tjItemRecordCollection.GroupItem.ItemCode;
            tjItemRecord.GroupItemCode = tjItemRecordCollection.GroupItem.GroupItemCode;
            tjItemRecord.IsGroup = tjItemRecordCollection.GroupItem.IsGroup;
            tjItemRecord.TjResult = tjItemRecordCollection.GroupItem.TjResult;
            tjItemRecord.IsAbNormal = tjItemRecordCollection.GroupItem.IsAbnormal;
            tjItemRecord.AbnormalTips = tjItemRecordCollection.GroupItem.AbnormalTips;
            tjItemRecord.DoctorId = tjItemRecordCollection.GroupItem.DoctorID;
            tjItemRecord.TjLocationID = tjItemRecordCollection.GroupItem.TjLocationID;
            tjItemRecord.OperTime = tjItemRecordCollection.GroupItem.OperTime == DateTime.MinValue ? DateTime.Now : tjItemRecordCollection.GroupItem.OperTime;
            tjItemRecord.IsCharge = tjItemRecordCollection.GroupItem.IsCharge;
            tjItemRecord.IsOver = tjItemRecordCollection.GroupItem.IsOver;
            tjItemRecord.TjResult = tjItemRecordCollection.GroupItem.TjResult;
            tjItemRecord.OuRecipeDtlID = tjItemRecordCollection.GroupItem.OuRecipeDtlID;
            tjItemRecord.ItemId = tjItemRecordCollection.GroupItem.ItemId;
            tjItemRecord.Commentary = tjItemRecordCollection.GroupItem.Commentary;
            tjItemRecord.TestIllustration = tjItemRecordCollection.GroupItem.TestIllustration;
            tjItemRecord.CommonProblem = tjItemRecordCollection.GroupItem.CommonProblem;
            tjItemRecord.SourceId = tjItemRecordCollection.GroupItem.SourceId;
            tjItemRecord.Properties = tjItemRecordCollection.GroupItem.Properties;
            tjItemRecord.SampleNum = tjItemRecordCollection.GroupItem.SampleNum;
            tjItemRecord.SendStatus = tjItemRecordCollection.GroupItem.SendStatus;
            tjItemRecord.OperId = tjItemRecordCollection.GroupItem.OperId;
            tjItemRecord.QCstandId = tjItemRecordCollection.GroupItem.QCstandId;
            tjItemRecord.CKMId = tjItemRecordCollection.GroupItem.CKMId;
            tjItemRecord.QCReagentlot = tjItemRecordCollection.GroupItem.QCReagentlot;
            tjItemRecord.TjResultCopy = tjItemRecordCollection.GroupItem.TjResultCopy;
            tjItemRecord.IsApproval = tjItemRecordCollection.GroupItem.IsApproval;
            tjItemRecordList.Add(tjItemRecord);

            return tjItemRecord;
        }
        /// <summary>
        /// 设置TjItemRecord  项目
        /// </summary>
        /// <param name="tjItemRecordList"></param>
        /// <param name="tjItemRecord"></param>
        /// <param name="tjItemRecordEx"></param>
        /// <returns></returns>
        private List<TjItemRecord> SetTjItemRecord(List<TjItemRecord> tjItemRecordList, TjItemRecord tjItemRecord, TjItemRecordEx tjItemRecordEx)
        {
            // Child records take their result, tips, codes and QC data from the child, but
            // OperTime, IsOver, ItemId and SourceId from the group record.
            TjItemRecord tjItemRecord2 = new TjItemRecord();
            tjItemRecord2.ID = tjItemRecordEx.ID;
            tjItemRecord2.TjItemCode = tjItemRecordEx.ItemCode;
            tjItemRecord2.GroupItemCode = tjItemRecordEx.GroupItemCode;
            tjItemRecord2.IsGroup = tjItemRecordEx.IsGroup;
            tjItemRecord2.TjResult = tjItemRecordEx.TjResult;
            tjItemRecord2.IsAbNormal = tjItemRecordEx.IsAbnormal;
            tjItemRecord2.AbnormalTips = tjItemRecordEx.AbnormalTips;
            tjItemRecord2.DoctorId = tjItemRecordEx.DoctorID;
            tjItemRecord2.TjLocationID = tjItemRecordEx.TjLocationID;
            tjItemRecord2.OperTime = tjItemRecord.OperTime;
            tjItemRecord2.IsCharge = tjItemRecordEx.IsCharge;
            tjItemRecord2.IsOver = tjItemRecord.IsOver;
            tjItemRecord2.TjResult = tjItemRecordEx.TjResult;
            tjItemRecord2.OuRecipeDtlID = tjItemRecordEx.OuRecipeDtlID;
            tjItemRecord2.ItemId = tjItemRecord.ItemId;
            // Children whose TjLocationID is 225 take the group's commentary, which is where
            // BtnCommentsExecute writes. All other children keep their own commentary.
            tjItemRecord2.Commentary = tjItemRecordEx.TjLocationID == 225 ? tjItemRecord.Commentary : tjItemRecordEx.Commentary;
            tjItemRecord2.CommonProblem = tjItemRecordEx.CommonProblem;
            tjItemRecord2.TestIllustration = tjItemRecordEx.TestIllustration;
            tjItemRecord2.SourceId = tjItemRecord.SourceId;
            // On tab 1, a child keeps its own Properties unless they are blank. On other tabs, it
            // always takes the group's Properties.
            if (ConTabIndex == 1)
            {
                tjItemRecord2.Properties = string.IsNullOrWhiteSpace(tjItemRecordEx.Properties) ? tjItemRecord.Properties : tjItemRecordEx.Properties;
            }
            else
            {
                tjItemRecord2.Properties = tjItemRecord.Properties;
            }
            tjItemRecord2.SampleNum = tjItemRecordEx.SampleNum;
            tjItemRecord2.SendStatus = tjItemRecordEx.SendStatus;
            tjItemRecord2.OperId = tjItemRecordEx.OperId;
            tjItemRecord2.QCstandId = tjItemRecordEx.QCstandId;
            tjItemRecord2.CKMId = tjItemRecordEx.CKMId;
            tjItemRecord2.QCReagentlot = tjItemRecordEx.QCReagentlot;
            tjItemRecord2.TjResultCopy = tjItemRecordEx.TjResultCopy;
            tjItemRecord2.IsApproval = tjItemRecordEx.IsApproval;

            tjItemRecordList.Add(tjItemRecord2);
            return tjItemRecordList;
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <param name="mzRegID">门诊就诊ID</param>
        /// <param name="tjLocationID">分检地点ID</param>
        /// <returns>true</returns>
        private bool GetTjItemRecord(int mzRegID, int tjLocationID)
        {
            // Reload used after saves and audits. Unlike GetTjItemRecordLstUspTjItemRecord, it
            // always clears the groups, keeps records with empty results and names the trailing
            // ItemId 0 entry for all items.
            DateTime presentDateTime = DBClientService.GetServerTime();
            if (tjLocationID == 0)
                tjLocationID = UserProfiles.TjLocationID;
            TjItemRecordCollectionList.Clear();
            TjItemObservableCollection = new ObservableCollection<uspTjItemRecord>();
            IsCheckLocation = UtilsLocCache.GetCacheByID<BsTjLocation>(tjLocationID).LocationType == 2;
            TjSummary currentTjSummary = DBClientService.GetList<TjSummary>("MzRegID= @0 and TjLocationID= @1", new object[] { mzRegID, tjLocationID })
                                        .FirstOrDefault();
            if (currentTjSummary == null)
            {
                currentTjSummary = new TjSummary() { TjLocationID = tjLocationID, CAnalysis = string.Empty };
            }
            this.currentTjSummary = currentTjSummary;


            // Called while CurrentTjSummary still holds the old summary, whose ItemID it copies,
            // so the assignment on the next line must stay after it.
            List<uspTjItemRecord> uspTjItemRecordList = GetTjItemRecordSetTjSummary(mzRegID, tjLocationID, currentTjSummary);
            CurrentTjSummary = currentTjSummary;

            TjItemObservableCollection = uspTjItemRecordList.FindAll(t => t.IsGroup).ToObservableCollection();
            foreach (uspTjItemRecord item in TjItemObservableCollection)
            {
                if (item.OperTime == DateTime.MinValue)
                {
                    item.OperTime = presentDateTime;
                }
            }
            TjItemObservableCollection.Add(new uspTjItemRecord() { ItemId = 0, ItemName = "全部" });
            return true;

        }

        private List<uspTjItemRecord> GetTjItemRecordSetTjSummary(int mzRegID, int tjLocationID, TjSummary currentTjSummary)
        {
            List<uspTjItemRecord> uspTjItemRecordList;

            // The unfiltered records become _tjItemRecordList, which item selection later
            // regroups.
            uspTjItemRecordList = OuPatientBusiness.GetTjItemRecordByLocationIDAndMzRegID(tjLocationID, mzRegID, CurrentPatient.Age, CurrentPatient.Sex);
            _tjItemRecordList = uspTjItemRecordList;

            if (currentTjSummary.DoctorId == 0)
            {
                currentTjSummary.DoctorId = UserProfiles.UserID;
            }
            if (currentTjSummary.TjLocationID == 0)
            {
                currentTjSummary.TjLocationID = tjLocationID;
            }
            if (currentTjSummary.MzRegId == 0)
            {
                currentTjSummary.MzRegId = mzRegID;
            }
            if (CurrentTjSummary.ItemID != 0)
            {
                currentTjSummary.ItemID = CurrentTjSummary.ItemID;
            }

            if (ConTabIndex == 1 && string.IsNullOrEmpty(currentTjSummary.CAnalysis.Trim()))
            {
                currentTjSummary.CAnalysis = string.Format("{0}", "    本次检测结果显示维生素A的水平位于成人参考范围之内，说明维生素A的水平正常。\r\n    本次检测显示维生素E的水平位于成人参考范围之内，说明维生素E的水平正常。\r\n    本次检测显示辅助酶Q10的水平位于成人参考范围之内，说明辅助酶Q10的水平正常。\r\n    详细的检测结果、说明、评论及常见问答请查阅每一个检测项目的检测结果表。");
            }
            return uspTjItemRecordList;
        }

        #region 方法区
        /// <summary>
        /// 选择图片文件
        /// </summary>
        /// <param name="parameter"></param>
        private void PictureOpenFileDialogClickExecute(object parameter)
        {
            // The parameter is the group's OuRecipeDtlID. A non-int or negative value, or a
            // cancelled dialog, does nothing.
            if (parameter == null || !(parameter is int))
            {
                return;
            }
            int number = Convert.ToInt32(parameter);
            if (number < 0)
            {
                return;
            }
            OpenFileDialog openFileDialog = FileHelper.OpenFile("Image files(*.jpg,*.png,*.bmp)|*.jpg;*.png;*.bmp", "系统", true);//文件类型
            // The ?? operator binds tighter than ?:, so a null dialog result counts as cancelled.
            BitmapImage bitmapSource = openFileDialog.ShowDialog() ?? false ? SetBitmapImage(openFileDialog) : null;
            if (bitmapSource == null)
            {
                return;
            }

            AddTjResultImageSources1(number, bitmapSource);

        }

        private BitmapImage SetBitmapImage(OpenFileDialog openFileDialog)
        {
            BitmapImage bitmapSource;
            //图片转byte[]
            MemoryStream ms = null;
            byte[] buffer = File.ReadAllBytes(openFileDialog.FileName);
            ms = new MemoryStream(buffer);
            string fileName = openFileDialog.FileName;
            // BytPhoto is set here as a side effect, and AddTjResultImageSources1 reads it right
            // after.
            BytPhoto = AlneDor.Config.Common.FileHelper.FileContentToByteArray(fileName);
            bitmapSource = AlneDor.Config.Common.FileHelper.ByteArrayToBitmapImage(BytPhoto);
            return bitmapSource;
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="number">OuRecipedID</param>
        /// <param name="bitmapImage">图片</param>
        private void AddTjResultImageSources1(int number, BitmapImage bitmapImage)
        {
            // Adds the picture to every group whose OuRecipeDtlID equals the number. When no group
            // matches, nothing is added.
            TjResultImageSource ind = new TjResultImageSource();
            ind.BitmapImageSource = bitmapImage;
            ind.ImageBye = BytPhoto;

            foreach (var mUspTjItemRecord in TjItemRecordCollectionList)
            {
                if (mUspTjItemRecord.GroupItem.OuRecipeDtlID != number) continue;
                mUspTjItemRecord.LstImageSource1.Add(new TjItemRecordCollection.TjResultImageSources1()
                {
                    BitmapImage1 = bitmapImage,
                    ImageBye = BytPhoto,
                    OuRecipedID = number
                });
            }
        }

        /// <summary>
        /// 查看图片
        /// </summary>
        /// <param name="parameter">TjResultImageSources1</param>
        private void ImageMouseDoubleClickExecute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }
            // Shown as a modal, topmost 800 by 600 window centred on screen and kept off the
            // taskbar, so the command waits until the window closes.
            Window mainWindow = new Window
            {
                Width = 800,
                Height = 600,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new Border
                {
                    Child = new Image
                    {
                        Source = (parameter as TjItemRecordCollection.TjResultImageSources1).BitmapImage1,
                    }
                },
                Topmost = true
            };
            string strFilePath = System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
 
            mainWindow.ShowInTaskbar = false;
            mainWindow.ShowDialog();

        }

        /// <summary>
        /// 删除图片
        /// </summary>
        /// <param name="parameter">TjResultImageSources1</param>
        private void DeleteImageExecute(object parameter)
        {
            // Remove matches by the element's equality, so the clicked image object is taken out
            // of every group that shares its OuRecipeDtlID.
            if (parameter == null || !(parameter is TjItemRecordCollection.TjResultImageSources1))
            {
                return;
            }
            TjItemRecordCollection.TjResultImageSources1 tjResultImageSources = parameter as TjItemRecordCollection.TjResultImageSources1;
            ObservableCollection<TjItemRecordCollection> observableCollection = TjItemRecordCollectionList;



            foreach (TjItemRecordCollection tjItemRecordCollection in observableCollection)
            {
                if (tjItemRecordCollection.GroupItem.OuRecipeDtlID == tjResultImageSources.OuRecipedID)
                {
                    tjItemRecordCollection.LstImageSource1.Remove(tjResultImageSources);
                }
            }
        }

        /// <summary>
        /// 分检下拉更新
        /// </summary>
        /// <param name="parm">从前台传递过来的tabItem Index</param>
        private void TjItemSelectExecute(object parm)
        {

            // The parameter is the sending tab's index as text, so only the active tab's selector
            // triggers regrouping. Regrouping also needs loaded records, a summary and the
            // selector list.
            if (parm == null || parm.ToString() != ConTabIndex.ToString())
            {
                return;
            }
            if (_tjItemRecordList.Count > 0 && CurrentTjSummary != null && TjItemObservableCollection != null)
            {
                ChooseItemSetUspTjItemRecord();
            }
        }

        private void ChooseItemSetUspTjItemRecord()
        {
            // Each chosen group item becomes a TjItemRecordCollection built from all records whose
            // GroupItemCode equals its ItemCode. A missing time is filled from the server clock
            // and a missing doctor from the current user.
            DateTime presentDateTime = DBClientService.GetServerTime();

            List<uspTjItemRecord> uspTjItemRecordList = IsNTjSummaryItemIdGreater0();
            foreach (uspTjItemRecord tjItemRecord in uspTjItemRecordList)
            {
                if (tjItemRecord.OperTime == DateTime.MinValue)
                {
                    tjItemRecord.OperTime = presentDateTime;
                }
                if (tjItemRecord.DoctorID == 0)
                {
                    tjItemRecord.DoctorID = UserProfiles.UserID;
                }
                var tjItemRecordCollection = _tjItemRecordList.FindAll(t => t.GroupItemCode == tjItemRecord.ItemCode);
                TjItemRecordCollection ind = new TjItemRecordCollection(tjItemRecordCollection);
                // When nothing is selected yet, the first built collection's first child becomes
                // the selection.
                if (SelectedTjItemRecordEx == null) SelectedTjItemRecordEx = ind.LstTjItemRecordEx.FirstOrDefault();
                TjItemRecordCollectionList.Add(ind);
            }
        }

        /// <summary>
        /// 不存在CurrentTjSummary.ItemID > 0
        /// </summary>
        /// <returns>List<uspTjItemRecord></returns>
        private List<uspTjItemRecord> IsNTjSummaryItemIdGreater0()
        {
            // With an ItemID, the matching group item sets IsOver and IsApproval from the first
            // record of its group, and the audit lists are rebuilt. With ItemID 0, every real
            // group item is used, IsOver comes from the summary, and IsApproval is true only when
            // no record is unapproved.
            List<uspTjItemRecord> uspTjItemRecordList=new List<uspTjItemRecord>();
            if (CurrentTjSummary.ItemID > 0)
            {
                uspTjItemRecordList = TjItemObservableCollection.ToList()
                             .FindAll(t => t.ItemId == CurrentTjSummary.ItemID);
                if (uspTjItemRecordList.Count > 0)
                {
                    uspTjItemRecord uspTj = _tjItemRecordList.Where(t => t.GroupItemCode == uspTjItemRecordList[0].ItemCode)
                                            .FirstOrDefault();
                    if (uspTj != null)
                    {
                        IsOver = uspTj.IsOver;
                        IsApproval = uspTj.IsApproval;
                    }

                }
                GetAuditlist(CurrentTjSummary.ItemID);
            }
            else
            {
                // DeepClone is applied before the ItemId 0 entry is dropped, so the regrouped
                // items are handled apart from the selector's own list.
                uspTjItemRecordList = (TjItemObservableCollection.ToList().DeepClone()) as List<uspTjItemRecord>;
                uspTjItemRecordList = uspTjItemRecordList.Where(t => t.ItemId > 0).ToList();
                IsOver = CurrentTjSummary.IsOver;

                if (_tjItemRecordList.FindAll(t => !t.IsApproval).Count == 0)
                {
                    IsApproval = true;
                }
                else
                {
                    IsApproval = false;
                }
              
            }
            // The displayed groups are cleared here, before the caller adds new ones, so each
            // selection replaces the previous view.
            TjItemRecordCollectionList.Clear();
            return uspTjItemRecordList;
        }
        #endregion
        private string GetSuggestion(TjSuggestion tjSuggestion)
        {
            // Formats the name in brackets, two spaces, then the text. For example, name 'X' with
            // suggestion 'Y' gives '[X]  Y'.
            return string.Format("[{0}]  {1}", tjSuggestion.Name, tjSuggestion.Suggestion);
        }

        private void TjSuggestionDoubleClick(object parameter)
        {
            // Ignored once the summary is over. Flags '1' and '2' also record a disease, once per
            // suggestion ID, and the list is then reassigned through DeepClone so the setter
            // receives a new value.
            if (!(parameter is TjSuggestion) || CurrentTjSummary.IsOver) return;
            TjSuggestion tjSuggestion = parameter as TjSuggestion;

            if (tjSuggestion.Flag == "1" || tjSuggestion.Flag == "2")
            {
                if (!TjDiseaseList.Any(t => t.SID == tjSuggestion.ID))
                {
                    TjDiseaseList.Add(new TjDisease()
                    {
                        PatID = CurrentPatient.PatId,
                        MzRegId = CurrentPatient.ID,
                        Flag = tjSuggestion.Flag,
                        SID = tjSuggestion.ID,
                        TjLocationID = UserProfiles.TjLocationID
                    });
                }

                TjDiseaseList = TjDiseaseList.DeepClone() as List<TjDisease>;
            }

            // The suggestion is appended on a new line after the existing text is trimmed, or
            // becomes the whole text when the field is blank.
            if (string.IsNullOrWhiteSpace(CurrentTjSummary.Suggestion))
            {
                CurrentTjSummary.Suggestion = GetSuggestion(tjSuggestion);
            }
            else
            {
                CurrentTjSummary.Suggestion = CurrentTjSummary.Suggestion.Trim() + Environment.NewLine + GetSuggestion(tjSuggestion);
            }

            CurrentTjSummary = CurrentTjSummary.DeepClone() as TjSummary;
        }

        private void TjItemResultTmpDoubleClick(object parameter)
        {
            // Needs an open summary and a selected child. The template's result is written into
            // the displayed child with the selected ID, and its diagnosis is appended to Summary.
            if (!(parameter is TjItemResultTmp) || CurrentTjSummary.IsOver || SelectedTjItemRecordEx == null) return;
            TjItemResultTmp tjItemResultTmp = parameter as TjItemResultTmp;

            foreach (TjItemRecordCollection tjItemRecordCollection in TjItemRecordCollectionList)
            {

                if (tjItemRecordCollection.LstTjItemRecordEx.Any(t => t.ID == SelectedTjItemRecordEx.ID))
                {
                    tjItemRecordCollection.LstTjItemRecordEx.First(t => t.ID == SelectedTjItemRecordEx.ID).TjResult = tjItemResultTmp.ReferResult;

                    if (string.IsNullOrWhiteSpace(tjItemResultTmp.Diagnosis))
                    {
                        // A blank diagnosis stops the search after the first match and leaves
                        // Summary unchanged.
                        break;
                    }
                    if (string.IsNullOrWhiteSpace(CurrentTjSummary.Summary))
                    {
                        CurrentTjSummary.Summary = tjItemResultTmp.Diagnosis;
                    }
                    else
                    {
                        CurrentTjSummary.Summary = string.Format("{0}{1}{2}", CurrentTjSummary.Summary.Trim(), Environment.NewLine, tjItemResultTmp.Diagnosis);
                    }
                }
            }

            // The summary is reassigned through DeepClone so the setter receives a new value after
            // the in-place edits.
            CurrentTjSummary = CurrentTjSummary.DeepClone() as TjSummary;


        }

        private void ItemSelectionChanged(object parameter)
        {
            if (parameter == null || !(parameter is TjItemRecordEx))
            {
                return;
            }
            TjItemRecordEx tjItemRecordEx = parameter as TjItemRecordEx;
            SelectedTjItemRecordEx = tjItemRecordEx;
        }

        /// <summary>
        /// 查看是否有权限访问
        /// </summary>
        /// <param name="firstModul">门诊就诊</param>
        /// <param name="twoModul">科室分检</param>
        /// <param name="audit">Audit</param>
        /// <returns>返回true访问，否则不访问</returns>
        public override bool GetIsCanAccessThisModuleReturn(EnumCanAccessFirstModul firstModul, EnumCanAccesTwoModul twoModul, EnumAudit audit)
        {
            // A session with blnPassTest set passes every check. Otherwise the right is looked up
            // from the module name, the submodule name and the audit name followed by '/维护'.
            if (UserProfiles.blnPassTest)
            {
                return true;
            }
            bool blnCanAccess = false;
            if (IsCanAccessThisModule(firstModul.ToString(), twoModul.ToString(),
                          string.Format("{0}/维护", audit.ToString())))
            {
                blnCanAccess = true;
            }
            return blnCanAccess;
        }


        /// <summary>
        /// 获取病人项目记录
        /// </summary>
        private void GetUspTjItemRecord()
        {
            // Loads nothing. It replaces the summary and both record collections, so no data from
            // the previous patient stays bound after a patient change.
            CurrentTjSummary = new TjSummary();
            TjItemObservableCollection = new ObservableCollection<uspTjItemRecord>();
            TjItemRecordCollectionList = new ObservableCollection<TjItemRecordCollection>();

        }

        /// <summary>
        /// 获取审核
        /// </summary>
        private void GetAuditlist(int par)
        {
            // Fetches summary records from the last seven days for the user's location. It keeps
            // those at the summary's location whose ItemId equals par, split by IsOver into
            // pending and audited lists.
            Auditlist = OuPatientBusiness.GetTjSummary(DateTime.Now.AddDays(-7), DateTime.Now, UserProfiles.LocationID);
            NoAuditlist = new ObservableCollection<TjItemRecord>();
            IsAuditlist = new ObservableCollection<TjItemRecord>();
            NoAuditlist = Auditlist.Where(t => t.IsOver == false && t.TjLocationID == CurrentTjSummary.TjLocationID && t.ItemId == par).ToObservableCollection();
            IsAuditlist = Auditlist.Where(t => t.IsOver == true && t.TjLocationID == CurrentTjSummary.TjLocationID && t.ItemId == par).ToObservableCollection();
        }

        /// <summary>
        /// Pairs a decoded bitmap with its raw bytes, an ID and a path for display of a stored
        /// result image.
        /// </summary>
        public class TjResultImageSource
        {
            /// <summary>
            /// id
            /// </summary>
            public int ID { get; set; }
            /// <summary>
            /// BitmapImageSource
            /// </summary>
            public BitmapImage BitmapImageSource { get; set; }

            /// <summary>
            /// ImgPath
            /// </summary>
            public string ImgPath { get; set; }

            /// <summary>
            /// ImageBye
            /// </summary>
            public byte[] ImageBye { get; set; }
        }

        #region 字段

        /// <summary>
        /// 0
        /// </summary>
        public const int INT_NUMBER_0 = 0;


        /// <summary>
        /// 1
        /// </summary>
        public const int INT_NUMBER_ONE = 1;


        /// <summary>
        /// 2
        /// </summary>
        public const int INT_NUMBER_TWO = 2;


        /// <summary>
        /// 3
        /// </summary>
        public const int INT_NUMBER_THREE = 3;


        /// <summary>
        /// 4
        /// </summary>
        public const int INT_NUMBER_FOUR = 4;

        /// <summary>
        /// These hold the same values as the local constants that TjItemRecordExDataTypeEqualN
        /// compares ReferType against.
        /// </summary>
        public const string REFERTYPE_X_Y = "X-Y";

        public const string REFERTYPE_LESS_X = ">X";

        public const string REFERTYPE_GREATER_Y = "<Y";


        #endregion
        #region  私有变量
        /// <summary>
        /// 菜单中选项
        /// </summary>
        private int tjLocationID;
        /// <summary>
        /// Starts false and becomes true once a location with a non-zero ID is chosen. Nothing in
        /// this class sets it back to false.
        /// </summary>
        private bool _isEnabledSelect = false;
        #endregion
        /// <summary>
        /// 是否允许选择项目
        /// </summary>
        public bool IsEnabledSelect
        {
            get { return _isEnabledSelect; }
            set
            {
                SetProperty(ref _isEnabledSelect, value);
            }
        }

        /// <summary>
        /// ConTabIndex
        /// </summary>
        private int _conTabIndex = 0;

        /// <summary>
        /// ConTabIndex
        /// </summary>
        public int ConTabIndex
        {
            // Index of the active result tab. It picks the printed report, the Properties rule for
            // children and the tab 1 analysis prefill, and decides which tab's selector may
            // regroup items.
            get { return _conTabIndex; }
            set
            {

                SetProperty(ref _conTabIndex, value);
            }
        }

        /// <summary>
        /// Public switch, true by default, that enables both instrument rereads and the ReadSqlData
        /// step.
        /// </summary>
        public bool IsPriceSub = true;

        /// <summary>
        /// Flat list of group and child records for the current visit and location. Save, complete,
        /// approve and cancel refuse to run while it is empty, and item selection regroups from it.
        /// </summary>
        private List<uspTjItemRecord> _tjItemRecordList = new List<uspTjItemRecord>();
        /// <summary>
        /// 检测方案集合
        /// </summary>
        private List<TjPlan> _tjPlanList;
        public List<TjPlan> TjPlanList
        {
            get { return _tjPlanList; }
            set { SetProperty(ref _tjPlanList, value); }
        }
        /// <summary>
        /// 方案
        /// </summary>
        private int _selectPat;
        public int SelectPat
        {
            // Suffix appended to instrument channel codes during import when it is non-zero.
            get { return _selectPat; }
            set
            {
                SetProperty(ref _selectPat, value);
            }
        }
    }
}
