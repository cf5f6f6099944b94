/*
 * Edits the extra admission details (HmAdPatInfo) for one outpatient visit. The constructor stores
 * the visit, fills the pace options, then loads the patient's nation name, the date of the
 * earliest visit and any details saved earlier on a background task. The record saved earlier is
 * kept in g_oldPatInfo as the baseline, and PatInfo receives its DeepClone result for editing.
 * Save stamps the visit keys, the location and the operator onto PatInfo and stores it through
 * OuPatientBusiness, and CanCloes compares PatInfo with that baseline.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Service;
using AlneDor.Utilities;
using AlneDor.Config.Common;
using System.Linq;
using AlneDor.Config.Business;

namespace AlneDor.ViewModel.OuPatient
{
    public sealed class FrmAddAdPatInfoViewModel : ViewModelBase
    {

        private bool _isProcessBusy = false;
        /// <summary>
        /// Starts as an empty record so the form has something to bind before loading finishes, or
        /// when nothing was saved earlier.
        /// </summary>
        HmAdPatInfo _patInfo = new HmAdPatInfo();
        /// <summary>
        /// Replaced during loading by the stored record for this visit; CanCloes compares PatInfo
        /// against it.
        /// </summary>
        HmAdPatInfo g_oldPatInfo = new HmAdPatInfo();
        public FrmAddAdPatInfoViewModel(uspHisOuPatientQry currentPat)
        {
            // CurrentPat must be set before LoadData, which reads it on the background task.
            CurrentPat = currentPat;
            InitControl();
            LoadData();
        }

        protected override void InitControl()
        {
            base.InitControl();
            // Builds the options from the named enum; PaceList has no setter, so this is the only
            // place it is filled.
            _paceList = EumConvertor.Convert("Model.EnumDefine.EnumPatSpeed");
        }

        protected override void LoadData()
        {
            base.LoadData();
            // IsProcessBusy is set inside the task, so the busy flag rises only once the task
            // starts running.
            Task.Factory.StartNew(() =>
            {
                IsProcessBusy = true;
                // Without a patient nothing is loaded; the continuation still runs and clears the
                // busy flag.
                if (CurrentPat == null)
                {
                    return;
                }
                BsNation model = DBClientService.Get<BsNation>("ID=@0", CurrentPat.NationId);
                if (model != null)
                {
                    Nation = model.Name;
                }
                // Sorted by RegTime ascending, so FirstOrDefault gives the earliest visit and
                // CZDate becomes the first-visit date; with no visits CZDate stays at its default.
                uspPatVisitRecord historyPat = (from t in OuPatientBusiness.GetLstVistRecordByPatID(CurrentPat.PatId)
                                                orderby t.PatOuHosInfo.RegTime
                                                select t).FirstOrDefault();
                if (historyPat != null)
                {
                    CZDate = historyPat.PatOuHosInfo.RegTime;
                }

                //获取上次是否已填写过附加信息
                g_oldPatInfo = DBClientService.Get<HmAdPatInfo>("MzRegId=@0 && PatId=@1", CurrentPat.ID, CurrentPat.PatId);

                // The record is looked up by the same MzRegId and PatId pair that Save writes, so
                // reopening the same visit finds what was saved.
                if (g_oldPatInfo != null)
                {
                    PatInfo = g_oldPatInfo.DeepClone() as HmAdPatInfo;
                }

            }).ContinueWith(task1 =>
            {
                // Runs whether the task succeeded or failed, so the busy flag never stays set.
                IsProcessBusy = false;
                if (task1.IsFaulted)
                {
                    string message = task1.Exception.GetBaseException().Message;
                    // The continuation is not on the UI thread, so the message box is posted
                    // through the dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => FrmMessageRemind.Show(message)));
                }
            });
        }

        protected override void InitCommand()
        {
            base.InitCommand();
            UnLoadCommand = new ViewModelCommand(UnLoadEx);
        }

        private void UnLoadEx(object obj)
        {
            // Publishes the unload argument under a fixed topic on the shared aggregator.
            EventAggregatorInstance.Publish<object>(obj, "FrmAddAdPatInfoViewModel-进度状态改变");
        }

        protected override bool CheckValidate()
        {
            // HmAdPatInfo holds only the keys and the operator, which Save fills in and the form
            // does not edit, so a new record is saved as it is.
            if (PatInfo != new HmAdPatInfo())
            {
                return true;
            }
            else
            {
                FrmMessageRemind.Show("请填写内容");
                return false;
            }
        }

        protected override bool Save()
        {
            // Nothing is written unless CheckValidate passes.
            if (!CheckValidate())
                return false;
            PatInfo.LocationId = UserProfiles.LocationID;
            // MzRegId and PatId are the lookup keys that LoadData uses to find this record again.
            PatInfo.MzRegId = CurrentPat.ID;//门诊流水号
            PatInfo.PatId = CurrentPat.PatId;//病人唯一标识
            PatInfo.OperId = UserProfiles.UserID;//操作员ID
            PatInfo.LastOperDate = DBClientService.GetServerTime();
            ReturnValue returnValue = OuPatientBusiness.SaveFirstHmAdPatInfo(PatInfo);
            //判断是否保存成功
            FrmMessageRemind.Show(Errors.GetErrorMessage(returnValue.ErrorCode));
            // The business call's result message is shown for every outcome, and only ErrorCode 1
            // counts as success.
            return returnValue.ErrorCode == 1;

        }

        /// <summary>
        /// 是否可以关闭
        /// </summary>
        /// <returns></returns>
        public bool CanCloes()
        {
            // Returns whatever Utils.InfoIsChange reports for the edited PatInfo against the
            // record loaded at start.
            bool isChage = Utils.InfoIsChange(PatInfo, g_oldPatInfo);

            return isChage;
        }

        /// <summary>
        /// 卸载命令
        /// </summary>
        public ICommand UnLoadCommand { get; private set; }


        /// <summary>
        /// 是否正在处理
        /// </summary>
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set
            {
                SetProperty(ref _isProcessBusy, value, true);
            }
        }
        /// <summary>
        /// 当前选中的门诊病人
        /// </summary>
        private uspHisOuPatientQry _currentPat;

        public uspHisOuPatientQry CurrentPat
        {
            get { return _currentPat; }
            set
            {
                SetProperty(ref _currentPat, value, true);
            }
        }

        public HmAdPatInfo PatInfo
        {
            get { return _patInfo; }
            set
            {
                SetProperty(ref _patInfo, value, true);
            }
        }

        DateTime _cZDate;
        public DateTime CZDate
        {
            get { return _cZDate; }
            set
            {
                SetProperty(ref _cZDate, value, true);
            }
        }

        string _nation;
        /// <summary>
        /// 民族
        /// </summary>
        public string Nation
        {
            get { return _nation; }
            set
            {
                SetProperty(ref _nation, value, true);
            }
        }

        List<EnumStruct> _paceList;
        /// <summary>
        /// 就诊速度
        /// </summary>
        public List<EnumStruct> PaceList
        {
            get { return _paceList; }
        }
    }
}
