/*
 * Backs a maintenance screen for examination diagnosis suggestions: it loads every TjSuggestion on
 * a background worker when the view loads, then builds what the grid shows by filtering in memory.
 * Three lists form a chain: LstTmpTjSuggestion holds all loaded rows, LstCopyTjSuggestion narrows
 * them by class and active flag, and LstTjSuggestion narrows that by the search text. Replacing
 * the displayed list selects its first row, and selecting a row looks up the name of the operator
 * who last changed it. Add and Save check the module's edit permission, and Save also checks
 * required fields and a duplicate-code flag set on focus loss before saving through
 * DBClientService and refreshing the chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using AlneDor.Utilities;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 体检诊断项目ViewModel.
    /// </summary>
    public class FrmDiagnoseAdviseViewModel_TorriNix : ViewModelBase
    {
        #region 声明

        /// <summary>
        /// 是否忙碌
        /// </summary>
        private bool _isProcessBusy = false;

        /// <summary>
        /// 选中的类别ID
        /// </summary>
        private int _selectedClassId;

        /// <summary>
        /// 查询的文本框文本
        /// </summary>
        private string _textSearch = string.Empty;

        /// <summary>
        /// 否已经停止
        /// </summary>
        private bool _isActive = true;

        /// <summary>
        /// 后台工作
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };
        /// <summary>
        /// 体检诊断项目
        /// </summary>
        private TjSuggestion _tjSuggestion = new TjSuggestion();

        /// <summary>
        /// List of 体检诊断项目
        /// </summary>
        private List<TjSuggestion> _lstTjSuggestion = new List<TjSuggestion>();

        /// <summary>
        /// List of 体检诊断项目
        /// </summary>
        private List<TjSuggestion> _lstCopyTjSuggestion = new List<TjSuggestion>();

        /// <summary>
        /// List of 体检诊断项目
        /// </summary>
        private List<TjSuggestion> _lstTmpTjSuggestion = new List<TjSuggestion>();

        /// <summary>
        /// 是否为子项
        /// </summary>
        private List<BsCmmonData> _lstFlagType = new List<BsCmmonData>();

        /// <summary>
        /// 修改操作员姓名
        /// </summary>
        private string _modiOperName = string.Empty;

        /// <summary>
        /// 是否名称重复
        /// </summary>
        private bool _isItemRepeat = false;
        #endregion

        #region CommandBinding

        /// <summary>
        /// Gets the UserControlLoadedCommand
        /// </summary>
        public ICommand UserControlLoadedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the TjSuggestionSelectedCellsChangedCommand
        /// </summary>
        public ICommand TjSuggestionSelectedCellsChangedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the ItemSourceFilterCommand
        /// </summary>
        public ICommand ItemSourceFilterCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the SaveTjSuggestionCommand
        /// </summary>
        public ICommand SaveTjSuggestionCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the TextBoxSearchNameTextChangedCommand
        /// </summary>
        public ICommand TextBoxSearchNameTextChangedCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the TextBoxLostFocusCommand
        /// </summary>
        public ICommand TextBoxLostFocusCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the FilterCommand
        /// </summary>
        public ICommand FilterCommand
        {
            get;
            private set;
        }
        #endregion

        #region 属性

        /// <summary>
        /// 体检诊断项目
        /// </summary>
        public TjSuggestion TjSuggestion
        {
            // Assigning also runs TjSuggestionSelectChange, so every selection change makes a
            // database lookup of the last modifier when ModiOperId is above zero. That includes
            // the automatic selection made by LstTjSuggestion.
            get { return _tjSuggestion; }
            set
            {
                SetProperty(ref _tjSuggestion, value);
                TjSuggestionSelectChange();
            }
        }

        /// <summary>
        /// List of 体检诊断项目
        /// </summary>
        public List<TjSuggestion> LstTjSuggestion
        {
            // Replacing the displayed list selects its first row, or a new blank TjSuggestion when
            // the list is empty. The editor is therefore never null after a filter, and whatever
            // row was picked before is replaced.
            get { return _lstTjSuggestion; }
            set
            {
                SetProperty(ref _lstTjSuggestion, value);
                TjSuggestion = _lstTjSuggestion.FirstOrDefault() ?? new TjSuggestion();
            }
        }

        /// <summary>
        /// List of 体检诊断项目
        /// </summary>
        public List<TjSuggestion> LstCopyTjSuggestion
        {
            // Holds the rows left after the class and active filter. Text search reads from this
            // list, so a search can be redone without going back to the full list.
            get { return _lstCopyTjSuggestion; }
            set { SetProperty(ref _lstCopyTjSuggestion, value); }
        }

        /// <summary>
        /// List of 体检诊断项目
        /// </summary>
        public List<TjSuggestion> LstTmpTjSuggestion
        {
            // Holds every row loaded from the database, plus rows added by Save. Class and active
            // filtering always starts from this list.
            get { return _lstTmpTjSuggestion; }
            set { SetProperty(ref _lstTmpTjSuggestion, value); }
        }

        /// <summary>
        /// 是否为子项
        /// </summary>
        public List<BsCmmonData> LstFlagType
        {
            // Filled from Global.LstFlagType once loading completes.
            get { return _lstFlagType; }
            set { SetProperty(ref _lstFlagType, value); }
        }

        /// <summary>
        /// 修改操作员姓名
        /// </summary>
        public string ModiOperName
        {
            get { return _modiOperName; }
            set { SetProperty(ref _modiOperName, value); }
        }

        /// <summary>
        /// 是否忙碌
        /// </summary>
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set { SetProperty(ref _isProcessBusy, value); }
        }

        /// <summary>
        /// 选中的类别ID
        /// </summary>
        public int SelectedClassId
        {
            // Zero or below means no class filter. ItemSourceFilterExecute and FilterExecute add
            // the class condition only when this is above zero.
            get { return _selectedClassId; }
            set { SetProperty(ref _selectedClassId, value); }
        }

        /// <summary>
        /// 查询的文本框文本
        /// </summary>
        public string TextSearch
        {
            // Trimmed before use; text that is empty after trimming shows the class-filtered list
            // unchanged. ItemSourceFilterExecute clears it.
            get { return _textSearch; }
            set { SetProperty(ref _textSearch, value); }
        }

        /// <summary>
        /// 否已经停止
        /// </summary>
        public bool IsActive
        {
            // Rows are kept only when their IsActive equals this value. The default of true shows
            // active rows, and false shows only the others.
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        /// <summary>
        /// 是否名称重复
        /// </summary>
        public bool IsItemRepeat
        {
            // Set by TextBoxLostFocusExecute. IsSaveCheck blocks saving only while this is true
            // and the edited row is new (ID 0).
            get { return _isItemRepeat; }
            set { SetProperty(ref _isItemRepeat, value); }
        }
        #endregion

        #region   构造方法

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmDiagnoseAdviseViewModel_TorriNix"/> class.
        /// </summary>
        public FrmDiagnoseAdviseViewModel_TorriNix()
        {
            // The worker is started only by UserControlLoadedCommand, so both the commands and the
            // worker handlers are in place before any load.
            InitCommand();
           
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        #endregion

        #region   事件

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            // The selection, lost-focus and text-changed handlers receive the command parameter.
            // The loaded handler, Add, the two filters and Save ignore it.
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            TjSuggestionSelectedCellsChangedCommand = new ViewModelCommand(parameter => TjSuggestionSelectedCellsChangedExecute(parameter));

            AddCommand = new ViewModelCommand(parameter => Add());
            ItemSourceFilterCommand = new ViewModelCommand(parameter => ItemSourceFilterExecute());

            SaveTjSuggestionCommand = new ViewModelCommand(parameter => Save());
            TextBoxSearchNameTextChangedCommand = new ViewModelCommand(parameter => TextBoxSearchNameTextChangedExecute(parameter));
            TextBoxLostFocusCommand = new ViewModelCommand(parameter => TextBoxLostFocusExecute(parameter));
            FilterCommand = new ViewModelCommand(parameter => FilterExecute());
          
        }

        /// <summary>
        /// TextBoxLostFocusCommand
        /// </summary>
        /// <param name="parameter">The parameter</param>

        private void TextBoxLostFocusExecute(object parameter)
        {
            // The parameter is looked up by exact match as a DiseaseCode. A match counts as a
            // duplicate only while the edited row is new (ID 0), so an existing row keeping its
            // own code is not flagged. Any other result clears the flag, and a null parameter
            // leaves the flag as it was.
            if (parameter != null)
            {
                TjSuggestion DiseaseCode = DBClientService.GetList<TjSuggestion>("DiseaseCode=@0", parameter.ToString()).FirstOrDefault();
                if (DiseaseCode != null && TjSuggestion.ID == 0)
                {
                    FrmMessageRemind.Show("此名称已存在, 请重新输入!");
                    this.IsItemRepeat = true;
                }
                else
                {
                    this.IsItemRepeat = false;
                }
            }
        }

        /// <summary>
        /// ItemSourceFilterCommand
        /// </summary>
        private void ItemSourceFilterExecute()
        {
            // Rebuilds the class and active filter from the full list and shows the result with no
            // text filter. The chained assignment gives the same new list to the copy first and
            // then to the display, which reselects its first row. TextSearch is then cleared so
            // the box matches the unfiltered view.
            if (SelectedClassId > 0)
            {
                LstTjSuggestion = LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t => t.ClassId == SelectedClassId && t.IsActive == IsActive).ToList();
            }
            else
            {
                LstTjSuggestion =  LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t =>  t.IsActive == IsActive).ToList();
            }
            TextSearch = string.Empty;
        }

        /// <summary>
        /// TextBoxSearchNameTextChangedCommand
        /// </summary>
        /// <param name="parameter">The parameter</param>
        private void TextBoxSearchNameTextChangedExecute(object parameter)
        {
            // Searches only within the class-filtered list. Example: with txt "ab", a row whose
            // PyCode is "XABC" matches through the upper-cased comparison, while Name and
            // DiseaseCode matches are case-sensitive. Because && binds tighter than ||, the
            // IsActive condition applies only to the DiseaseCode match. Union merges the two
            // results without repeating an entry found by both.
            if (TextSearch != null)
            {
                string txt = TextSearch.ToString().Trim();
                if (txt != string.Empty)
                {
                    ///  查询关键字:名称、诊断编码
                    var leftList = LstCopyTjSuggestion.Where(t => t.Name.Contains(txt) || t.DiseaseCode.Contains(txt) && t.IsActive == IsActive).ToList();
                    var rightList = LstCopyTjSuggestion.Where(t => t.PyCode.ToUpper().Contains(txt.ToUpper())).ToList();
                    leftList = leftList.Union(rightList).Distinct().ToList();
                    LstTjSuggestion = leftList;
                }
                else
                {
                    // Text that is blank after trimming restores the class-filtered list instance
                    // itself.
                    LstTjSuggestion = LstCopyTjSuggestion;
                }
            }
            else
            {
                LstTjSuggestion = LstCopyTjSuggestion;
            }
        }

        /// <summary>
        /// Recomputes both filter stages from the full list but keeps the current search text,
        /// unlike ItemSourceFilterExecute, which clears it. Save and load completion call this so
        /// the grid reflects the current class, active flag and text after the lists change. Here
        /// the name, code and PyCode matches carry no separate active condition, because the class
        /// stage has already applied it.
        /// </summary>
        private void FilterExecute()
        {
            string txt = TextSearch.ToString().Trim();
            if (SelectedClassId > 0)
            {
                LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t => t.ClassId == SelectedClassId && t.IsActive == IsActive).ToList();
            }
            else
            {
                LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t => t.IsActive == IsActive).ToList();
            }
            if (txt != string.Empty)
            {
                ///  查询关键字:名称、诊断编码
                var leftList = LstCopyTjSuggestion.Where(t => t.Name.Contains(txt) || t.DiseaseCode.Contains(txt)).ToList();
                var rightList = LstCopyTjSuggestion.Where(t => t.PyCode.ToUpper().Contains(txt.ToUpper())).ToList();
                leftList = leftList.Union(rightList).Distinct().ToList();
                LstTjSuggestion = leftList;
            }
            else
            {
                LstTjSuggestion = LstCopyTjSuggestion;
            }
        }

        /// <summary>
        /// 新建
        /// </summary>
        private void Add()
        {
            // The same permission check as IsSaveCheck guards creation. On success a blank
            // TjSuggestion replaces the selection, so the editor no longer points at any row in
            // the lists, and the modifier name is cleared.
            if (!ViewModelBase.IsCanAccessThisModule("系统维护", "诊断建议维护", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return;
            }
            TjSuggestion = new TjSuggestion();
            ModiOperName = string.Empty;
        }

        /// <summary>
        /// 是否保存
        /// </summary>
        private bool IsSaveCheck()
        {
            // Checks run in a fixed order and stop at the first failure, each showing one message:
            // permission, name, code, class (ID 0 means none chosen), then the duplicate flag.
            // Name and code fail on null, empty or whitespace-only text.
            if (!ViewModelBase.IsCanAccessThisModule("系统维护", "诊断建议维护", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return false;
            }
            if (string.IsNullOrWhiteSpace(TjSuggestion.Name))
            {
                FrmMessageRemind.Show("疾病名称不能为空!");
                return false;
            }

            if (string.IsNullOrWhiteSpace(TjSuggestion.DiseaseCode))
            {
                FrmMessageRemind.Show("疾病编码不能为空!");
                return false;
            }

            if (TjSuggestion.ClassId == 0)
            {
                FrmMessageRemind.Show("请选择疾病类别!");
                return false;
            }
            if (this.IsItemRepeat == true&&TjSuggestion.ID==0)
            {
                FrmMessageRemind.Show("疾病名称已存在，请重新输入!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            ///必填字段检查
            if (!IsSaveCheck())
            {
                return;
            }
            try
            {
                // GetTjSuggestion returns the selected object itself, so the stamps and IsModify
                // land on the row the grid shows before it is saved. isNew is read before
                // DBClientService.Save, so the branch follows whether the row had an ID when Save
                // was pressed. After saving, the ID on the object is used to reload the new row
                // from the database. Any exception is shown as its full text.
                TjSuggestion _tjSuggestion = GetTjSuggestion();
                List<TjSuggestion> temp = new List<TjSuggestion>();
                _tjSuggestion.IsModify = true;
                temp.Add(_tjSuggestion);
                bool isNew = _tjSuggestion.ID == 0;
                DBClientService.Save(temp, false);
                if (temp.Count > 0 && isNew)
                {
                    TjSuggestion TmpTjSuggestion = DBClientService.GetModelByID<TjSuggestion>(_tjSuggestion.ID);
                    // A new entry is added to the full list and the other two are rebuilt from it by
                    // the filter, so the three lists keep sharing row instances (an edit saved on
                    // one row is the row every list shows).
                    LstTmpTjSuggestion.Add(TmpTjSuggestion);
                    // The rebuild also moves the selection to the first row of the new display
                    // list.
                    FilterExecute();
                    FrmMessageRemind.Show("新增成功!");
                }
                else
                    FrmMessageRemind.Show("更新成功!");
            }
            catch (Exception err)
            {
                FrmMessageRemind.Show(err.ToString());
            }
        }

        /// <summary>
        /// 取得体检诊断项目
        /// </summary>
        /// <returns>體檢診斷項目</returns>
        private TjSuggestion GetTjSuggestion()
        {
            // The new TjSuggestion created first is replaced at once, so the method stamps and
            // returns the selected instance, not a copy. It writes the operator ID and the current
            // local time. WbCode and PyCode are regenerated from Name on every save, so a renamed
            // row becomes searchable by its new PyCode.
            TjSuggestion _tjSuggestion = new TjSuggestion();
            _tjSuggestion = TjSuggestion;
            _tjSuggestion.ModiOperId = UserProfiles.UserID;
            _tjSuggestion.ModiTime = DateTime.Now;
            _tjSuggestion.WbCode = PyWbHelper.SixBitWBCode(TjSuggestion.Name);
            _tjSuggestion.PyCode = PyWbHelper.SixBitPYCode(TjSuggestion.Name);
            return _tjSuggestion;
        }

        /// <summary>
        /// 体检诊断项目选中项更改处理
        /// </summary>
        private void TjSuggestionSelectChange()
        {
            // A ModiOperId of zero or below, as on a blank new row, means no lookup and an empty
            // name. Otherwise the user row is fetched by ID on each selection change.
            if (TjSuggestion != null && TjSuggestion.ModiOperId > 0)
            {
                ModiOperName = DBClientService.GetModelByID<BsUser>(TjSuggestion.ModiOperId).Name;
            }
            else
            {
                ModiOperName = string.Empty;
            }
        }

        /// <summary>
        /// TjSuggestionSelectedCellsChangedCommand
        /// </summary>
        /// <param name="parameter">The parameter</param>
        private void TjSuggestionSelectedCellsChangedExecute(object parameter)
        {
            // Only a TjSuggestion parameter changes the selection. Any other value, including
            // null, is ignored and the current row stays in the editor.
            if (parameter != null && parameter is TjSuggestion)
            {
                TjSuggestion = parameter as TjSuggestion;
            }
        }

        /// <summary>
        /// UserControlLoadedCommand
        /// </summary>
        /// <param name="parameter">The parameter</param>
        private void UserControlLoadedExecute(object parameter)
        {           
            // RunWorkerAsync throws InvalidOperationException while the worker is still running,
            // so a repeated Loaded event during a load is skipped. A load after the first one
            // finishes runs again and replaces all the lists.
            if (!bw.IsBusy)
            {
                bw.RunWorkerAsync();
            }
        }
              
        /// <summary>
        /// 工作线程
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. The chained assignment runs right to left, so all three
            // properties end up holding the same list returned by GetAllList, and setting the
            // display list selects its first row. The class, active and text filters are applied
            // afterwards in bw_RunWorkerCompleted.
            IsProcessBusy = true;
            LstTjSuggestion = LstCopyTjSuggestion = LstTmpTjSuggestion = DBClientService.GetAllList<TjSuggestion>();           
        }

        /// <summary>
        /// 工作线程运行后处理
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this handler whether or not DoWork threw. The error in e is
            // not inspected, so the filter runs on whatever lists are present, and the busy flag
            // is cleared after it. FilterExecute gives the copy and display lists new instances,
            // while the full list keeps the loaded one.
            LstFlagType = Global.LstFlagType;
            FilterExecute();
            IsProcessBusy = false;
        }

        #endregion
    }
}
