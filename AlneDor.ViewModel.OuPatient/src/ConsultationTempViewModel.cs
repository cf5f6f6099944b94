/*
 * Loads every stored consultation template on a background worker when constructed, then lets the
 * user filter by name, create, edit, save and delete templates. The commands share one current
 * template: New, the ConsultationViewModel message and the selected list item all set it, and Save
 * and Delete act on it. Save updates a template that has an ID and adds one that has none. After a
 * successful save, the list is reloaded and `true` is published on this class's own event
 * aggregator. `_searched` remembers the last applied filter, and Refresh clears it so a reload
 * counts as an unfiltered state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Utilities;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.ViewModel.Presenter;
using System.ComponentModel;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 会诊模板
    /// </summary>
    public class ConsultationTempViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only for the first load: Refresh runs on the worker thread, and any exception it
        /// throws arrives in the completed handler.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// This is the aggregator keyed by this class, not the one it subscribes to; after each
        /// save, SaveItemClickExecute publishes a bool on it.
        /// </summary>
        IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(ConsultationTempViewModel));
        public ConsultationTempViewModel()
        {
            Init();
            SubscribeInit();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // Both handlers are attached before the worker starts, so a failure in the first
            // Refresh is always reported.
            bw.RunWorkerAsync();
        }

        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            Refresh();
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Shows the exception message that Refresh threw on the worker thread.
            if (e.Error != null)
                FrmMessageRemind.Show("加载失败：" + e.Error.Message);
        }

        private void SubscribeInit()
        {
            //订阅消息
            IEventAggregator EventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(ConsultationViewModel));

            // Another view sends an OuConsultation, and it is turned into a new, unsaved template
            // (no ID). Only its reason and advice are copied, so CheckSave will still refuse it
            // until a name is entered.
            EventAggregator.Subscribe<OuConsultation>(this, ouConsultation =>
                {
                    CanChange = false;
                    CurrentTmpOuConsultation = new TmpOuConsultation()
                    {
                        OperId = UserProfiles.UserID,
                        OperTime = DBClientService.GetServerTime(),
                        ConsultationAdvice = ouConsultation.ConsultationAdvice,
                        ConsultationReason = ouConsultation.ConsultationReason,
                        IsActive = true,
                        OrderBy = 0
                    };
                });
        }

        #region 命令
        public ICommand OnLoadedCommand { get; private set; }
        public ICommand TempItemDoubleClickCommand { get; private set; }
        public ICommand TextBoxLostFocusCommand { get; private set; }
        public ICommand NewItemClickCommand { get; private set; }
        public ICommand SaveItemClickCommand { get; private set; }
        public ICommand DeleteItemClickCommand { get; private set; }

        /// <summary>
        /// Called once from Init in the constructor. Delete ignores the command parameter, and the
        /// lost-focus command passes the search box text through as-is.
        /// </summary>
        protected override void InitCommand()
        {
            SaveItemClickCommand = new ViewModelCommand((parameter) =>
            {
                SaveItemClickExecute(parameter);
            });

            DeleteItemClickCommand = new ViewModelCommand((parameter) =>
            {
                Delete();
            });

            TextBoxLostFocusCommand = new ViewModelCommand(obj =>
            {
                TextBoxLostFocus(obj);
            });

            NewItemClickCommand = new ViewModelCommand(obj =>
            {
                NewItemClickExecute();
            });

        }
        #endregion

        #region 初始化
        private void Init()
        {

            InitCommand();
        }
        #endregion
        #region
        private TmpOuConsultation _currentOuConsultation;

        private List<TmpOuConsultation> _lstTmpOuConsultation = new List<TmpOuConsultation>();
        /// <summary>
        /// 模板列表
        /// </summary>
        public List<TmpOuConsultation> LstTmpOuConsultation
        {
            get
            {
                return _lstTmpOuConsultation;
            }
            set
            {
                SetProperty<List<TmpOuConsultation>>(ref _lstTmpOuConsultation, value);
            }
        }
        public TmpOuConsultation CurrentTmpOuConsultation
        {
            get
            {
                // Callers never get null: setting null, as Delete does, makes the next read create
                // an empty template.
                if (_currentOuConsultation == null)
                    _currentOuConsultation = new TmpOuConsultation();
                return _currentOuConsultation;
            }
            set
            {
                SetProperty<TmpOuConsultation>(ref _currentOuConsultation, value);
            }
        }

        /// <summary>
        /// 是否能够编辑
        /// </summary>
        private bool _canChange = false;

        public bool CanChange
        {
            get
            {
                return _canChange;
            }
            set
            {
                SetProperty<bool>(ref _canChange, value);
            }
        }
        #endregion

        #region 命令逻辑
        private void LoaderCallBack(IAsyncResult ar)
        {
        }

        private void OnLoadedExecute(object parameter)
        {
        }
        private void CancelItemClickExecute()
        {

        }

        private void TempItemDoubleClickExecute(object parameter)
        {
            if (parameter != null)
            {
            }
        }

        /// <summary>
        /// The last search text that was applied; an empty string means the full list is showing.
        /// </summary>
        private string _searched = "";

        /// <summary>
        /// 离开检索框时
        /// </summary>
        /// <param name="param"></param>
        private void TextBoxLostFocus(object param)
        {
            // 检索文字没改（只是离开检索框）时不重新筛选，免得重新载入并换掉正在编辑的模板
            string searched = param == null || param.ToString().Trim() == "" ? "" : param.ToString();
            if (param != null && searched != _searched)
            {
                _searched = searched;
                List<TmpOuConsultation> lst;
                // The filter uses the untrimmed text, and String.Contains is case-sensitive, so
                // "ab " only matches names that contain "ab" followed by a space.
                string condition = param.ToString();
                if (condition.Trim() != string.Empty)
                {
                    // Filters the full table (read as Refresh reads it), so each search starts from
                    // every stored template. A template whose TmpName is null would make Contains throw.
                    lst = DBClientService.GetAllList<TmpOuConsultation>().OrderBy(t => t.OrderBy).ToList().FindAll(t => t.TmpName.Contains(condition));
                    LstTmpOuConsultation = lst;
                }
                else
                    Refresh();
            }
        }

        /// <summary>
        /// 新建
        /// </summary>
        private void NewItemClickExecute()
        {
            // The new template is editable and has no ID, so a later save goes through AddNew. The
            // operator and time are stamped again at save.
            CanChange = true;
            CurrentTmpOuConsultation = new TmpOuConsultation()
            {
                OperId = UserProfiles.UserID,
                OperTime = DBClientService.GetServerTime(),
                IsActive = true,
                OrderBy = 0
            };
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void SaveItemClickExecute(object param)
        {
            if (CurrentTmpOuConsultation != null)
            {
                // CheckSave shows its own messages, so a failed check just stops the save with
                // nothing written.
                if (!CheckSave()) return;
                // For example, a template loaded from the list with ID 5 is updated; one from New
                // or the ConsultationViewModel message, whose ID was never assigned here, is
                // inserted.
                if (CurrentTmpOuConsultation.ID > 0)
                {
                    Save();
                }
                else
                {
                    AddNew();
                }
                CanChange = false;
                Refresh();
                var b = true;
                // Sent after the reload, so subscribers are told only once the save has succeeded
                // and the list has been refreshed.
                SelfEventAggregator.Publish<bool>(b);
            }
        }

        /// <summary>
        /// 新增
        /// </summary>
        public void AddNew()
        {
            // The operator and time are overwritten at save time, whatever they were when the
            // template was created.
            CurrentTmpOuConsultation.OperId = UserProfiles.UserID;
            CurrentTmpOuConsultation.OperTime = DBClientService.GetServerTime();
            DBClientService.Add<TmpOuConsultation>(CurrentTmpOuConsultation);
            FrmMessageRemind.Show("新增成功！");
            
        }

        /// <summary>
        /// 检查新增数据是否正确
        /// </summary>
        /// <returns></returns>
        private bool CheckSave()
        {
            bool bl = true;
            // Both checks always run, so an entry with no name and no reason gets two messages
            // before it is rejected.
            if (string.IsNullOrEmpty(CurrentTmpOuConsultation.TmpName))
            {
                 FrmMessageRemind.Show("模板名称不能为空！"); 
                bl = false;
            }
            if (string.IsNullOrEmpty(CurrentTmpOuConsultation.ConsultationReason))
            {
                 FrmMessageRemind.Show("会诊理由和目的不能为空！"); 
                bl = false;
            }
            if (string.IsNullOrEmpty(CurrentTmpOuConsultation.ConsultationAdvice))
            {
                // An empty advice does not block saving; it is stored as a single space.
                CurrentTmpOuConsultation.ConsultationAdvice=" ";
            }
            return bl;
        }

        public void Save()
        {
            CurrentTmpOuConsultation.OperId = UserProfiles.UserID;
            CurrentTmpOuConsultation.OperTime = DBClientService.GetServerTime();

            DBClientService.Update(CurrentTmpOuConsultation);
            FrmMessageRemind.Show("修改成功！");
        }

        public void Delete()
        {
            if (CurrentTmpOuConsultation == null)
                return;
            if (CurrentTmpOuConsultation.ID == 0)
                return;
            //删除前提示是否确认
            bool? tempDialog = Client.Base.FrmMessageBox.ShowDialog(string.Format("是否删除记录：{0} ？", CurrentTmpOuConsultation.TmpName), "系统提示");
            // Only an explicit confirmation deletes; a false or null dialog result leaves the
            // record.
            if (tempDialog == true && tempDialog != null)
            {
                DBClientService.DeleteModelByID<TmpOuConsultation>(CurrentTmpOuConsultation.ID);
                Client.Base.FrmMessageRemind.Show("删除成功");
                CanChange = false;
                // Clearing the list matters here because Refresh leaves the list alone when the
                // table comes back empty. Without this, deleting the last template would leave it
                // showing.
                LstTmpOuConsultation = new List<TmpOuConsultation>();
                CurrentTmpOuConsultation = null;
                //这里需要重新加载
                Refresh();
            }
        }


        /// <summary>
        /// 重新加载数据
        /// </summary>
        private void Refresh()
        {
            // 重新载入的是全部模板：检索框里有字时，离开须再筛选
            _searched = "";
            // Only a non-empty result replaces the list and selection, so when the table is empty
            // the previous list and current template stay on screen. An unsaved template (one
            // 远程会诊's 保存模板 hands in before the first load returns) is kept.
            List<TmpOuConsultation> lstAll = DBClientService.GetAllList<TmpOuConsultation>();
            if (lstAll.Count > 0)
            {
                // Sorted ascending by OrderBy. LINQ OrderBy is stable, so templates with equal
                // values, such as 0, keep the order the table returned.
                LstTmpOuConsultation = lstAll.OrderBy(t => t.OrderBy).ToList();
                // A current template with an ID is already stored, so the selection moves to the
                // first sorted template; one with no ID is left in place.
                if (CurrentTmpOuConsultation == null || CurrentTmpOuConsultation.ID > 0)
                    CurrentTmpOuConsultation = LstTmpOuConsultation.FirstOrDefault();
            }
        }
        #endregion
    }
}
