namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊视图模型管理：各界面共用的视图模型，首次取用时创建
    /// </summary>
    public class ViewModelManager : ViewModelManagerBase<ViewModelManager>
    {
        private ViewModelManager()
        {
        }

        private BookingViewModel _bkViewModel;
        /// <summary>预约（护士站预约列表）</summary>
        public BookingViewModel BkViewModel
        {
            get { return _bkViewModel ?? (_bkViewModel = Create(new BookingViewModel())); }
        }

        private NewRegViewModel _rGViewModel;
        /// <summary>建档</summary>
        public NewRegViewModel RGViewModel
        {
            get { return _rGViewModel ?? (_rGViewModel = Create(new NewRegViewModel())); }
        }

        private FollowPatientBaseViewModel _followPatientBaseViewModel;
        /// <summary>回访</summary>
        public FollowPatientBaseViewModel FollowPatientBaseViewModel
        {
            get { return _followPatientBaseViewModel ?? (_followPatientBaseViewModel = Create(new FollowPatientBaseViewModel())); }
        }

        private FrmAppointmentCalendarViewModel _frmAppointmentCalendarViewModel;
        /// <summary>预约日历</summary>
        public FrmAppointmentCalendarViewModel FrmAppointmentCalendarViewModel
        {
            get { return _frmAppointmentCalendarViewModel ?? (_frmAppointmentCalendarViewModel = Create(new FrmAppointmentCalendarViewModel())); }
        }

        private FrmBeforeHistoryViewModel _frmBeforeHistoryViewModel;
        /// <summary>既往病史</summary>
        public FrmBeforeHistoryViewModel FrmBeforeHistoryViewModel
        {
            get { return _frmBeforeHistoryViewModel ?? (_frmBeforeHistoryViewModel = Create(new FrmBeforeHistoryViewModel())); }
        }

        private FrmMyPatientsViewModel _frmMyPatientsViewModel;
        /// <summary>我的病人</summary>
        public FrmMyPatientsViewModel FrmMyPatientsViewModel
        {
            get { return _frmMyPatientsViewModel ?? (_frmMyPatientsViewModel = Create(new FrmMyPatientsViewModel())); }
        }

        private FrmPatientAllInfoViewModel _frmPatientAllInfoViewModel;
        /// <summary>病人全部信息</summary>
        public FrmPatientAllInfoViewModel FrmPatientAllInfoViewModel
        {
            get { return _frmPatientAllInfoViewModel ?? (_frmPatientAllInfoViewModel = Create(new FrmPatientAllInfoViewModel())); }
        }

        private FrmQualityControlViewModel _frmQualityControlViewModel;
        /// <summary>实时质控</summary>
        public FrmQualityControlViewModel FrmQualityControlViewModel
        {
            get { return _frmQualityControlViewModel ?? (_frmQualityControlViewModel = Create(new FrmQualityControlViewModel())); }
        }

        private FrmQCDetectionViewModel _frmQCDetectionViewModel;
        /// <summary>质控检测</summary>
        public FrmQCDetectionViewModel FrmQCDetectionViewModel
        {
            get { return _frmQCDetectionViewModel ?? (_frmQCDetectionViewModel = Create(new FrmQCDetectionViewModel())); }
        }

        private FrmQCstandardViewModel _frmQCstandardViewModel;
        /// <summary>质控标准</summary>
        public FrmQCstandardViewModel FrmQCstandardViewModel
        {
            get { return _frmQCstandardViewModel ?? (_frmQCstandardViewModel = Create(new FrmQCstandardViewModel())); }
        }

        private FrmQCReagentBatchesViewModel _frmQCReagentBatchesViewModel;
        /// <summary>质控试剂批次</summary>
        public FrmQCReagentBatchesViewModel FrmQCReagentBatchesViewModel
        {
            get { return _frmQCReagentBatchesViewModel ?? (_frmQCReagentBatchesViewModel = Create(new FrmQCReagentBatchesViewModel())); }
        }

        private FrmTjChannelViewModel _frmTjChannelViewModel;
        /// <summary>体检通道</summary>
        public FrmTjChannelViewModel FrmTjChannelViewModel
        {
            get { return _frmTjChannelViewModel ?? (_frmTjChannelViewModel = Create(new FrmTjChannelViewModel())); }
        }

        private FrmMyBlogViewMode _frmMyBlogViewMode;
        /// <summary>我的博客</summary>
        public FrmMyBlogViewMode FrmMyBlogViewMode
        {
            get { return _frmMyBlogViewMode ?? (_frmMyBlogViewMode = Create(new FrmMyBlogViewMode())); }
        }

        private FrmMyAffairsViewModel _frmMyAffairsViewModel;
        /// <summary>我的事务</summary>
        public FrmMyAffairsViewModel FrmMyAffairsViewModel
        {
            get { return _frmMyAffairsViewModel ?? (_frmMyAffairsViewModel = Create(new FrmMyAffairsViewModel())); }
        }

        private FrmSendMessageAndAegisViewModel _frmSendMessageAndAegisViewModel;
        /// <summary>短信与关怀</summary>
        public FrmSendMessageAndAegisViewModel FrmSendMessageAndAegisViewModel
        {
            get { return _frmSendMessageAndAegisViewModel ?? (_frmSendMessageAndAegisViewModel = Create(new FrmSendMessageAndAegisViewModel())); }
        }

        private FileUploadingViewModel _fileUploadingViewModel;
        /// <summary>病人文件</summary>
        public FileUploadingViewModel FileUploadingViewModel
        {
            get { return _fileUploadingViewModel ?? (_fileUploadingViewModel = Create(new FileUploadingViewModel())); }
        }

        private FrmElereCordViewModel _frmElereCordViewModel;
        /// <summary>电子病历</summary>
        public FrmElereCordViewModel FrmElereCordViewModel
        {
            get { return _frmElereCordViewModel ?? (_frmElereCordViewModel = Create(new FrmElereCordViewModel())); }
        }

        private FrmHistotyMedicalRecordViewModel _frmHistotyMedicalRecordViewModel;
        /// <summary>历史病历</summary>
        public FrmHistotyMedicalRecordViewModel FrmHistotyMedicalRecordViewModel
        {
            get { return _frmHistotyMedicalRecordViewModel ?? (_frmHistotyMedicalRecordViewModel = Create(new FrmHistotyMedicalRecordViewModel())); }
        }

        private FrmWorkSheetViewModel _frmWorkSheetViewModel;
        /// <summary>加工单</summary>
        public FrmWorkSheetViewModel FrmWorkSheetViewModel
        {
            get { return _frmWorkSheetViewModel ?? (_frmWorkSheetViewModel = Create(new FrmWorkSheetViewModel())); }
        }

        private PEindexViewModel _pEindexViewModel;
        /// <summary>体检首页</summary>
        public PEindexViewModel PEindexViewModel
        {
            get { return _pEindexViewModel ?? (_pEindexViewModel = Create(new PEindexViewModel())); }
        }
    }
}
