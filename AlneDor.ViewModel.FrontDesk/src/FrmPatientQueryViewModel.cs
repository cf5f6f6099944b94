using System;
using System.Collections.Generic;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 客人查询
    /// </summary>
    public class FrmPatientQueryViewModel : ViewModelBase
    {
        private DateTime _searchSendTime;
        private DateTime _searchEndSendTime;
        private bool _isByTime;
        private string _searchName = string.Empty;
        private string _searchSex = string.Empty;
        private int _searchStartAge;
        private int _searchEndAge;
        private string _searchCardNo = string.Empty;
        private string _searchTel = string.Empty;
        private int _searchDoctorId;
        private List<UspOuHosInfoQry> _lstVisit = new List<UspOuHosInfoQry>();
        private List<uspBsPatientQry> _lstPatient = new List<uspBsPatientQry>();
        private UspOuHosInfoQry _selectedVisit;
        private uspBsPatientQry _selectedPatient;
        private uspHisOuPatientQry _currentPatient;

        /// <summary>
        /// 选中病人时发给订阅本界面的客人详情（uspHisOuPatientQry）与既往病历（CollectPat）
        /// </summary>
        private readonly IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmPatientQueryViewModel));

        /// <summary>
        /// 构造函数：查询时间默认为服务器当前时间
        /// </summary>
        public FrmPatientQueryViewModel()
        {
            InitCommand();
            _searchSendTime = DBClientService.GetServerTime();
            _searchEndSendTime = _searchSendTime;
        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        public ICommand ResetCommand { get; private set; }

        /// <summary>
        /// 患者全部信息（打开客人详情）
        /// </summary>
        public ICommand PatientAllInfoCommand { get; private set; }

        /// <summary>
        /// 初始化命令：查询、重置、患者全部信息
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            ResetCommand = new ViewModelCommand(parameter => Reset());
            PatientAllInfoCommand = new ViewModelCommand(parameter => PatientAllInfo());
        }

        /// <summary>
        /// 查询开始时间
        /// </summary>
        public DateTime SearchSendTime
        {
            get { return _searchSendTime; }
            set { SetProperty(ref _searchSendTime, value); }
        }

        /// <summary>
        /// 查询结束时间
        /// </summary>
        public DateTime SearchEndSendTime
        {
            get { return _searchEndSendTime; }
            set { SetProperty(ref _searchEndSendTime, value); }
        }

        /// <summary>
        /// 按时间查询（不勾时不限时间）
        /// </summary>
        public bool IsByTime
        {
            get { return _isByTime; }
            set { SetProperty(ref _isByTime, value); }
        }

        /// <summary>
        /// 姓名、拼音码、卡号或手机
        /// </summary>
        public string SearchName
        {
            get { return _searchName; }
            set { SetProperty(ref _searchName, value); }
        }

        /// <summary>
        /// 性别下拉项（空为全部）
        /// </summary>
        public List<KeyValuePair<string, string>> LstSex { get; } = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("", "全部"), new KeyValuePair<string, string>("M", "男"), new KeyValuePair<string, string>("F", "女")
        };

        /// <summary>
        /// 性别（M、F，空为全部）
        /// </summary>
        public string SearchSex
        {
            get { return _searchSex; }
            set { SetProperty(ref _searchSex, value); }
        }

        /// <summary>
        /// 年龄段起（0 为不限年龄）
        /// </summary>
        public int SearchStartAge
        {
            get { return _searchStartAge; }
            set { SetProperty(ref _searchStartAge, value); }
        }

        /// <summary>
        /// 年龄段止（0 为不限年龄）
        /// </summary>
        public int SearchEndAge
        {
            get { return _searchEndAge; }
            set { SetProperty(ref _searchEndAge, value); }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public string SearchCardNo
        {
            get { return _searchCardNo; }
            set { SetProperty(ref _searchCardNo, value); }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public string SearchTel
        {
            get { return _searchTel; }
            set { SetProperty(ref _searchTel, value); }
        }

        /// <summary>
        /// 医生
        /// </summary>
        public int SearchDoctorId
        {
            get { return _searchDoctorId; }
            set { SetProperty(ref _searchDoctorId, value); }
        }

        /// <summary>
        /// 就诊信息列表
        /// </summary>
        public List<UspOuHosInfoQry> LstVisit
        {
            get { return _lstVisit; }
            set { SetProperty(ref _lstVisit, value); }
        }

        /// <summary>
        /// 基本信息列表
        /// </summary>
        public List<uspBsPatientQry> LstPatient
        {
            get { return _lstPatient; }
            set { SetProperty(ref _lstPatient, value); }
        }

        /// <summary>
        /// 选中的就诊
        /// </summary>
        public UspOuHosInfoQry SelectedVisit
        {
            get { return _selectedVisit; }
            set
            {
                SetProperty(ref _selectedVisit, value);
                if (value != null)
                    PickPatient(OuClinicDiagnosis.GetOuPatientQry(value.ID));
            }
        }

        /// <summary>
        /// 选中的病人
        /// </summary>
        public uspBsPatientQry SelectedPatient
        {
            get { return _selectedPatient; }
            set
            {
                SetProperty(ref _selectedPatient, value);
                if (value != null)
                    PickPatient(new uspHisOuPatientQry { PatId = value.ID, PatientName = value.Name, CardNo = value.CardNo ?? "", Sex = value.Sex ?? "", Age = value.Age, AgeString = value.Age + "岁", Mobile = value.Mobile ?? "", PatTypeName = "" });
            }
        }

        /// <summary>
        /// 选中病人：记为当前病人，发给客人详情与既往病历
        /// </summary>
        private void PickPatient(uspHisOuPatientQry patient)
        {
            if (patient == null)
                return;
            _currentPatient = patient;
            SelfEventAggregator.Publish<uspHisOuPatientQry>(patient);
            SelfEventAggregator.Publish<CollectPat>(new CollectPat { PatID = patient.PatId, Name = patient.PatientName, CardNo = patient.CardNo, Sex = patient.Sex });
        }

        /// <summary>
        /// 查询：基本信息按全部条件，就诊信息按姓名、卡号、电话、医生与时间（诊所为登录诊所，不勾“按时间查询”时不限时间）
        /// </summary>
        protected override void Search()
        {
            PMPatientQuery query = new PMPatientQuery
            {
                Name = SearchName, Sex = SearchSex, StartAge = SearchStartAge, EndAge = SearchEndAge, CardNo = SearchCardNo, Phone = SearchTel,
                DoctorId = SearchDoctorId, LocationId = UserProfiles.LocationID,
                StartTime = IsByTime ? SearchSendTime.Date : DateTime.MinValue, EndTime = IsByTime ? SearchEndSendTime : DateTime.MinValue
            };
            _currentPatient = null;
            LstVisit = OuPatientBusiness.GetVisitRecordList(query, Global.CanSeeIllness);
            LstPatient = OuPatientBusiness.GetPatientList(query);
        }

        /// <summary>
        /// 重置：清空查询条件
        /// </summary>
        private void Reset()
        {
            SearchName = string.Empty;
            SearchSex = string.Empty;
            SearchStartAge = 0;
            SearchEndAge = 0;
            SearchCardNo = string.Empty;
            SearchTel = string.Empty;
            SearchDoctorId = 0;
            SearchSendTime = SearchEndSendTime = DBClientService.GetServerTime();
        }

        /// <summary>
        /// 患者全部信息：以选中的病人打开客人详情
        /// </summary>
        private void PatientAllInfo()
        {
            if (_currentPatient == null)
            {
                FrmMessageRemind.Show("请选择病人！");
                return;
            }
            RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", _currentPatient).ShowDialog();
        }

        /// <summary>
        /// 导出列表（参数为要导出的DataGrid）
        /// </summary>
        protected override void Export(object parameter)
        {
            DataGridExport.ExportDataGrid(parameter, "客人查询");
        }
    }
}
