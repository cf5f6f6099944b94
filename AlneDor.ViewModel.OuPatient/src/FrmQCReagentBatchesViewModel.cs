/*
 * Maintains reagent batch rows for QC, with an optional filter by analyser. Loading reads all
 * batches into one collection shared by the full and the displayed properties, along with the
 * active analysers and QC standards. Add and delete keep the full list in step with whatever
 * subset is displayed, and deleted rows wait in DelQCReagentBatches. Delete and save first check
 * module permissions. Save then sends only complete rows from the full list, shows the returned
 * message and reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 质控检测项/试剂批次维护视图模型
    /// </summary>
    public class FrmQCReagentBatchesViewModel : ViewModelBase
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmQCReagentBatchesViewModel()
        {
            // Only commands are wired here; data arrives when the view raises
            // UserControlLoadedCommand.
            this.Init();
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 保存一行
        /// </summary>
        public ICommand SaveRowCommand { get; private set; }

        /// <summary>
        /// 添加一行
        /// </summary>
        public ICommand AddNewRowCommand { get; private set; }

        /// <summary>
        /// 删除一行
        /// </summary>
        public ICommand ButtonDeleteClickCommand { get; private set; }

        /// <summary>
        /// 分类改变事件
        /// </summary>
        public ICommand SelectionChangedCommand { get; private set; }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Each command forwards its parameter unchanged to the private handler of the same
            // name, and no CanExecute delegate is passed.
            this.UserControlLoadedCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.UserControlLoadedExecute(parameter);
            }));
            this.AddNewRowCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.AddNewRowExecute(parameter);
            }));
            this.SaveRowCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.SaveRowExecute(parameter);
            }));
            this.ButtonDeleteClickCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.ButtonDeleteClickExecute(parameter);
            }));
            this.SelectionChangedCommand = new ViewModelCommand(new Action<object>((parameter) =>
            {
                this.SelectionChangedExecute(parameter);
            }));
        }

        /// <summary>
        /// 质控标准管理
        /// </summary>
        private ObservableCollection<QCReagentBatches> _delQCReagentBatches = new ObservableCollection<QCReagentBatches>();
        /// <summary>
        /// 质控标准管理
        /// </summary>
        public ObservableCollection<QCReagentBatches> DelQCReagentBatches
        {
            get
            {
                return this._delQCReagentBatches;
            }
            set
            {
                this.SetProperty(ref this._delQCReagentBatches, value, true, null);
            }
        }

        /// <summary>
        /// 质控标准管理
        /// </summary>
        private ObservableCollection<QCReagentBatches> _lstQCReagentBatchesAll = new ObservableCollection<QCReagentBatches>();
        /// <summary>
        /// 质控标准管理
        /// </summary>
        public ObservableCollection<QCReagentBatches> LstQCReagentBatchesAll
        {
            get
            {
                return this._lstQCReagentBatchesAll;
            }
            set
            {
                this.SetProperty(ref this._lstQCReagentBatchesAll, value, true, null);
            }
        }

        /// <summary>
        /// 质控标准管理
        /// </summary>
        private ObservableCollection<QCReagentBatches> _lstQCReagentBatches = new ObservableCollection<QCReagentBatches>();
        /// <summary>
        /// 质控标准管理
        /// </summary>
        public ObservableCollection<QCReagentBatches> LstQCReagentBatches
        {
            get
            {
                return this._lstQCReagentBatches;
            }
            set
            {
                this.SetProperty(ref this._lstQCReagentBatches, value, true, null);
            }
        }

        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        private ObservableCollection<QCstandard> _lstBsQCstandard = new ObservableCollection<QCstandard>();
        /// <summary>
        /// 质控检测项项目维护
        /// </summary>
        public ObservableCollection<QCstandard> LstBsQCstandard
        {
            get
            {
                return this._lstBsQCstandard;
            }
            set
            {
                this.SetProperty(ref this._lstBsQCstandard, value, true, null);
            }
        }

        /// <summary>
        /// CK仪器是否激活
        /// </summary>
        private List<CKMachine> _lstCKMachine = new List<CKMachine>();
        /// <summary>
        /// CK仪器是否激活
        /// </summary>
        public List<CKMachine> LstCKMachine
        {
            get
            {
                return this._lstCKMachine;
            }
            set
            {
                this.SetProperty(ref this._lstCKMachine, value, true, null);
            }
        }

        /// <summary>
        /// 分类选项框改变事件
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectionChangedExecute(object parameter)
        {
            if (parameter is int)
            {
                // The parameter is already a boxed int, so parsing its text recovers the same
                // value.
                int selectedIndex = int.Parse(parameter.ToString());

                // Value 0 shows every batch by reusing the full collection itself rather than a
                // copy.
                if (selectedIndex == 0)
                {
                    this.LstQCReagentBatches = this.LstQCReagentBatchesAll;
                }
                else
                {
                    // A nonzero value is the chosen analyser's ID and is compared with CKMId. The
                    // filtered result is a new collection holding the same row objects; 新增 and 删除
                    // also change the full list, which is what 保存 sends.
                    this.LstQCReagentBatches = this.LstQCReagentBatchesAll.Where(t => t.CKMId == selectedIndex).ToObservableCollection();
                }

            }
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Only active instruments are loaded, sorted by their OrderBy value.
            LstCKMachine = UtilsLocCache.GetCache<CKMachine>(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();

            // The same instance is assigned to both properties, so the unfiltered view is the full
            // list. Each load also resets any analyser filter.
            this.LstQCReagentBatches = this.LstQCReagentBatchesAll = DBClientService.GetAllList<QCReagentBatches>().ToObservableCollection();

            this.LstBsQCstandard = DBClientService.GetAllList<QCstandard>().ToObservableCollection();

            // Pending deletions are discarded on every load, including the reload after save.
            this.DelQCReagentBatches = new ObservableCollection<QCReagentBatches>();
        }

        /// <summary>
        /// 删除一行
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            if (parameter != null && parameter is QCReagentBatches)
            {
                // Permission is checked only after the argument is confirmed to be a row, so a
                // null or wrong-type parameter exits silently without a prompt.
                if (!this.IsCanAccessThisModule("诊疗业务", "QC质控", "删除/作废"))
                {
                    Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                QCReagentBatches QCReagentBatchesModel = parameter as QCReagentBatches;
                // Removing from both keeps the full list in step when a filtered copy is shown.
                // When unfiltered, both names refer to one collection, and the second Remove finds
                // nothing and returns false.
                this.LstQCReagentBatches.Remove(QCReagentBatchesModel);
                this.LstQCReagentBatchesAll.Remove(QCReagentBatchesModel);
                // The row is held here until save, which sends it as a deletion.
                this.DelQCReagentBatches.Add(QCReagentBatchesModel);
            }
        }

        /// <summary>
        /// 保存操作
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveRowExecute(object parameter)
        {
            // The edit right is required before anything is touched; without it, rows and pending
            // deletions stay as they are.
            if (!this.IsCanAccessThisModule("诊疗业务", "QC质控", "编辑"))
            {
                Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // Rows lacking an analyser, a QC number, a standard or a due date are dropped from the
            // full list and never sent. For example, a row with CKMId 3 but QCNum 0 fails the test
            // and is discarded. The displayed collection still holds the old instance until the
            // reload below.
            this.LstQCReagentBatchesAll = this.LstQCReagentBatchesAll.Where(t => t.CKMId > 0 && t.QCNum != 0 && t.QCstandId > 0 && t.DueTime != DateTime.MinValue).ToObservableCollection();

            // Every remaining row is marked modified, so unchanged rows are submitted too.
            this.LstQCReagentBatchesAll.ToList().ForEach(t => t.IsModify = true);

            // Deletions and all complete rows go in one call, regardless of any active filter, and
            // ErrorMsg is shown unconditionally.
            ReturnValue returnValue = OuClinicDiagnosis.SaveQCReagentBatches(DelQCReagentBatches.ToList(), LstQCReagentBatchesAll.ToList());
            FrmMessageRemind.Show(returnValue.ErrorMsg);

            // The reload re-reads the data, clears pending deletions and resets the filter, so
            // dropped incomplete rows disappear from the screen.
            this.UserControlLoadedExecute(null);
        }

        /// <summary>
        /// 添加一行
        /// </summary>
        /// <param name="parameter"></param>
        private void AddNewRowExecute(object parameter)
        {
            QCReagentBatches row = new QCReagentBatches();
            this.LstQCReagentBatches.Add(row);
            // This is a reference comparison. With a filter active, the shown list is a separate
            // collection, so the row must also go into the full list for save to see it. When
            // unfiltered they are one collection, and a second Add would duplicate the row.
            if (this.LstQCReagentBatches != this.LstQCReagentBatchesAll)
                this.LstQCReagentBatchesAll.Add(row);
        }
    }
}
