/*
 * Shows a dental visit's past medical record as a report, and lets the user move on to editing it.
 * Two subscriptions receive a registration ID and doctor name, store them and load the patient
 * through OuCharge. When the control loads, it fetches the visit's ToothEmr row, or falls back to
 * its ToothCaseHistory rows. If a viewer callback is set, PrintHistory merges those rows into one,
 * builds tooth-position rows and report parameters, and passes them to ShowReportViewer. The
 * modify command requires a ToothEmr row, then publishes the registration ID on this type's
 * aggregator and invokes the action callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;
using AlneDor.Utilities;
using AlneDor.Model.EnumDefine;
using AlneDor.WebInterface;
using AlneDor.Config;
using AlneDor.Config.Service;
using System.Xml.Serialization;
using AlneDor.Client.Base;
using System.Windows.Input;
namespace AlneDor.ViewModel.OuPatient
{
    public class FrmHistotyMedicalRecordViewModel : ViewModelBase
    {
        /// <summary>
        /// Aggregator keyed by this view model's type; ModifyPatientClickExecute publishes the
        /// selected registration ID on it.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmHistotyMedicalRecordViewModel));

        /// <summary>
        /// Set by the view; it receives a one-element list holding the merged history row, the
        /// report parameters and the tooth-position data source "ElereCordEMP". While it is null,
        /// loading still queries the data but shows nothing.
        /// </summary>
        public Action<List<ToothCaseHistory>, List<ReportParameter>, ReportDataSource> ShowReportViewer;

        internal FrmHistotyMedicalRecordViewModel()
        {
            Init();
        }

        private void Init()
        {
            InitCommand();
            SubscribeInit();
        }

        protected override void InitCommand()
        {
            UserControlLoadedCommand = new ViewModelCommand(parameter => { UserControlLoadedExectue(); });
            ModifyPatientCommand = new ViewModelCommand(parameter => { ModifyPatientClickExecute(parameter); });
        }

        private void SubscribeInit()
        {
            IEventAggregator ElereCord = AggregateMediator.Instance.GetEventAggregator(typeof(FrmElereCordViewModel));
            // Both subscriptions do the same work: the key is the registration ID and the value is
            // the doctor name. Setting CurrentPatient runs the nurse-name lookup in its setter.
            // One of these must arrive before the control loads, because loading does nothing
            // while _SelectMzRegID is 0.
            ElereCord.Subscribe<KeyValuePair<int, string>>(this, pub =>
            {
                _SelectMzRegID = pub.Key;
                _doctorName = pub.Value;
                CurrentPatient = OuCharge.GetHisOuPatientByMzRegID(_SelectMzRegID);
            });
            IEventAggregator ElectRecords = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.Treatment.FrmElectRecordsViewModel");
            ElectRecords.Subscribe<KeyValuePair<int, string>>(this, pub =>
            {
                _SelectMzRegID = pub.Key;
                _doctorName = pub.Value;
                CurrentPatient = OuCharge.GetHisOuPatientByMzRegID(_SelectMzRegID);
            });
        }

        private ToothCaseHistory _toothCaseHistoryInfo;
        private uspHisOuPatientQry _currentPatient;
        private string _doctorName = "";
        /// <summary>
        /// 0 means no visit has been selected; loading requires it to be above 0, and publishing
        /// requires it to be non-zero.
        /// </summary>
        private int _SelectMzRegID = 0;
        private List<ToothCaseHistory> _lstToothCaseHistory;

        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand UserControlUnLoadedCommand { get; private set; }
        public ICommand ModifyPatientCommand { get; private set; }

        private void ModifyPatientClickExecute(object parameter)
        {
            ///1,判断版本 
            bool blJudge = true;
            if (blJudge) //新的电子病历获取
            {
                // Only visits with at least one ToothEmr row can be modified; otherwise a message
                // is shown and nothing is published.
                if (DBClientService.GetList<ToothEmr>("MzRegId = @0", new object[] { _SelectMzRegID }).Count == 0)
                {
                    FrmMessageRemind.Show("旧版本电子病历无法在新版本修改");
                    return;
                }

            }
            if (_SelectMzRegID != 0 && _doctorName != null)
            {
                // Subscribers receive the ID before the action callback runs.
                SelfEventAggregator.Publish<int>(_SelectMzRegID);
                action();
            }
        }

        public Action action { get; set; }
        private void UserControlLoadedExectue()
        {
            if (_SelectMzRegID > 0)
            {
                bool isNewEmr = true;//是否新电子病历
                ToothEmr toothEmr = null;
                if (isNewEmr)
                {
                    List<ToothCaseHistory> list = new List<ToothCaseHistory>();
                    // Only the first ToothEmr row is used. Its fields are copied into a
                    // ToothCaseHistory so that both record formats flow through the same list
                    // type.
                    toothEmr = DBClientService.GetList<ToothEmr>("MzRegId = @0", new object[] { _SelectMzRegID }).FirstOrDefault();
                    if (toothEmr != null)
                    {
                        ToothCaseHistory toothCaseHistory = new ToothCaseHistory()
                        {
                            MainInform = toothEmr.MainInform,
                            SickHist = toothEmr.SickHist,
                            AdviceNotice = toothEmr.AdviceNotice,
                            ID = toothEmr.ID
                        };
                        list.Add(toothCaseHistory);
                        LstToothCaseHistory = list;
                    }
                    else
                    {
                        // The fallback may return an empty list, in which case the report is not
                        // shown.
                        LstToothCaseHistory = DBClientService.GetList<ToothCaseHistory>("MzRegId = @0 ", new object[] { _SelectMzRegID });

                    }
                }
                if (ShowReportViewer != null)
                {
                    if (CurrentPatient != null && LstToothCaseHistory != null && LstToothCaseHistory.Count > 0)
                    {
                        // Tells PrintHistory whether tooth positions can be looked up by a
                        // ToothEmr ID.
                        PrintHistory(toothEmr != null);
                    }
                }
            }
        }

        /// <summary>
        /// 打印病历
        /// </summary>
        /// <param name="hasToothEmr">the visit has a new-format ToothEmr record</param>
        private void PrintHistory(bool hasToothEmr)
        {
            if (LstToothCaseHistory != null && LstToothCaseHistory.Count > 0)
            {
                // Merges all entries into one row, numbering each. Example with MainInform "A" and
                // "B": the null start concatenates as empty, giving "1、A\r\n2、B\r\n". ID and
                // AdviceNotice are overwritten on each pass, so the last entry's values remain.
                ToothCaseHistory ToothCaseHistory = new ToothCaseHistory();
                for (int i = 0; i < LstToothCaseHistory.Count; i++)
                {
                    ToothCaseHistory.MainInform = ToothCaseHistory.MainInform + (i + 1) + "、" + LstToothCaseHistory[i].MainInform + "\r\n";
                    ToothCaseHistory.SickHist = ToothCaseHistory.SickHist + (i + 1) + "、" + LstToothCaseHistory[i].SickHist + "\r\n";
                    ToothCaseHistory.ID = LstToothCaseHistory[i].ID;
                    ToothCaseHistory.AdviceNotice = LstToothCaseHistory[i].AdviceNotice;
                }
                List<ToothCaseHistory> lstPrint = new List<ToothCaseHistory>();
                lstPrint.Add(ToothCaseHistory);
                #region 1、判断版本 
                bool blJudge = true;
                #endregion
                List<RptToothPosition> lstToothFromMzReg = new List<RptToothPosition>();
                if (blJudge == true)
                {
                    // For a new-format record, tooth positions are looked up with the last entry's ID. When some are found,
                    // the advice is appended as an extra row with IsClearTooths set. When none are
                    // found, the positions are built from the history list instead.
                    if (hasToothEmr)
                    {
                        lstToothFromMzReg = OuClinicDiagnosis.GetToothCaseHistoryFromToothEmr(ToothCaseHistory.ID);
                    }

                    if (lstToothFromMzReg.Count > 0)
                    {
                        RptToothPosition toothPosition = new RptToothPosition();
                        toothPosition.Content = ToothCaseHistory.AdviceNotice;
                        toothPosition.Source = EnumRecordType.AdviceNotice.ToString();
                        toothPosition.IsClearTooths = true;
                        lstToothFromMzReg.Add(toothPosition);
                    }
                    else
                    {
                        // The fallback works from the whole unmerged list, not the merged row.
                        lstToothFromMzReg = ToothsHelper.MakeRptToothSubData(this.LstToothCaseHistory);
                    }
                }

                List<ReportParameter> lstParam = new List<ReportParameter>();
                // Parameter names must match those declared in the report definition. The doctor
                // name comes from the subscription, not the patient record, and the clinic name
                // comes from the logged-in user's location.
                lstParam.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
                lstParam.Add(new ReportParameter("PatientName", CurrentPatient.PatientName));
                lstParam.Add(new ReportParameter("AgeString", CurrentPatient.AgeString));
                lstParam.Add(new ReportParameter("Sex", CurrentPatient.Sex));
                lstParam.Add(new ReportParameter("PatTypeName", CurrentPatient.PatTypeName));
                lstParam.Add(new ReportParameter("Mobile", CurrentPatient.Mobile));
                lstParam.Add(new ReportParameter("DoctorName", _doctorName));
                lstParam.Add(new ReportParameter("NurseName", CurrentPatient.NurseName));
                lstParam.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
                ShowReportViewer(lstPrint, lstParam, new ReportDataSource("ElereCordEMP", lstToothFromMzReg));
            }
        }
        /// <summary>
        /// UserControl的UnLoaded触发事件处理方法
        /// </summary>
        private void UserControlUnLoadedExecute(object parameter)
        {

        }

        public ToothCaseHistory ToothCaseHistoryInfo { get { return _toothCaseHistoryInfo; } set { SetProperty(ref _toothCaseHistoryInfo, value); } }

        public uspHisOuPatientQry CurrentPatient
        {
            get
            {
                return _currentPatient;
            }
            set
            {
                SetProperty(ref _currentPatient, value);
                // After storing, fills a blank NurseName from the BsUser with that NurseId. The
                // change is made on the object just stored, after SetProperty has run. It is
                // skipped when NurseId is 0 or the user is not found.
                if (_currentPatient != null && _currentPatient.NurseId != 0 && (_currentPatient.NurseName == null || _currentPatient.NurseName.Trim() == ""))
                {
                    BsUser userModel = DBClientService.GetModelByID<BsUser>(CurrentPatient.NurseId);
                    if (userModel != null) _currentPatient.NurseName = userModel.Name;
                }
            }
        }

        public List<ToothCaseHistory> LstToothCaseHistory
        {
            get
            {
                return _lstToothCaseHistory;
            }
            set
            {
                base.SetProperty(ref _lstToothCaseHistory, value, false);
            }
        }
    }
}
