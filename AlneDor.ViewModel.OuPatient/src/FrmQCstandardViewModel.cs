    /*
     * Keeps an editable grid of QC standard rows in step with the database and with a list of
     * active machines. On load, the machines come from the local cache and the rows come from the
     * database, and the pending-deletion list is reset. Delete moves a row from the editable list
     * into that pending list. Save sends both lists in one call and then reloads everything.
     * Delete and save each check the user's permission first and show a message instead of acting
     * when it is missing.
     */
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using AlneDor.Client.Base;
    using AlneDor.Config;
    using AlneDor.Config.Common;
    using AlneDor.Config.Service;
    using AlneDor.Framework.Services;
    using AlneDor.Model;
    using AlneDor.Model.Custom;
    using AlneDor.Model.Parameter;
    using AlneDor.MvvmFrame.Auxiliary;
    using AlneDor.Toolkit;

    namespace AlneDor.ViewModel.OuPatient
    {
        /// <summary>
        /// FrmQCstandardViewModel
        /// </summary>
        public class FrmQCstandardViewModel : ViewModelBase
        {

         #region ***** 构造函数 *****/

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmQCstandardViewModel()
        {
            // The commands are created here, so they exist before the view binds to them.
            Init();
        }


        #endregion

        #region  *****  Command *****/

        #region    UserControlLoadedCommand
        private ICommand _userControlLoadedCommand;

        /// <summary>
        /// From 控件加载Command
        /// </summary>
        public ICommand UserControlLoadedCommand
        {
            get { return _userControlLoadedCommand; }
            private set { _userControlLoadedCommand = value; }
        } 
        #endregion

        #region    SaveRowCommand
        private ICommand _saveRowCommand;

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveRowCommand
        {
            get { return _saveRowCommand; }
            private set { _saveRowCommand = value; }
        } 
        #endregion

        #region    AddNewRowCommand
        private ICommand _addNewRowCommand;

        /// <summary>
        /// 新增
        /// </summary>
        public ICommand AddNewRowCommand
        {
            get { return _addNewRowCommand; }
            private set { _addNewRowCommand = value; }
        } 
        #endregion

        #region    ButtonDeleteClickCommand
        /// <summary>
        /// 刪除
        /// </summary>
        private ICommand _buttonDeleteClickCommand;
        public ICommand ButtonDeleteClickCommand
        {
            get { return _buttonDeleteClickCommand; }
            private set { _buttonDeleteClickCommand = value; }
        } 
        #endregion

        #region   私有方法
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Each command forwards its parameter to a private Execute method; delete needs it,
            // and the others ignore it.
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            AddNewRowCommand = new ViewModelCommand(parameter => AddNewRowExecute(parameter));
            SaveRowCommand = new ViewModelCommand(parameter => SaveRowExecute(parameter));
            ButtonDeleteClickCommand = new ViewModelCommand(parameter => ButtonDeleteClickExecute(parameter));
        }

        /// <summary>
        /// 【命令】执行窗体加载命令,加载数据。
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {
            // Only active machines are offered, sorted by their OrderBy value, for choosing a
            // row's CKMId.
            LstCKMachine = UtilsLocCache.GetCache<CKMachine>(t => t.IsActive, true).OrderBy(t => t.OrderBy).ToList();
            // The whole QC standard table is loaded, with no filter.
            LstBsQCstandard =DBClientService.GetAllList<QCstandard>().ToObservableCollection();
            // A fresh empty list means deletions already sent by an earlier save are not sent
            // again.
            DelBsQCstandard = new ObservableCollection<QCstandard>();
        }

        /// <summary>
        /// 刪除
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // A null parameter or one that is not a QCstandard does nothing.
            if (parameter != null && parameter is QCstandard)
            {
                // The deletion right is checked separately from the editing right that save
                // checks.
                if (!IsCanAccessThisModule("诊疗业务", "QC质控", "删除/作废"))
                {
                    MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                }
                else
                {
                    QCstandard ehrsentence = parameter as QCstandard;
                    // The row only leaves the grid here; it is removed from the database when save
                    // passes the pending list.
                    LstBsQCstandard.Remove(ehrsentence);
                    DelBsQCstandard.Add(ehrsentence);
                }

            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveRowExecute(object parameter)
        {
            // Without the editing right, neither the pending deletions nor the edits are sent.
            if (!IsCanAccessThisModule("诊疗业务", "QC质控", "编辑"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
            }
            else
            {
                // Rows with CKMId of zero or less, or with an empty QCName or QCCode, are dropped
                // and not saved. For example, a blank row from add that was never filled in is
                // simply discarded.
                LstBsQCstandard = LstBsQCstandard.Where(t => t.CKMId >0 && !string.IsNullOrEmpty(t.QCName) && !string.IsNullOrEmpty(t.QCCode)).ToObservableCollection();
                // Every remaining row is flagged as modified, so the save call gets all rows as
                // changes, not just the edited ones.
                LstBsQCstandard.ToList().ForEach(t => t.IsModify = true);
                // Deletions and the kept rows go in a single call, and its ErrorMsg is shown
                // whatever the outcome.
                ReturnValue retValue = OuClinicDiagnosis.SaveBsQCstandard(DelBsQCstandard.ToList(), LstBsQCstandard.ToList());
                FrmMessageRemind.Show(retValue.ErrorMsg);
                // The reload replaces the grid with database values and clears the pending
                // deletions.
                UserControlLoadedExecute(null);
            }

        }
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="parameter"></param>
        private void AddNewRowExecute(object parameter)
        {
            // The new row starts empty and survives save only once CKMId, QCName and QCCode are
            // filled in.
            LstBsQCstandard.Add(new QCstandard());
        } 
          #endregion
        #endregion


        #region   属性DelBsQCstandard
        /// <summary>
        /// Rows removed through delete and not yet saved.
        /// </summary>
        private ObservableCollection<QCstandard> _delBsQCstandard = new ObservableCollection<QCstandard>();

        public ObservableCollection<QCstandard> DelBsQCstandard
        {
            get { return _delBsQCstandard; }
            set { SetProperty(ref _delBsQCstandard, value, true); }
        } 
	    #endregion 

        #region   属性LstBsQCstandard
        /// <summary>
        /// Starts empty, so add works before the load command has run.
        /// </summary>
        private ObservableCollection<QCstandard> _lstBsQCstandard = new ObservableCollection<QCstandard>();

        public ObservableCollection<QCstandard> LstBsQCstandard
        {
            get { return _lstBsQCstandard; }
            set { SetProperty(ref _lstBsQCstandard, value, true); }
        } 
	    #endregion

        #region   属性LstCKMachine
        /// <summary>
        /// Source list of active machines for the grid; it is replaced, not changed in place, on
        /// each load.
        /// </summary>
        private List<CKMachine> _lstCKMachine = new List<CKMachine>();

        public List<CKMachine> LstCKMachine
        {
            get { return _lstCKMachine; }
            set { SetProperty(ref _lstCKMachine, value, true); }
        } 
	    #endregion 

    }
}
