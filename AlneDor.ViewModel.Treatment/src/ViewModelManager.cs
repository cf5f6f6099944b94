/*
 * Holds one shared instance of each of ten view models, so every caller going through Instance
 * gets the same objects. Instance itself is created lazily with double-checked locking. Each view
 * model property builds its object on the first read and returns that cached object afterwards.
 * Three properties also have public setters that let callers swap in or clear the cached view
 * model; the rest can only be replaced inside this class.
 */
using System;
using AlneDor.ViewModel.Presenter;
using FrmQualityControlViewModel = AlneDor.ViewModel.OuPatient.FrmQualityControlViewModel;
using FrmQCstandardViewModel = AlneDor.ViewModel.OuPatient.FrmQCstandardViewModel;
using FrmQCReagentBatchesViewModel = AlneDor.ViewModel.OuPatient.FrmQCReagentBatchesViewModel;

namespace AlneDor.ViewModel.Treatment
{
    public class ViewModelManager
    {
        #region 单例模式
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static ViewModelManager instance = null;
        /// <summary>
        /// Lock target used only while the instance is being created.
        /// </summary>
        private static readonly object obj = typeof(Object);

        public static ViewModelManager Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists, so later reads cost
                // only a null test.
                if (instance == null)
                {
                    lock (obj)
                    {
                        // Checked again under the lock, so two threads that both saw null at the
                        // outer check still create only one instance.
                        if (instance == null)
                        {
                            instance = new ViewModelManager();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// 实时质控ViewModel
        /// </summary>
        FrmQualityControlViewModel _frmQualityControlViewModel;
        public FrmQualityControlViewModel FrmQualityControlViewModel
        {
            get
            {
                // Created on the first read and cached in the field, so each later read returns
                // this same object.
                if (_frmQualityControlViewModel == null)
                {
                    _frmQualityControlViewModel = new FrmQualityControlViewModel();

                }
                return _frmQualityControlViewModel;
            }
            // Private, so only this class can replace the cached view model.
            private set { _frmQualityControlViewModel = value; }
        }
        /// <summary>
        /// 结果录入ViewModel
        /// </summary>
        FrmInputResultViewModel _frmInputResultViewModel;
        public FrmInputResultViewModel FrmInputResultViewModel
        {
            get
            {
                if (_frmInputResultViewModel == null)
                {
                    // Same lazy pattern: no FrmInputResultViewModel exists until this getter first
                    // runs.
                    _frmInputResultViewModel = new FrmInputResultViewModel();

                }
                return _frmInputResultViewModel;
            }
            private set { _frmInputResultViewModel = value; }
        }
        /// <summary>
        /// 总检查ViewModel
        /// </summary>
        FrmTotalInspectionViewModel _frmTotalInspectionViewModel;
        public FrmTotalInspectionViewModel FrmTotalInspectionViewModel
        {
            get
            {
                if (_frmTotalInspectionViewModel == null)
                {
                    _frmTotalInspectionViewModel = new FrmTotalInspectionViewModel();

                }
                return _frmTotalInspectionViewModel;
            }
            private set { _frmTotalInspectionViewModel = value; }
        }

        /// <summary>
        /// 标本查询ViewModel
        /// </summary>
        TheSpecimenViewModel _theSpecimenViewModel;
        public TheSpecimenViewModel TheSpecimenViewModel
        {
            get
            {
                if (_theSpecimenViewModel == null)
                {
                    _theSpecimenViewModel = new TheSpecimenViewModel();

                }
                return _theSpecimenViewModel;
            }
            private set { _theSpecimenViewModel = value; }
        }

        /// <summary>
        /// 门诊诊疗
        /// </summary>
        TreatmentIndexViewModel _frmTreatmentIndexViewModel;
        public TreatmentIndexViewModel FrmTreatmentIndexViewModel
        {
            get { 
                if (_frmTreatmentIndexViewModel == null)
                {
                    _frmTreatmentIndexViewModel = new TreatmentIndexViewModel();
                }
                return _frmTreatmentIndexViewModel;
            } 
            // Public setter: assigning replaces the cached view model, and assigning null makes
            // the next read create a fresh one.
            set { _frmTreatmentIndexViewModel = value; }
        }

        /// <summary>
        /// 质控指标ViewModel
        /// </summary>
        FrmQCstandardViewModel _frmQCstandardViewModel;
        public FrmQCstandardViewModel FrmQCstandardViewModel
        {
            get { 

                if (_frmQCstandardViewModel == null)
                {
                    _frmQCstandardViewModel = new FrmQCstandardViewModel();
                }
                return _frmQCstandardViewModel;
            }
            // Public like the FrmTreatmentIndexViewModel setter, and the same rule applies: null
            // here means the next read builds a new instance.
            set { _frmQCstandardViewModel = value; }
        }
        /// <summary>
        /// 试剂批号ViewModel
        /// </summary>
        FrmQCReagentBatchesViewModel _frmQCReagentBatchesViewModel;
        public FrmQCReagentBatchesViewModel FrmQCReagentBatchesViewModel
        {
            get
            {
                if (_frmQCReagentBatchesViewModel == null)
                {
                    _frmQCReagentBatchesViewModel = new FrmQCReagentBatchesViewModel();
                }
                return _frmQCReagentBatchesViewModel;
            }
            // Also public; a caller can inject its own FrmQCReagentBatchesViewModel before the
            // first read, and the getter then never builds one.
            set { _frmQCReagentBatchesViewModel = value; }
        }
        /// <summary>
        /// 电子记录
        /// </summary>
        FrmElectRecordsViewModel _frmElectRecordsViewModel;
        public FrmElectRecordsViewModel FrmElectRecordsViewModel
        {
            get
            {
                if (_frmElectRecordsViewModel == null)
                {
                    _frmElectRecordsViewModel = new FrmElectRecordsViewModel();
                }
                return _frmElectRecordsViewModel;
            }
            private set { _frmElectRecordsViewModel = value; }
        }
        
        /// <summary>
        /// 门诊诊疗
        /// </summary>
        TreatmentSimpleIndexViewModel _fSimplifedStreamLineIndexViewModel;
        /// <summary>
        /// Exposed under a name that differs from its type; it caches a
        /// TreatmentSimpleIndexViewModel like the other properties.
        /// </summary>
        public TreatmentSimpleIndexViewModel SimplifedStreamLineIndexViewModel
        {
            get { 
                if (_fSimplifedStreamLineIndexViewModel == null)
                {
                    _fSimplifedStreamLineIndexViewModel = new TreatmentSimpleIndexViewModel();
                }
                return _fSimplifedStreamLineIndexViewModel;
            } 
            private set { _fSimplifedStreamLineIndexViewModel = value; }
        }



        /// <summary>
        /// 收费信息
        /// </summary>
        FrmChargeinfoViewModel _frmChargeinfoViewModel;
        public FrmChargeinfoViewModel FrmChargeinfoViewModel
        {
            get
            {
                if (_frmChargeinfoViewModel == null)
                {
                    // No FrmChargeinfoViewModel exists until this getter first runs.
                    _frmChargeinfoViewModel = new FrmChargeinfoViewModel();
                }
                return _frmChargeinfoViewModel;
            }
            private set { _frmChargeinfoViewModel = value; }
        }

        #endregion

    }
}
