/*
 * Drives an outpatient adviser view. It lists the patients returned for the current user and
 * location, shows the executed recipe details of a selected patient, and sets a patient's
 * AdviserStatus to 6 or back to an earlier code. On the first Loaded event a BackgroundWorker
 * fills the status list with codes 1 to 6, and its completion handler creates the click commands.
 * The patient list is reloaded after loading, after each status change, and whenever the
 * subscribed progress event arrives from the aggregator. Record reads and writes go through
 * DBClientService, while the list query runs on a task and hands its result back to the UI thread.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using System.Threading.Tasks;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using System.Collections.Concurrent;
using AlneDor.IBusiness.OuSystem;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmAdviserViewModel : ViewModelBase
    {
        private string _pace;
        /// <summary>
        /// Started from UserControlLoadedExecute only while the status list is empty. Cancellation
        /// is enabled, but no progress is reported.
        /// </summary>
        public BackgroundWorker bw = new BackgroundWorker
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };
        private List<uspHisOuPatientQry> _lstUspOuHosInfoQry = new List<uspHisOuPatientQry>();
        private List<UspOuRecipeDtl> _lstOuRecipeDtl = new List<UspOuRecipeDtl>();
        private List<KeyValuePair<Int32, string>> _lstPatStatus = new List<KeyValuePair<int, string>>();
        private int _isChecked = 0;
        /// <summary>
        /// Serves only as a gate: while it is null, GetAdviserInfo returns without querying.
        /// </summary>
        private PMTreatmentPlan TreatmentPlanInfo = new PMTreatmentPlan();
        /// <summary>
        /// After construction only the Loaded command exists. The other commands stay null until
        /// the worker finishes and Init runs.
        /// </summary>
        public FrmAdviserViewModel()
        {
            this.UserControlLoadedCommand = new ViewModelCommand(parameter => this.UserControlLoadedExecute(parameter));
            this.bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_DoWork);
            this.bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_RunWorkerCompleted);

            this.InitSubscribe();
        }

        /// <summary>
        /// These codes match the values this class writes to AdviserStatus. For example, 6 is the
        /// final entry and is the value CompleteClickExecute stores.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            this.LstPatStatus.Add(new KeyValuePair<Int32, string>(1, "已预约"));
            this.LstPatStatus.Add(new KeyValuePair<Int32, string>(2, "已到达"));
            this.LstPatStatus.Add(new KeyValuePair<Int32, string>(3, "已就诊"));
            this.LstPatStatus.Add(new KeyValuePair<Int32, string>(4, "已收费"));
            this.LstPatStatus.Add(new KeyValuePair<Int32, string>(5, "已发药"));
            this.LstPatStatus.Add(new KeyValuePair<Int32, string>(6, "本次治疗已结束"));
        }

        /// <summary>
        /// Command creation happens here, so CompleteClickCommand and the rest are null until the
        /// first background run has completed.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Init();
        }

        #region Command

        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand SelectPatClickCommand { get; private set; }
        public ICommand CompleteClickCommand { get; private set; }
        public ICommand CancelCompleteClickCommand { get; private set; }
        public ICommand AdPatInfoClickCommand { get; private set; }
        public ICommand PaceSelectedCommand { get; private set; }

        private void UserControlLoadedExecute(Object parameter)
        {
            // TreatmentPlanInfo is set in the field initializer, so the loading branch runs on
            // every Loaded event while it is non-null. Each run refills the patient list, and bw
            // is started only while it is idle and the status list is still empty.
            if (this.TreatmentPlanInfo == null && parameter is FrameworkElement)
            {
                this.TreatmentPlanInfo = new PMTreatmentPlan();
            }
            else
            {
                if (!this.bw.IsBusy && this.LstPatStatus.Count == 0)
                    this.bw.RunWorkerAsync();
                this.GetAdviserInfo();
            }
        }

        /// <summary>
        /// Copies the patient's AdviserStatus code into IsChecked and replaces the recipe detail
        /// list with the rows fetched for that patient's ID.
        /// </summary>
        private void SelectPatClickExecute(Object parameter)
        {
            if (parameter != null)
            {
                uspHisOuPatientQry hos = parameter as uspHisOuPatientQry;
                this.IsChecked = hos.AdviserStatus;
                this.LstOuRecipeDtl = OuClinicDiagnosis.GetExecuteOuRecipeDtl(hos.ID);
            }
        }

        /// <summary>
        /// Reloads the stored OuHosInfo by the row's ID instead of editing the grid row, then sets
        /// status 6 and refreshes the list. If no record is found, nothing is written or reloaded.
        /// </summary>
        private void CompleteClickExecute(Object parameter)
        {
            if (parameter != null && parameter is uspHisOuPatientQry)
            {
                uspHisOuPatientQry hos = parameter as uspHisOuPatientQry;
                OuHosInfo ouhos = DBClientService.GetModelByID<OuHosInfo>(hos.ID);
                if (ouhos != null)
                {
                    ouhos.AdviserStatus = 6;
                    DBClientService.Update(ouhos);
                    this.GetAdviserInfo();
                }
            }
            
        }

        private void CancelCompleteClickExecute(Object parameter)
        {
            if (parameter != null && parameter is uspHisOuPatientQry)
            {
                uspHisOuPatientQry hos = parameter as uspHisOuPatientQry;
                if (hos.ID > 0)
                {
                    OuHosInfo ouhos = DBClientService.GetModelByID<OuHosInfo>(hos.ID);
                    List<OuDrugDistribute> lstOuDrug = new List<OuDrugDistribute>();
                    // Loads the dispensing rows linked to this visit through the MzregID column,
                    // using the same ID as the OuHosInfo lookup.
                    lstOuDrug = DBClientService.GetList<OuDrugDistribute>("MzregID=@0", hos.ID);
                    if (ouhos != null)
                    {
                        // Charging takes precedence: a charged visit goes back to 4 even if drugs
                        // were dispensed. Without a charge, any distributed drug row gives 5,
                        // while drug rows with none distributed leave the status as it is. With no
                        // drug rows at all, the status becomes 3. The record is then saved and the
                        // list reloaded in every branch.
                        if (ouhos.IsCharge == true)
                        {
                            ouhos.AdviserStatus = 4;
                        }
                        else if (lstOuDrug.Count > 0)
                        {
                            if (lstOuDrug.FindAll(t => t.IsDistributed == true).Count > 0)
                                ouhos.AdviserStatus = 5;
                        }
                        else
                        {
                            ouhos.AdviserStatus = 3;
                        }
                        DBClientService.Update(ouhos);
                        this.GetAdviserInfo();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Called from bw_RunWorkerCompleted, so the screen's click actions become available only
        /// after the status list has been filled.
        /// </summary>
        private void Init()
        {
            this.SelectPatClickCommand = new ViewModelCommand(parameter => this.SelectPatClickExecute(parameter));
            this.CompleteClickCommand = new ViewModelCommand(parameter => this.CompleteClickExecute(parameter));
            this.CancelCompleteClickCommand = new ViewModelCommand(parameter => this.CancelCompleteClickExecute(parameter));

            this.AdPatInfoClickCommand = new ViewModelCommand(obj => this.AdPatInfoClickEx(obj));
            this.PaceSelectedCommand = new ViewModelCommand(obj => this.PaceSelectedEx(obj));
        }

        private void InitSubscribe()
        {
            // Each event published under this key triggers a full reload of the patient list. The
            // subscription is made once, in the constructor.
            base.EventAggregatorInstance.Subscribe(this, "FrmAddAdPatInfoViewModel-进度状态改变", obj =>
            {
                this.GetAdviserInfo();
            });
        }

        private void PaceSelectedEx(object obj)
        {
            if (obj != null)
            {
            }
        }

        private void AdPatInfoClickEx(object obj)
        {
            if (obj != null)
            {
                // Resolves the window by its type name and passes it the clicked item. ShowDialog
                // blocks until that window closes, and this method itself does not reload the list
                // afterwards.
                Window win = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmAddAdPatInfo", obj);
                win.ShowDialog();
            }
        }

        void GetAdviserInfo()
        {
            if (this.TreatmentPlanInfo == null)
                return;
            // Prepares the dispatcher helper before the task posts its result back to the UI.
            DispatcherHelper.Initialize();

            // The query runs on a pool thread, and only the assignment to LstUspOuHosInfoQry is
            // marshalled to the UI thread. Exceptions are caught inside the task and passed to
            // FrmShowError. The task is not awaited, so the caller returns before the list
            // changes.
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    List<uspHisOuPatientQry> ouhosInfo = OuPatientBusiness.GetAdviserList(UserProfiles.UserID, UserProfiles.LocationID, 0);
                    Action<List<uspHisOuPatientQry>> action = (uspOuHosInfoQry) =>
                        {
                            this.LstUspOuHosInfoQry = uspOuHosInfoQry;
                        };
                    DispatcherHelper.CheckBeginInvokeOnUI(action, ouhosInfo);
                }
                catch (Exception Exc)
                {
                    FrmShowError.Show(Exc);
                }
            });
        }

        #region Properties
        /// <summary>
        /// Each reload assigns a new list instance instead of editing this one in place.
        /// </summary>
        public List<uspHisOuPatientQry> LstUspOuHosInfoQry { get { return this._lstUspOuHosInfoQry; } set { base.SetProperty(ref this._lstUspOuHosInfoQry, value, true); } }

        public List<UspOuRecipeDtl> LstOuRecipeDtl { get { return this._lstOuRecipeDtl; } set { base.SetProperty(ref this._lstOuRecipeDtl, value, true); } }

        // 已就诊状态筛选
        public List<KeyValuePair<Int32, string>> LstPatStatus { get { return this._lstPatStatus; } set { base.SetProperty(ref this._lstPatStatus, value, true); } }

        // 已就诊状态选中
        public int IsChecked { get { return this._isChecked; } set { base.SetProperty(ref this._isChecked, value, true); } }

        public string Pace { get { return this._pace; } set { base.SetProperty(ref this._pace, value, true); } }
        #endregion
    }
}
