/*
 * Edits quality-control detection rows. Init only builds the commands, and data loads when
 * UserControlLoadedCommand runs. flg picks the source: when it is 1, rows come from
 * OuClinicDiagnosis.GetQCDetection and a full copy is kept for filtering by machine; otherwise
 * rows are read by TjItemCode, which arrives through the "FrmQCDetection-qc" event. Deleted rows
 * wait in DelQCDetection. On save, those rows and the shown rows go to SaveQCDetection together,
 * and the view then reloads.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 质控数据VM
    /// </summary>
    public class FrmQCDetectionViewModel : ViewModelBase
    {
        public string TjItemCode;
        /// <summary>
        /// Rows removed in the grid wait here until the next save. Each load starts a new empty
        /// collection.
        /// </summary>
        ObservableCollection<QCDetection> _delQCDetection = new ObservableCollection<QCDetection>();
        ObservableCollection<QCstandard> _lstBsQCstandard = new ObservableCollection<QCstandard>();
        ObservableCollection<QCDetection> _lstQCDetection = new ObservableCollection<QCDetection>();
        ObservableCollection<QCReagentBatches> _lstQCReagentBatches = new ObservableCollection<QCReagentBatches>();
        ObservableCollection<CKMachine> _lstCKMachine = new ObservableCollection<CKMachine>();
        /// <summary>
        /// This is filled only when flg is 1. It feeds SelectionChangedCKMExecute.
        /// </summary>
        ObservableCollection<QCDetection> _lstQCDetectionAll = new ObservableCollection<QCDetection>();

        public FrmQCDetectionViewModel(int flag = 0)
        {
            flg = flag;
            Init();
            SubscribeInit();
        }

        #region    命令
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand SaveRowCommand { get; private set; }
        public ICommand AddNewRowCommand { get; private set; }
        public ICommand ButtonDeleteClickCommand { get; private set; }

        public ICommand SelectionChangedCKMCommand { get; private set; }
        #endregion
        /// <summary>
        /// 页面初始化
        /// </summary>
        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            AddNewRowCommand = new ViewModelCommand(parameter => AddNewRowExecute(parameter));
            SaveRowCommand = new ViewModelCommand(parameter => SaveRowExecute(parameter));
            ButtonDeleteClickCommand = new ViewModelCommand(parameter => ButtonDeleteClickExecute(parameter));
            SelectionChangedCKMCommand = new ViewModelCommand(parameter => SelectionChangedCKMExecute(parameter));

        }

        /// <summary>
        /// Index 0 shows every row. Any other value is matched against CkmId. For example, 3 keeps
        /// only rows with CkmId 3, sorted by QCstandId, in a new collection.
        /// </summary>
        private void SelectionChangedCKMExecute(object parameter)
        {
            // Any parameter that is not an int is ignored and leaves the list as it is.
            if (parameter is int)
            {
                var selectedIndex = int.Parse(parameter.ToString());
                if (selectedIndex == 0)
                {
                    // Here both properties share one collection, so adding or removing a row
                    // changes the full list too. A filtered collection is separate, so removing
                    // from it leaves LstQCDetectionAll unchanged.
                    LstQCDetection = LstQCDetectionAll;
                }
                else
                {
                    LstQCDetection = LstQCDetectionAll.Where(t => t.CkmId == selectedIndex).OrderBy(t=>t.QCstandId).ToObservableCollection();
                }
            }
        }

        /// <summary>
        /// 事件订阅
        /// </summary>
        private void SubscribeInit()
        {
            #region 选中体检项目
            // 订阅选中体检项目时发生的事件
            this.EventAggregatorInstance.Subscribe<string>(this, "FrmQCDetection-qc", tjitemid =>
            {
                // TjItemCode is set only by this event. It filters the load when flg is not 1, and
                // it is stamped on rows when saving.
                TjItemCode = tjitemid;
            });

            #endregion
        }


        /// <summary>
        /// 控件加载完毕
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            LstBsQCstandard = DBClientService.GetAllList<QCstandard>().ToObservableCollection();
            LstQCReagentBatches = DBClientService.GetAllList<QCReagentBatches>().ToObservableCollection();

            if (flg ==1)
            {
                // Only active machines from the local cache are offered, ordered by OrderBy.
                LstCKMachine = UtilsLocCache.GetCache<CKMachine>(t=>t.IsActive, true).OrderBy(t=>t.OrderBy).ToObservableCollection();
                // The chained assignment makes LstQCDetection and LstQCDetectionAll the same
                // instance until a machine filter creates a separate one.
                LstQCDetection = LstQCDetectionAll =OuClinicDiagnosis.GetQCDetection().OrderBy(t => t.QCstandId).ToObservableCollection();
            }
            else
            {
                // The filter uses whatever TjItemCode the event last delivered, so it depends on
                // that event arriving before the control loads.
                LstQCDetection = DBClientService.GetList<QCDetection>("TjItemCode = @0", new object[] { TjItemCode }).ToObservableCollection();
            }
            // Resetting here keeps deletions that have already been saved from being sent again
            // after the reload.
            DelQCDetection = new ObservableCollection<QCDetection>();
          
        }

        /// <summary>
        /// 删除事件
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // The type test also rules out null.
            if (parameter != null && parameter is QCDetection)
            {
                QCDetection model = parameter as QCDetection;
                LstQCDetection.Remove(model);
                // The row is only queued here. The database delete happens through
                // SaveQCDetection.
                DelQCDetection.Add(model);
            }
        }
       
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void SaveRowExecute(object parameter)
        {
           // Every shown row is flagged modified before saving. When flg is 1, only rows without an
           // item code are given the current TjItemCode; otherwise every row is.
           LstQCDetection.ToList().ForEach(t =>
           {
               t.IsModify = true;
               if (flg != 1 || string.IsNullOrEmpty(t.TjItemCode))
                   t.TjItemCode = TjItemCode;
           });
            // Only the rows in LstQCDetection, which may be the machine-filtered subset, are sent
            // along with the queued deletions.
            var rv=  OuClinicDiagnosis.SaveQCDetection(DelQCDetection.ToList(),LstQCDetection.ToList());
            // ErrorMsg is shown whatever the outcome.
            FrmMessageRemind.Show(rv.ErrorMsg);
            // The reload also runs after a failed save, so unsaved edits and queued deletions are
            // replaced by freshly loaded data.
            UserControlLoadedExecute(null);

        }
        /// <summary>
        /// 操作类型 1医技诊断 
        /// </summary>
        public int flg { get; set; }
        /// <summary>
        /// 添加新行
        /// </summary>
        /// <param name="parameter"></param>
        private void AddNewRowExecute(object parameter)
        {
            // The new row has no item code until SaveRowExecute sets one.
            LstQCDetection.Add(new QCDetection());
        }

        /// <summary>
        /// 删除的数据
        /// </summary>
        public ObservableCollection<QCDetection> DelQCDetection
        {
            get { return _delQCDetection; }
            set { SetProperty(ref _delQCDetection, value, isCanReduplicate: true); }
        }
        /// <summary>
        /// 质控标准值
        /// </summary>
        public ObservableCollection<QCstandard> LstBsQCstandard
        {
            get { return _lstBsQCstandard; }
            set { SetProperty(ref _lstBsQCstandard, value, isCanReduplicate: true); }
        }
        /// <summary>
        /// 质控表质控数据
        /// </summary>
        public ObservableCollection<QCDetection> LstQCDetection
        {
            get { return _lstQCDetection; }
            set { SetProperty(ref _lstQCDetection, value, isCanReduplicate: true); }
        }

        /// <summary>
        /// 质控试剂批号
        /// </summary>
        public ObservableCollection<QCReagentBatches> LstQCReagentBatches
        {
            get { return _lstQCReagentBatches; }
            set { SetProperty(ref _lstQCReagentBatches, value, isCanReduplicate: true); }
        }

        /// <summary>
        /// 设备列表
        /// </summary>
        public ObservableCollection<CKMachine> LstCKMachine
        {
            get { return _lstCKMachine; }
            set { SetProperty(ref _lstCKMachine, value, isCanReduplicate: true); }
        }


        /// <summary>
        /// 质控表质控数据(所有记录)
        /// </summary>
        public ObservableCollection<QCDetection> LstQCDetectionAll
        {
            get { return _lstQCDetectionAll; }
            set { SetProperty(ref _lstQCDetectionAll, value, isCanReduplicate: true); }
        }
    }
}
