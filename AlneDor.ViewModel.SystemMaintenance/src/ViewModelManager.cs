/*
 * Holds one shared instance, created on the first read of Instance, that hands out the system
 * maintenance form view models. Each view model is built on the first read of its property, and
 * the same object is returned afterward. All callers going through Instance therefore share one
 * view model per form for the life of the process. Nothing here clears or replaces a view model
 * once it is created.
 */
namespace AlneDor.ViewModel.SystemMaintenance
{
    public class ViewModelManager
    {
        #region 单例
        private static ViewModelManager instance;

        private ViewModelManager() { }

        public static ViewModelManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // second thread, which passed the outer check while another thread held the lock,
                // from building a second instance.
                if (instance == null)
                {
                    lock (obj)
                    {
                        if (instance == null)
                            instance = new ViewModelManager();
                    }
                }
                return ViewModelManager.instance;
            }
        }
        #endregion

        /// <summary>
        /// Lock target for Instance; static field initializers run before Instance is first read,
        /// so it is set before the lock uses it.
        /// </summary>
        private static readonly object obj = typeof(object);

        #region Fields
        /// <summary>
        /// Each stays null until its property is first read.
        /// </summary>
        private FrmRecordTemplateViewModel _frmRecordTemplateViewModel = null;
        private FrmInvoiceManageViewModel _frmInvoiceManageViewModel = null;
        private FrmComboMaintainViewModel _frmComboMaintainViewModel = null;
        private FrmMaintenanceIndexViewModel _frmMaintenanceIndexViewModel = null;
        private FrmChangePasswordViewModel _frmChangePasswordViewModel = null;
        private FrmJurisdictionSetViewModel _frmJurisdictionSetViewModel = null;
        private FrmGroupPackageViewModel _frmGroupPackageViewModel = null;
        #endregion

        #region Properties

        public FrmRecordTemplateViewModel FrmRecordTemplateViewModel
        {
            get
            {
                // This lazy creation is not under the lock, unlike Instance.
                if (_frmRecordTemplateViewModel == null)
                    _frmRecordTemplateViewModel = new FrmRecordTemplateViewModel();
                return _frmRecordTemplateViewModel;
            }
        }

        public FrmInvoiceManageViewModel FrmInvoiceManageViewModel
        {
            get
            {
                if (_frmInvoiceManageViewModel == null)
                    _frmInvoiceManageViewModel = new FrmInvoiceManageViewModel();
                return _frmInvoiceManageViewModel;
            }
        }

        public FrmComboMaintainViewModel FrmComboMaintainViewModel
        {
            get
            {
                if (_frmComboMaintainViewModel == null)
                    _frmComboMaintainViewModel = new FrmComboMaintainViewModel();
                return _frmComboMaintainViewModel;
            }
        }

        public FrmMaintenanceIndexViewModel FrmMaintenanceIndexViewModel
        {
            get
            {
                if (_frmMaintenanceIndexViewModel == null)
                    _frmMaintenanceIndexViewModel = new FrmMaintenanceIndexViewModel();
                return _frmMaintenanceIndexViewModel;
            }
        }

        public FrmChangePasswordViewModel FrmChangePasswordViewModel
        {
            get
            {
                if (_frmChangePasswordViewModel == null)
                    _frmChangePasswordViewModel = new FrmChangePasswordViewModel();
                return _frmChangePasswordViewModel;
            }
        }

        public FrmJurisdictionSetViewModel FrmJurisdictionSetViewModel
        {
            get
            {
                if (_frmJurisdictionSetViewModel == null)
                    _frmJurisdictionSetViewModel = new FrmJurisdictionSetViewModel();
                return _frmJurisdictionSetViewModel;
            }
        }

        /// <summary>
        /// Same pattern as the properties above: create on first read, then reuse.
        /// </summary>
        public FrmGroupPackageViewModel FrmGroupPackageViewModel
        {
            get
            {
                if (_frmGroupPackageViewModel == null)
                    _frmGroupPackageViewModel = new FrmGroupPackageViewModel();
                return _frmGroupPackageViewModel;
            }
        }

        #endregion
    }
}
