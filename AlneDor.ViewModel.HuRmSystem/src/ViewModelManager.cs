/*
 * Keeps one shared set of view models for the module, created on first read of Instance under a
 * double-checked lock. Each view model property builds its own model lazily, and two getters also
 * build others: RKViewModel ensures the QS and CK models, and QSViewModel ensures the StockAlarm
 * model. Dispose calls Cleanup on each held model, clears the fields and drops the shared
 * instance, so the next read starts fresh.
 */
namespace AlneDor.ViewModel.HuRmSystem
{
    public class ViewModelManager
    {
        /// <summary>
        /// Shared instance, created by Instance and set back to null by Dispose.
        /// </summary>
        private static ViewModelManager instance;
        /// <summary>
        /// Lock object used only by Instance while the first instance is being created.
        /// </summary>
        private static readonly object obj = typeof(object);            
        private  RKViewModel _RKViewModel=null;
        private  QSViewModel _QSViewModel = null;
        private  CKViewModel _CKViewModel = null;
        private  StockAlarmViewModel _StockAlarmViewModel = null;
        private  InventoryindexViewModel _InventoryindexViewModel = null;

        /// <summary>
        /// Private, so instances come only from Instance.
        /// </summary>
        private ViewModelManager()
        {
            Init();

        }

        private void Init()
        {

        }

        public RKViewModel RKViewModel
        {
            get
            {
                // After the first read, RKViewModel, QSViewModel and CKViewModel all exist.
                RKView_Need_QSView();
                return _RKViewModel;
            }
            private set
            {
                _RKViewModel = value;
            }
        }

        public QSViewModel QSViewModel
        {
            get
            {
                // Also ensures StockAlarmViewModel exists; the RK and CK models are left alone.
                QSView_Need_StockAlarmView();
                return _QSViewModel;
            }
            private set
            {
                _QSViewModel = value;
            }
        }

        public CKViewModel CKViewModel
        {
            get
            {
                CKView_Need_HuOutAlarmView();
                return _CKViewModel;
            }
            private set
            {
                _CKViewModel = value;
            }
        }
        public StockAlarmViewModel StockAlarmViewModel
        {
            get
            {
                // Built on first read and kept until Dispose clears it.
                if (_StockAlarmViewModel == null)
                {
                    _StockAlarmViewModel = new StockAlarmViewModel();
                }
                return _StockAlarmViewModel;
            }
            private set
            {
                _StockAlarmViewModel = value;
            }
        }
        public InventoryindexViewModel InventoryindexViewModel
        {
            get
            {
                if (_InventoryindexViewModel == null)
                {
                    _InventoryindexViewModel = new InventoryindexViewModel();
                }
                return _InventoryindexViewModel;
            }
            private set
            {
                _InventoryindexViewModel = value;
            }
        }

        private void RKView_Need_QSView()
        {
            if (_RKViewModel == null)
            {
                _RKViewModel = new RKViewModel();
            }
            if (_QSViewModel == null)
            {
                _QSViewModel = new QSViewModel();
            }
            if (_CKViewModel == null)
            {
                _CKViewModel = new CKViewModel();
            }
        }

        private void QSView_Need_StockAlarmView()
        {
            if (_QSViewModel == null)
            {
                _QSViewModel = new QSViewModel();
            }
            if (_StockAlarmViewModel == null)
            {
                _StockAlarmViewModel = new StockAlarmViewModel();
            }
        }

        private void CKView_Need_HuOutAlarmView()
        {
            if (_CKViewModel == null)
            {
                _CKViewModel = new CKViewModel();
            }
        }

        public static ViewModelManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // thread that waited on the lock from building a second instance.
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null) {

                            instance = new ViewModelManager();

                        }
                        
                    }
                }
                return instance;
            }

         

        }
        /// <summary>
        /// Cleans up the held view models and drops the instance so the next Instance call builds
        /// new ones. The instance is cleared outside the lock.
        /// </summary>
        public void Dispose()
        {
            // Each model that was built gets Cleanup before its field is nulled, and models never
            // built are skipped.
            if (_RKViewModel != null) _RKViewModel.Cleanup();
            _RKViewModel = null;

            if (_QSViewModel != null) _QSViewModel.Cleanup();
            _QSViewModel = null;

            if (_CKViewModel != null) _CKViewModel.Cleanup();
            _CKViewModel = null;

            if (_StockAlarmViewModel != null) _StockAlarmViewModel.Cleanup();
            _StockAlarmViewModel = null;

            if (_InventoryindexViewModel != null) _InventoryindexViewModel.Cleanup();
            _InventoryindexViewModel = null;

            instance = null;
        }
    }
}
