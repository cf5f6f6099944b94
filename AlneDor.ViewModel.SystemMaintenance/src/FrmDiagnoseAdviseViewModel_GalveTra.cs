/*
 * Backs a screen for maintaining examination suggestion records, each with a disease name, disease
 * code, class and active flag. A BackgroundWorker loads every record into LstTmpTjSuggestion. The
 * class and active-state filter narrows that into LstCopyTjSuggestion, and the text search narrows
 * that into LstTjSuggestion, the list the view shows. Assigning LstTjSuggestion selects its first
 * row into TjSuggestion, and assigning TjSuggestion looks up the name of the user who last changed
 * it. Saving validates the selected record, stamps the user, the time and the input codes on it,
 * then updates or inserts it; an inserted record is read back and passed through the filters
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Utilities;
using AlneDor.Model.Custom;
using AlneDor.Framework.Services;
using System.ComponentModel;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmDiagnoseAdviseViewModel_GalveTra : ViewModelBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmDiagnoseAdviseViewModel_GalveTra()
        {
            //初始化命令
            InitCommand();

            // Both handlers are attached once here and the same worker is reused for every load,
            // so attaching them again elsewhere would run each one twice per load.
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            UserControlLoadedCommand = new ViewModelCommand(parameter =>
            {
                UserControlLoadedExecute(parameter);
            });

            TjSuggestionSelectedCellsChangedCommand = new ViewModelCommand(parameter =>
            {
                TjSuggestionSelectedCellsChangedExecute(parameter);
            });

            AddCommand = new ViewModelCommand(parameter =>
            {
                Add();
            });

            ItemSourceFilterCommand = new ViewModelCommand(paramater =>
            {
                ItemSourceFilterExecute();
            });

            SaveTjSuggestionCommand = new ViewModelCommand(paramater =>
            {
                SaveTjSuggestionExecute();
            });

            TextBoxSearchNameTextChangedCommand = new ViewModelCommand(parameter =>
            {
                TextBoxSearchNameTextChangedExecute(parameter);
            });

            TextBoxLostFocusCommand = new ViewModelCommand(parameter =>
            {
                TextBoxLostFocusExecute(parameter);
            });

            FilterCommand = new ViewModelCommand(parameter =>
            {
                FilterExecute();
            });
        }

        #region 命令执行逻辑

        /// <summary>
        /// 校验名称是否重复
        /// </summary>
        /// <param name="parameter"></param>
        private void TextBoxLostFocusExecute(object parameter)
        {
            // With a null parameter nothing is queried and IsItemRepeat keeps its previous value.
            if (parameter != null)
            {
                // The query compares the DiseaseCode column with the text passed by the view, so
                // this is an exact match on that code.
                List<TjSuggestion> lstList = DBClientService.GetList<TjSuggestion>("DiseaseCode=@0", new object[] { parameter.ToString() });

                // Only a record with ID 0, one not yet saved, is flagged, so an existing record
                // that matches its own stored code is not treated as a repeat.
                if (lstList.Count > 0 && (TjSuggestion.ID==0))
                {
                    FrmMessageRemind.Show("此名称已存在, 请重新输入!");
                    IsItemRepeat = true;
                }
                else
                {
                    IsItemRepeat = false;
                }
            }
        }

        /// <summary>
        /// 过滤疾病名称
        /// </summary>
        private void ItemSourceFilterExecute()
        {
            // A SelectedClassId of 0 or less means all classes; either way only rows whose
            // IsActive equals the current IsActive filter are kept.
            if (SelectedClassId > 0)
            {
                LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t => (t.ClassId == SelectedClassId) && (t.IsActive == IsActive)).ToList();
                LstTjSuggestion = LstCopyTjSuggestion;
            }
            else { LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t => (t.IsActive == IsActive)).ToList(); LstTjSuggestion = LstCopyTjSuggestion; }

            // Clearing the text only updates the bound search box and does not search again, so
            // LstTjSuggestion stays equal to the class-filtered copy.
            TextSearch = string.Empty;
        }

        /// <summary>
        /// 疾病名称模糊检索
        /// </summary>
        /// <param name="parameter"></param>
        private void TextBoxSearchNameTextChangedExecute(object parameter)
        {
            if (TextSearch != null)
            {
                // The search reads LstCopyTjSuggestion, so it can only narrow the rows that
                // already passed the class and active filter.
                string strText = TextSearch.ToString().Trim();
                if (strText != string.Empty)
                {
                    List<TjSuggestion> lstTj1 = LstCopyTjSuggestion.Where(t => t.Name.Contains(strText) || t.DiseaseCode.Contains(strText)&&(t.IsActive==IsActive)).ToList();
                    // Pinyin codes are compared after upper-casing both sides, so typing "abc"
                    // matches a code "ABC"; the name and code tests compare case-sensitively.
                    List<TjSuggestion> lstTj2 = LstCopyTjSuggestion.Where(t => (t.PyCode.ToUpper().Contains(strText.ToUpper()))).ToList();
                    // Both lists hold the same row instances, so a row found by both text and
                    // pinyin appears once in the union.
                    lstTj1 = lstTj1.Union(lstTj2).Distinct().ToList();

                    LstTjSuggestion = lstTj1;
                }
                else { LstTjSuggestion = LstCopyTjSuggestion; }
            }
            else
            {
                LstTjSuggestion = LstCopyTjSuggestion;
            }
        }

        /// <summary>
        /// 激活过滤
        /// </summary>
        private void FilterExecute()
        {
            // Unlike the class filter above, this keeps the current search text and reapplies it
            // after rebuilding LstCopyTjSuggestion from the full list, so a change of IsActive or
            // class takes effect without losing the search.
            string strText = TextSearch.ToString().Trim();
            //按照类别
            if (SelectedClassId > 0)
            {
                LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t => (t.ClassId == SelectedClassId) && (t.IsActive == IsActive)).ToList();
            }
            else { LstCopyTjSuggestion = LstTmpTjSuggestion.Where(t => (t.IsActive == IsActive)).ToList(); }

            //按照疾病
            if (strText != string.Empty)
            {
                // The active filter was already applied while building LstCopyTjSuggestion, so
                // only the name, code and pinyin tests remain here.
                List<TjSuggestion> lstTj1 = LstCopyTjSuggestion.Where(t => (t.Name.Contains(strText) || t.DiseaseCode.Contains(strText))).ToList();
                List<TjSuggestion> lstTj2 = LstCopyTjSuggestion.Where(t => (t.PyCode.ToUpper().Contains(strText.ToUpper()))).ToList();
                lstTj1 = lstTj1.Union(lstTj2).Distinct().ToList();

                LstTjSuggestion = lstTj1;
            }
            else
            {
                LstTjSuggestion = LstCopyTjSuggestion;
            }
        }

        /// <summary>
        /// 新增一条信息
        /// </summary>
        private void Add()
        {
            // Assigning through the property moves the selection to a blank record; on save, a
            // record whose ID is not above 0 is inserted rather than updated.
            TjSuggestion = new TjSuggestion();
            ModiOperName = string.Empty;
        }

        /// <summary>
        /// 检查要保存的数据
        /// </summary>
        /// <returns></returns>
        private bool IsCheck()
        {
            // The checks run in this order and stop at the first failure, so each save attempt
            // shows at most one message.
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

            // IsItemRepeat comes from the last lost-focus check; like that check, it only blocks
            // records that have not been saved yet.
            if (IsItemRepeat && (TjSuggestion.ID == 0))
            {
                FrmMessageRemind.Show("疾病名称已存在，请重新输入!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 保存体检建议
        /// </summary>
        private void SaveTjSuggestionExecute()
        {
            if (!IsCheck()) { return; }

            // GetTjSuggestion returns the selected instance itself, so the values it stamps are
            // already on the row in the grid before the database call.
            TjSuggestion tjSuggestion = GetTjSuggestion();

            // An ID above 0 means the record came from the database; the lists already hold this
            // same instance, so no refresh is needed.
            if (tjSuggestion.ID > 0)
            {
                DBClientService.Update(tjSuggestion);
                FrmMessageRemind.Show("更新成功!");
            }
            else
            {
                // Add returns the new key, and the record is read back by that key so the full
                // list holds the stored row.
                int iNewId = DBClientService.Add<TjSuggestion>(tjSuggestion);
                if (iNewId > 0)
                {
                    TjSuggestion modelSuggestionNew = DBClientService.GetModelByID<TjSuggestion>(iNewId);
                    // The new entry goes into the full list and the filter rebuilds the other two from
                    // it, so the three lists keep sharing row instances. Reassigning LstTjSuggestion
                    // also reselects its first item, so the selection moves off the entry just saved.
                    LstTmpTjSuggestion.Add(modelSuggestionNew); FilterExecute();
                }
                FrmMessageRemind.Show("新增成功!");
            }

        }

        /// <summary>
        /// 获取体检建议
        /// </summary>
        /// <returns></returns>
        private TjSuggestion GetTjSuggestion()
        {
            TjSuggestion tjSuggestion = new TjSuggestion();

            // The selected record replaces the fresh object, so the following stamps edit and
            // return the bound instance.
            tjSuggestion = TjSuggestion;
            tjSuggestion.ModiOperId = UserProfiles.UserID;
            tjSuggestion.ModiTime = DateTime.Now;
            // Both input codes are regenerated from the current name on every save, so renaming a
            // record also changes what the pinyin search matches.
            tjSuggestion.WbCode = PyWbHelper.SixBitWBCode(TjSuggestion.Name);
            tjSuggestion.PyCode = PyWbHelper.SixBitPYCode(TjSuggestion.Name);

            return tjSuggestion;
        }

        /// <summary>
        /// 选择建议
        /// </summary>
        /// <param name="parameter"></param>
        private void TjSuggestionSelectedCellsChangedExecute(object parameter)
        {
            // Any parameter that is not a record is ignored, and the current selection stays.
            if (parameter != null && parameter is TjSuggestion)
            {
                TjSuggestion = parameter as TjSuggestion;
            }
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // RunWorkerAsync throws if the worker is already running, so a Loaded event that
            // arrives during a load is skipped.
            if (!bw.IsBusy)
            {
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 后台加载执行内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // IsProcessBusy stays true until the completed handler clears it.
            IsProcessBusy = true;
            // Both properties receive the same list object here; later filtering assigns new lists
            // to LstCopyTjSuggestion, so LstTmpTjSuggestion remains the full set.
            LstCopyTjSuggestion = LstTmpTjSuggestion = DBClientService.GetAllList<TjSuggestion>();
            LstTjSuggestion = LstCopyTjSuggestion;
        }

        /// <summary>
        /// 加载完成后回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This handler runs after DoWork, so the filter sees the freshly loaded list and
            // applies the default IsActive of true, hiding inactive rows on first display.
            LstFlagType = Global.LstFlagType;
            FilterExecute();
            IsProcessBusy = false;
        }

        /// <summary>
        /// 选中的体检建议改变时，获取修改人
        /// </summary>
        private void TjSuggestionSelectChange()
        {
            // A ModiOperId of 0 or less means no editor is recorded, so the name is cleared
            // without a database call.
            if (TjSuggestion != null && TjSuggestion.ModiOperId > 0)
            {
                // This lookup runs on every selection change, including each time a filter
                // reassigns LstTjSuggestion.
                BsUser bsUser = DBClientService.GetModelByID<BsUser>(TjSuggestion.ModiOperId);
                ModiOperName = bsUser.Name;
            }
            else
            {
                ModiOperName = string.Empty;
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 界面加载后调用的方法
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 选择建议
        /// </summary>
        public ICommand TjSuggestionSelectedCellsChangedCommand { get; private set; }

        /// <summary>
        /// 筛选子项目
        /// </summary>
        public ICommand ItemSourceFilterCommand { get; private set; }

        /// <summary>
        /// 保存体检建议
        /// </summary>
        public ICommand SaveTjSuggestionCommand { get; private set; }

        /// <summary>
        /// 文本框内容改变时，进行模糊检索
        /// </summary>
        public ICommand TextBoxSearchNameTextChangedCommand { get; private set; }

        /// <summary>
        /// 文本框失去焦点时，校验名称是否重复
        /// </summary>
        public ICommand TextBoxLostFocusCommand { get; private set; }

        /// <summary>
        /// 激活过滤
        /// </summary>
        public ICommand FilterCommand { get; private set; }
        #endregion

        #region 属性

        /// <summary>
        /// A single worker serves every load, and the IsBusy check in the Loaded handler keeps
        /// loads from overlapping.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };

        TjSuggestion _tjSuggestion = new TjSuggestion();
        /// <summary>
        /// 选中的体检建议
        /// </summary>
        public TjSuggestion TjSuggestion
        {
            get { return _tjSuggestion; }
            set
            {
                // SetProperty runs first, so the view sees the new selection before the editor
                // name for it is looked up.
                SetProperty(ref _tjSuggestion, value);
                TjSuggestionSelectChange();
            }
        }

        List<TjSuggestion> _lstTjSuggestion = new List<TjSuggestion>();
        /// <summary>
        /// 体检建议
        /// </summary>
        public List<TjSuggestion> LstTjSuggestion
        {
            get { return _lstTjSuggestion; }
            set 
            { 
                SetProperty(ref _lstTjSuggestion, value);
                // An empty list yields a blank record instead of null, so the bindings and the
                // save path always have an object to work on.
                TjSuggestion = LstTjSuggestion.FirstOrDefault() ?? new TjSuggestion();
            }
        }

        /// <summary>
        /// Rows left after the class and active filter; text searches read from here and never from
        /// the full list.
        /// </summary>
        List<TjSuggestion> _lstCopyTjSuggestion = new List<TjSuggestion>();
        /// <summary>
        /// 体检建议副本
        /// </summary>
        public List<TjSuggestion> LstCopyTjSuggestion
        {
            get { return _lstCopyTjSuggestion; }
            set { SetProperty(ref _lstCopyTjSuggestion, value); }
        }

        /// <summary>
        /// Every loaded record plus those inserted since; only the load and the insert path change
        /// it.
        /// </summary>
        List<TjSuggestion> _lstTmpTjSuggestion = new List<TjSuggestion>();
        /// <summary>
        /// 体检建议临时集合
        /// </summary>
        public List<TjSuggestion> LstTmpTjSuggestion
        {
            get { return _lstTmpTjSuggestion; }
            set { SetProperty(ref _lstTmpTjSuggestion, value); }
        }

        List<BsCmmonData> _lstFlagType = new List<BsCmmonData>();
        /// <summary>
        /// 标志（列表）
        /// </summary>
        public List<BsCmmonData> LstFlagType
        {
            get { return _lstFlagType; }
            set { SetProperty(ref _lstFlagType, value); }
        }

        string _modiOperName = string.Empty;
        /// <summary>
        /// 修改人
        /// </summary>
        public string ModiOperName
        {
            get { return _modiOperName; }
            set { SetProperty(ref _modiOperName, value); }
        }

        bool _isProcessBusy = false;
        /// <summary>
        /// 忙碌状态(正在等待查询结果)
        /// </summary>
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set { SetProperty(ref _isProcessBusy, value); }
        }

        /// <summary>
        /// Any value not above 0 is treated by the filters as all classes.
        /// </summary>
        int _selectedClassId = 0;
        /// <summary>
        /// 选择的类型Id
        /// </summary>
        public int SelectedClassId
        {
            get { return _selectedClassId; }
            set { SetProperty(ref _selectedClassId, value); }
        }

        string _textSearch = string.Empty;
        /// <summary>
        /// 模糊查询检索
        /// </summary>
        public string TextSearch
        {
            get { return _textSearch; }
            set { SetProperty(ref _textSearch, value); }
        }

        /// <summary>
        /// Defaults to true, so the first display lists only active records.
        /// </summary>
        bool _isActive = true;
        /// <summary>
        /// true启用，false停用
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        /// <summary>
        /// Set by the lost-focus check and read by IsCheck; it stays true until a later check with
        /// a non-null value clears it.
        /// </summary>
        bool _isItemRepeat = false;
        /// <summary>
        /// 项目名效验
        /// </summary>
        public bool IsItemRepeat
        {
            get { return _isItemRepeat; }
            set { SetProperty(ref _isItemRepeat, value); }
        }
        #endregion
    }
}
