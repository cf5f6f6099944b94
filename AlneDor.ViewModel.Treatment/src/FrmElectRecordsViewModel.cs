using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 电子记录
    /// </summary>
    public class FrmElectRecordsViewModel : ViewModelBase
    {
        /// <summary>
        /// 是否简易版
        /// </summary>
        public bool _isSimples;

        /// <summary>
        /// 录入框（回车依次跳到下一个）
        /// </summary>
        public List<TextBoxCollect> _textBoxList = new List<TextBoxCollect>();

        private uspHisOuPatientQry _currentPatient;
        private PMMedicalRecord _pMMedicalRecordInfo;
        private List<uspTemplateNodes> _propertyNodeItems;

        /// <summary>
        /// 构造：接收门诊首页选中的病人
        /// </summary>
        public FrmElectRecordsViewModel()
        {
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmElectRecordsViewModel-当前病人", patient => CurrentPatient = patient);
            // 打开时取门诊工作首页当前的病人；没有时取门诊首页（TreatmentIndex）选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", patient => CurrentPatient = patient);
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", patient => { if (CurrentPatient == null) CurrentPatient = patient; });
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public event Action CloseFrm;

        /// <summary>
        /// 打开历史病历页面
        /// </summary>
        public Action OpenFrmHistoryMedicalRecord { get; set; }

        /// <summary>
        /// 是否由客人详情打开
        /// </summary>
        public bool IsFrmPatientAllInfoOpenThis { get; set; }

        /// <summary>
        /// 检索类别（录入框的栏目）
        /// </summary>
        public string SharchType { get; set; }

        /// <summary>
        /// 检索文字
        /// </summary>
        public string SharchText { get; set; }

        /// <summary>
        /// 当前病人；换人时取其本次就诊的牙科病历
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                SetProperty(ref _currentPatient, value);
                PMMedicalRecordInfo = value == null ? null : LoadMedicalRecord(value);
            }
        }

        /// <summary>
        /// 当前病历
        /// </summary>
        public PMMedicalRecord PMMedicalRecordInfo
        {
            get { return _pMMedicalRecordInfo; }
            set { SetProperty(ref _pMMedicalRecordInfo, value); }
        }

        /// <summary>
        /// 病历模板树
        /// </summary>
        public List<uspTemplateNodes> PropertyNodeItems
        {
            get { return _propertyNodeItems; }
            set { SetProperty(ref _propertyNodeItems, value); }
        }

        /// <summary>
        /// 载入病历模板树（模板保存后由模板界面再次调用）
        /// </summary>
        public void GetPropertyNodeItems()
        {
            PropertyNodeItems = SystemMaintenance.GetTemplateNodes();
        }

        /// <summary>
        /// 病人本次就诊的病历及各子表；没有时为空病历
        /// </summary>
        private static PMMedicalRecord LoadMedicalRecord(uspHisOuPatientQry patient)
        {
            UspMedicalRecord record = OuCharge.GetMyMedicalRecord(patient.PatId).FirstOrDefault(t => t.MainToothEmr.MzRegId == patient.ID);
            if (record == null)
            {
                return new PMMedicalRecord
                {
                    MainToothEmr = new ToothEmr { PatID = patient.PatId, MzRegId = patient.ID },
                    ChildToothCheck = new List<ToothCheck>(),
                    ChildToothXRay = new List<ToothXRay>(),
                    ChildToothDiagnose = new List<ToothDiagnose>(),
                    ChildToothCoures = new List<ToothCoures>(),
                    ChildToothTreatmentPlan = new List<ToothTreatmentPlan>()
                };
            }
            return new PMMedicalRecord
            {
                MainToothEmr = record.MainToothEmr,
                ChildToothCheck = record.ChildToothCheck,
                ChildToothXRay = record.ChildToothXRay,
                ChildToothDiagnose = record.ChildToothDiagnose,
                ChildToothCoures = record.ChildToothCoures,
                ChildToothTreatmentPlan = record.ChildToothTreatmentPlan
            };
        }
    }
}
