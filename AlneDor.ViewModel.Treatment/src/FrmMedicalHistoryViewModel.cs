using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// Edits a patient's medical history rows. Deletions are collected and sent together with the
    /// kept rows when the user saves.
    /// </summary>
    public class FrmMedicalHistoryViewModel : ViewModelBase
    {
        public int Patid;
        public FrmMedicalHistoryViewModel()
        {
            Init();
            SubscribeInit();
        }

        private void SubscribeInit()
        {
            // Loads the history for the patient sent with the event and remembers that ID for
            // save. The pending deletion list is cleared when the patient changes.
            EventAggregatorInstance.Subscribe<int>(this, "FrmMedicalHistoryViewModel-病史", (PatId) =>
            {
                DelMedicalHistory.Clear();
                LstMedicalHistory = Service.DBClientService.GetList<MedicalHistory>("PatId = @0", PatId).ToObservableCollection();
                Patid = PatId;
            });
        }

        private ObservableCollection<MedicalHistory> _delMedicalHistory = new ObservableCollection<MedicalHistory>();
        private ObservableCollection<MedicalHistory> _lstMedicalHistory = new ObservableCollection<MedicalHistory>();

        public ICommand SaveRowCommand { get; private set; }

        public ICommand AddNewRowCommand { get; private set; }

        public ICommand ButtonDeleteClickCommand { get; private set; }

        private void Init()
        {
            AddNewRowCommand = new ViewModelCommand(
                (parameter) => AddNewRowExecute(parameter)
                );
            SaveRowCommand = new ViewModelCommand(
                (parameter) => SaveRowExecute(parameter)
                );
            ButtonDeleteClickCommand = new ViewModelCommand(parameter => ButtonDeleteClickExecute(parameter));
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            if (parameter != null && parameter is MedicalHistory)
            {
                var curModel = parameter as MedicalHistory;
                // The row is only removed from the screen here; the database delete happens on the
                // next save.
                LstMedicalHistory.Remove(curModel);
                DelMedicalHistory.Add(curModel);
            }
        }

        private void SaveRowExecute(object parameter)
        {
            // Every row is stamped with the current patient and flagged as modified, so new rows
            // added with no patient are attached and unchanged rows are written again.
            LstMedicalHistory.ToList().ForEach(t => { t.PatId = Patid; t.IsModify = true; });
            ReturnValue rv = Service.OuClinicDiagnosis.SaveMedicalHistory(DelMedicalHistory.ToList(), LstMedicalHistory.ToList());
            FrmMessageRemind.Show(rv.ErrorMsg);
            // On an error nothing was written, so the grid and the pending deletions stay as
            // edited and can be saved again.
            if (rv.ErrorCode != 0) return;
            // After a successful save it reloads from the database so new rows get their IDs.
            // DelMedicalHistory is cleared, so the same deletions are not sent again on the next save.
            DelMedicalHistory.Clear();
            LstMedicalHistory = Service.DBClientService.GetList<MedicalHistory>("PatId = @0", Patid).ToObservableCollection();
        }

        private void AddNewRowExecute(object parameter)
        {
            // Starts with default values; the patient ID is filled in only at save time.
            LstMedicalHistory.Add(new MedicalHistory());
        }

        public ObservableCollection<MedicalHistory> DelMedicalHistory
        {
            get { return _delMedicalHistory; }
            set { SetProperty(ref _delMedicalHistory, value); }
        }

        /// <summary>
        /// 病史
        /// </summary>
        public ObservableCollection<MedicalHistory> LstMedicalHistory
        {
            get { return _lstMedicalHistory; }
            set { SetProperty(ref _lstMedicalHistory, value); }
        }
    }
}
