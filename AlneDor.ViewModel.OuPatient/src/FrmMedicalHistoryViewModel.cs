using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// Edits a patient's medical history: rows removed from the grid are held in DelMedicalHistory
    /// until SaveRowCommand sends both lists to the server in one call.
    /// </summary>
    public class FrmMedicalHistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only when the history event arrives; until then it stays 0, and saving stamps that 0
        /// onto every row.
        /// </summary>
        public int Patid;
        public FrmMedicalHistoryViewModel()
        {
            Init();
            SubscribeInit();
        }
        /// <summary>
        /// 订阅注册的病人信息
        /// </summary>
        private void SubscribeInit()
        {
            // The event carries a patient id: the list is reloaded from the database for that
            // patient and Patid is set to match, so later saves and reloads use the same id. The
            // pending deletions of the previous patient are dropped.
            EventAggregatorInstance.Subscribe<int>(this, "FrmMedicalHistoryViewModel-病史", (PatId) =>
            {            
                DelMedicalHistory.Clear();
                LstMedicalHistory = DBClientService.GetList<MedicalHistory>("PatId = @0",new object[]{PatId}).ToObservableCollection();
                Patid = PatId;
            });
        }
        #region 
        private ICommand saveRowCommand;
        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveRowCommand
        {
            get
            {
                return saveRowCommand;
            }
            private set
            {
                saveRowCommand = value;
            }
        }
        private ICommand addNewRowCommand;
        /// <summary>
        /// 添加命令
        /// </summary>
        public ICommand AddNewRowCommand
        {
            get
            {
                return addNewRowCommand;
            }
            private set
            {
                addNewRowCommand = value;
            }
        }
        private ICommand buttonDeleteClickCommand;
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand ButtonDeleteClickCommand
        {
            get
            {
                return buttonDeleteClickCommand;
            }
            private set
            {
                buttonDeleteClickCommand = value;
            }
        }
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            AddNewRowCommand = new ViewModelCommand(parameter =>
            {
                AddNewRowExecute(parameter);
            });
            SaveRowCommand = new ViewModelCommand(parameter =>
            {
                SaveRowExecute(parameter);
            });
            ButtonDeleteClickCommand = new ViewModelCommand(parameter =>
            {
                ButtonDeleteClickExecute(parameter);
            });
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // The "is" test already rejects null; anything that is not a MedicalHistory is
            // ignored.
            if (parameter != null && parameter is MedicalHistory)
            {
                MedicalHistory medicalHistory = parameter as MedicalHistory;
                // The row moves from the visible list to the pending-delete list; nothing reaches
                // the database until save.
                LstMedicalHistory.Remove(medicalHistory);
                DelMedicalHistory.Add(medicalHistory);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveRowExecute(object parameter)
        {
            // Every remaining row, new or unchanged, gets the current patient id and is flagged as
            // modified, so the save call receives all of them as rows to write.
            LstMedicalHistory.ToList().ForEach(t => {
                t.PatId =Patid;
                t.IsModify = true;
            });
            // Deleted rows and current rows go in the same call; the returned message is shown as
            // is, whether it reports success or an error.
            ReturnValue returnValue = OuClinicDiagnosis.SaveMedicalHistory(DelMedicalHistory.ToList(), LstMedicalHistory.ToList());
            FrmMessageRemind.Show(returnValue.ErrorMsg);
            // On an error nothing was written, so the grid and the pending deletions stay as
            // edited and can be saved again.
            if (returnValue.ErrorCode != 0) return;
            // After a successful save the grid is reloaded from the database, so rows with no
            // patient id disappear from view; the pending deletions are cleared with it.
            DelMedicalHistory.Clear();
            LstMedicalHistory= DBClientService.GetList<MedicalHistory>("PatId = @0", new object[] { Patid }).ToObservableCollection();
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="parameter"></param>
        private void AddNewRowExecute(object parameter)
        {
            // A new row starts with default values; its PatId is set only at save time.
            LstMedicalHistory.Add(new MedicalHistory());
        }
        #region 属性
        /// <summary>
        /// Cleared after a successful save and when the patient changes, so each deletion is sent once.
        /// </summary>
        private ObservableCollection<MedicalHistory> _delMedicalHistory = new ObservableCollection<MedicalHistory>();
        /// <summary>
        /// 删除数据
        /// </summary>
        public ObservableCollection<MedicalHistory> DelMedicalHistory
        {
            get
            {
                return _delMedicalHistory;
            }
            set
            {
                SetProperty(ref _delMedicalHistory, value);
            }
        }

        private ObservableCollection<MedicalHistory> _lstMedicalHistory = new ObservableCollection<MedicalHistory>();
        /// <summary>
        /// 病史信息
        /// </summary>
        public ObservableCollection<MedicalHistory> LstMedicalHistory
        {
            get
            {
                return _lstMedicalHistory;
            }
            set
            {
                SetProperty(ref _lstMedicalHistory, value);
            }
        }
        #endregion
    }
}
