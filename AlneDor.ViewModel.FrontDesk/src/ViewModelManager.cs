/*
 * Keeps one process-wide set of front desk view models behind a lazily created singleton. The
 * patient query, message, and Dcindex properties create their view model on first read and return
 * the same instance after that. Reading either the booking or the registration property creates
 * both of them if they are missing. The booking getter also replaces a booking view model that is
 * no longer active. Dispose calls Cleanup on the five cached view models, drops them, and clears
 * the singleton, so the next Instance read builds a fresh manager.
 */
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    public class ViewModelManager
    {
        private static ViewModelManager instance;
        private static readonly object obj = new object();
        /// <summary>
        /// The private constructor makes Instance the only way to obtain a manager.
        /// </summary>
        private ViewModelManager()
        {
        }

        public static ViewModelManager Instance
        {
            get
            {
                // The outer check skips the lock once the manager exists. The inner check, made
                // while holding the lock, stops two threads that both saw null from each creating
                // a manager.
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                        {
                            instance = new ViewModelManager();
                        }
                    }
                }

                return instance;
            }
        }
        public FrmPatientQueryViewModel FrmPatientQueryViewModel
        {
            get
            {
                if (_frmPatientQueryViewModel == null)
                {
                    _frmPatientQueryViewModel = new FrmPatientQueryViewModel();
                }
                return _frmPatientQueryViewModel;
            }
            private set { _frmPatientQueryViewModel = value; }
        }

        private FrmPatientQueryViewModel _frmPatientQueryViewModel;

        public BookingViewModel BkViewModel
        {
            get
            {
                // The helper runs before the field is read, so this getter never returns null.
                BkView_Need_RGView();
                return _BkViewModel;
            }
            private set { _BkViewModel = value; }
        }
        public NewRegViewModel RGViewModel
        {
            get
            {
                // Unlike the booking getter, this path keeps an existing booking view model even
                // when it is inactive.
                RGView_Need_BkView();
                return _RGViewModel;
            }
            private set { _RGViewModel = value; }
        }
        private BookingViewModel _BkViewModel;

        private NewRegViewModel _RGViewModel;

        public FrmSendMessageAndAegisViewModel FrmSendMessageAndAegisViewModel
        {
            get
            {
                if (_FrmSendMessageAndAegisViewModel == null)
                {
                    _FrmSendMessageAndAegisViewModel = new FrmSendMessageAndAegisViewModel();
                }
                return _FrmSendMessageAndAegisViewModel;

            }
            private set { _FrmSendMessageAndAegisViewModel = value; }
        }
        private FrmSendMessageAndAegisViewModel _FrmSendMessageAndAegisViewModel;
        public DcindexViewModel DcindexViewModel
        {
            get
            {
                if (_DcindexViewModel == null)
                {
                    _DcindexViewModel = new DcindexViewModel();
                }
                return _DcindexViewModel;
            }
        }
        private DcindexViewModel _DcindexViewModel;
        /// <summary>
        /// 预约登记中，如果一个界面的回收，另一个高敏几乎同时出现此情况，则先打开一个，避免两个相互释放。
        /// </summary>
        private void BkView_Need_RGView()
        {
            // An inactive booking view model is thrown away and rebuilt, while the registration
            // view model is created only when it is missing.
            if (_BkViewModel == null || !_BkViewModel.IsActive)
            {
                _BkViewModel = new BookingViewModel();
            }
            if (_RGViewModel == null)
            {
                _RGViewModel = new NewRegViewModel();
            }

        }
        /// <summary>
        /// 预约登记中，如果一个界面的回收，另一个高敏几乎同时出现此情况，则先打开一个，避免两个相互释放。
        /// </summary>
        private void RGView_Need_BkView()
        {
            if (_BkViewModel == null)
            {
                _BkViewModel = new BookingViewModel();
            }
            if (_RGViewModel == null)
            {
                _RGViewModel = new NewRegViewModel();
            }
        }

        /// <summary>
        /// Each field is set to null after Cleanup, so a later property read on this object builds
        /// a new view model instead of returning one that has already been cleaned up.
        /// </summary>
        public void Dispose()
        {
            if (_frmPatientQueryViewModel != null)
                _frmPatientQueryViewModel.Cleanup();
            _frmPatientQueryViewModel = null;

            if (_BkViewModel != null)
                _BkViewModel.Cleanup();
            _BkViewModel = null;

            if (_RGViewModel != null)
                _RGViewModel.Cleanup();
            _RGViewModel = null;

            if (_FrmSendMessageAndAegisViewModel != null)
                _FrmSendMessageAndAegisViewModel.Cleanup();
            _FrmSendMessageAndAegisViewModel = null;

            if (_DcindexViewModel != null)
                _DcindexViewModel.Cleanup();
            _DcindexViewModel = null;
            // Clearing instance makes the next Instance read create a new manager with empty
            // caches.
            instance = null;
        }

        private ReciprocalViewModel _ReciprocalViewModel;
    }
}
