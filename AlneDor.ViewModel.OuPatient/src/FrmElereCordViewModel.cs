using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 牙科电子病历（ToothCaseHistory）：当前病人本次就诊的病历编辑与保存、历次病历列表、
    /// 各栏目的录入记忆提示、病历模板树、历史病历查看
    /// </summary>
    public class FrmElereCordViewModel : ViewModelBase
    {
        #region 字段
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmElereCordViewModel));
        private uspHisOuPatientQry _currentPatient;
        private ToothCaseHistory _toothCaseHistoryInfo = new ToothCaseHistory();
        private List<ToothImageSource> _lstToothImageSource = new List<ToothImageSource>();
        private string _sharchText;
        private List<uspTemplateNodes> _elereCordWin_TreeViewList = new List<uspTemplateNodes>();
        private List<ElereCordHistory> _toothCaseHistorys = new List<ElereCordHistory>();
        private ElereCordHistory _currentToothHistory;
        private List<BsUser> _doctorList = new List<BsUser>();
        private List<BsUser> _nurseList = new List<BsUser>();
        private BsUser _currentDoctor;
        private BsUser _currentNurse;
        private string _patientInfoStr;
        private List<UserEnterMemory> _sugToothCaseHistoryEnterMemorys = new List<UserEnterMemory>();
        /// <summary>各栏目（录入框 Tag）本人的录入记忆，取过一次后留用</summary>
        private readonly Dictionary<string, List<UserEnterMemory>> _enterMemorys = new Dictionary<string, List<UserEnterMemory>>();
        #endregion

        #region 构造
        public FrmElereCordViewModel()
        {
            List<BsUser> users = UtilsLocCache.GetCacheAll<BsUser>(true).FindAll(t => t.IsActive);
            DoctorList = users.FindAll(t => t.IsRecipe);
            NurseList = users.FindAll(t => !t.IsRecipe);
            // 门诊首页（DcindexViewModel）选中病人时送来
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmElereCordViewModel-当前病人", patient => CurrentPatient = patient);
            // 打开时取门诊首页当前的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", patient => CurrentPatient = patient);
            // 牙位图：选牙送来只有牙位的病历（ID 为 0），勾全口送来已有的全口病历
            AggregateMediator.Instance.GetEventAggregator(typeof(ToothPictureViewModel)).Subscribe<ToothCaseHistory>(this, ReceiveToothSelection);
        }
        #endregion

        #region 属性
        /// <summary>由界面提供：打开历史病历查看</summary>
        public Action OpenFrmHistoryMedicalRecord { get; set; }

        /// <summary>当前病人（本次就诊）；换人时载入其历次病历、本次病历与医生护士</summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                SetProperty(ref _currentPatient, value);
                LoadPatient();
            }
        }

        /// <summary>编辑中的病历</summary>
        public ToothCaseHistory ToothCaseHistoryInfo
        {
            get { return _toothCaseHistoryInfo; }
            set { SetProperty(ref _toothCaseHistoryInfo, value); }
        }

        /// <summary>病历的影像（保存时随病历存入，音视频文件除外）</summary>
        public List<ToothImageSource> LstToothImageSource
        {
            get { return _lstToothImageSource; }
            set { SetProperty(ref _lstToothImageSource, value); }
        }

        /// <summary>录入中的栏目（录入框的 Tag：Tooth、Info、Comprehensive、Auxiliary、Prevention、Advice、Operation、Doctor_Order）</summary>
        public string SharchType { get; set; }

        /// <summary>录入中的文字；改变时按它筛该栏目的录入记忆</summary>
        public string SharchText
        {
            get { return _sharchText; }
            set
            {
                SetProperty(ref _sharchText, value);
                SugToothCaseHistoryEnterMemorys = FindEnterMemorys(SharchType, value);
            }
        }

        /// <summary>病历模板树</summary>
        public List<uspTemplateNodes> ElereCordWin_TreeViewList
        {
            get { return _elereCordWin_TreeViewList; }
            set { SetProperty(ref _elereCordWin_TreeViewList, value); }
        }

        /// <summary>病人的历次病历（新的在前）</summary>
        public List<ElereCordHistory> ToothCaseHistorys
        {
            get { return _toothCaseHistorys; }
            set { SetProperty(ref _toothCaseHistorys, value); }
        }

        /// <summary>选中的一次病历：载入编辑</summary>
        public ElereCordHistory CurrentToothHistory
        {
            get { return _currentToothHistory; }
            set
            {
                SetProperty(ref _currentToothHistory, value);
                if (value != null)
                    ToothCaseHistoryInfo = value.History.DeepClone() as ToothCaseHistory;
            }
        }

        public List<BsUser> DoctorList
        {
            get { return _doctorList; }
            set { SetProperty(ref _doctorList, value); }
        }

        public List<BsUser> NurseList
        {
            get { return _nurseList; }
            set { SetProperty(ref _nurseList, value); }
        }

        /// <summary>就诊医生（保存时写回本次就诊）</summary>
        public BsUser CurrentDoctor
        {
            get { return _currentDoctor; }
            set { SetProperty(ref _currentDoctor, value); }
        }

        /// <summary>就诊护士（保存时写回本次就诊）</summary>
        public BsUser CurrentNurse
        {
            get { return _currentNurse; }
            set { SetProperty(ref _currentNurse, value); }
        }

        /// <summary>病人摘要：姓名 性别 年龄 卡号</summary>
        public string PatientInfoStr
        {
            get { return _patientInfoStr; }
            set { SetProperty(ref _patientInfoStr, value); }
        }

        /// <summary>录入提示</summary>
        public List<UserEnterMemory> SugToothCaseHistoryEnterMemorys
        {
            get { return _sugToothCaseHistoryEnterMemorys; }
            set { SetProperty(ref _sugToothCaseHistoryEnterMemorys, value); }
        }
        #endregion

        #region 命令
        public ICommand MrToothCaseHistoryCommand { get; private set; }
        public ICommand MrMedicalCommand { get; private set; }
        public ICommand MrAuxiliaryCommand { get; private set; }
        /// <summary>诊断栏</summary>
        public ICommand dsdsd { get; private set; }
        public ICommand mrPlanCommand { get; private set; }
        public ICommand ShowOperationCommand { get; private set; }
        public ICommand ShowDoctorOrderCommand { get; private set; }
        public ICommand HistorySearchDentalCommand { get; private set; }
        public ICommand ShowHistoryMedicalRecordCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }

        protected override void InitCommand()
        {
            MrToothCaseHistoryCommand = new ViewModelCommand(p => SelectSection("Info"));
            MrMedicalCommand = new ViewModelCommand(p => SelectSection("Comprehensive"));
            MrAuxiliaryCommand = new ViewModelCommand(p => SelectSection("Auxiliary"));
            dsdsd = new ViewModelCommand(p => SelectSection("Prevention"));
            mrPlanCommand = new ViewModelCommand(p => SelectSection("Advice"));
            ShowOperationCommand = new ViewModelCommand(p => SelectSection("Operation"));
            ShowDoctorOrderCommand = new ViewModelCommand(p => SelectSection("Doctor_Order"));
            HistorySearchDentalCommand = new ViewModelCommand(p => OpenHistory(CurrentToothHistory != null ? CurrentToothHistory.History.MzRegId : 0));
            ShowHistoryMedicalRecordCommand = new ViewModelCommand(p => OpenHistory(0));
            ResetCommand = new ViewModelCommand(p => Reset());
            SaveCommand = new ViewModelCommand(p => SaveRecord());
        }
        #endregion

        #region 方法
        /// <summary>
        /// 载入病历模板树（模板保存后由模板界面再次调用）
        /// </summary>
        public void GetPropertyNodeItems()
        {
            ElereCordWin_TreeViewList = AlneDor.Config.Service.SystemMaintenance.GetTemplateNodes();
        }

        private void LoadPatient()
        {
            CurrentToothHistory = null;
            LstToothImageSource = new List<ToothImageSource>();
            if (CurrentPatient == null)
            {
                ToothCaseHistorys = new List<ElereCordHistory>();
                ToothCaseHistoryInfo = new ToothCaseHistory();
                PatientInfoStr = string.Empty;
                return;
            }
            PatientInfoStr = string.Format("{0} {1} {2}\r\n{3}", CurrentPatient.PatientName, CurrentPatient.Sex, CurrentPatient.AgeString, CurrentPatient.CardNo);
            CurrentDoctor = DoctorList.Find(t => t.ID == CurrentPatient.DoctorId);
            CurrentNurse = NurseList.Find(t => t.ID == CurrentPatient.NurseId);
            LoadHistorys();
            Reset();
            // 牙位图随本次就诊
            SelfEventAggregator.Publish<int>(CurrentPatient.ID);
        }

        /// <summary>
        /// 历次病历，带就诊的医生与护士
        /// </summary>
        private void LoadHistorys()
        {
            List<ToothCaseHistory> historys = OuCharge.GetBeforePatHistory(CurrentPatient.PatId) ?? new List<ToothCaseHistory>();
            List<ElereCordHistory> rows = new List<ElereCordHistory>();
            foreach (ToothCaseHistory history in historys.OrderByDescending(t => t.VisitDate).ThenByDescending(t => t.ID))
            {
                OuHosInfo visit = history.MzRegId > 0 ? DBClientService.GetModelByID<OuHosInfo>(history.MzRegId) : null;
                BsUser doctor = visit == null ? null : UtilsLocCache.GetCacheByID<BsUser>(visit.DoctorId);
                BsUser nurse = visit == null ? null : UtilsLocCache.GetCacheByID<BsUser>(visit.NurseID);
                rows.Add(new ElereCordHistory
                {
                    History = history,
                    VisitDate = history.VisitDate == DateTime.MinValue ? history.OperTime : history.VisitDate,
                    DoctorName = doctor == null ? string.Empty : doctor.Name,
                    UserName = nurse == null ? string.Empty : nurse.Name
                });
            }
            ToothCaseHistorys = rows;
        }

        /// <summary>
        /// 重置：编辑本次就诊的病历（已有的取出，没有的新建）
        /// </summary>
        private void Reset()
        {
            if (CurrentPatient == null) return;
            CurrentToothHistory = null;
            ElereCordHistory current = ToothCaseHistorys.FirstOrDefault(t => t.History.MzRegId == CurrentPatient.ID);
            ToothCaseHistoryInfo = current != null
                ? current.History.DeepClone() as ToothCaseHistory
                : new ToothCaseHistory { PatId = CurrentPatient.PatId, MzRegId = CurrentPatient.ID, VisitDate = DBClientService.GetServerTime().Date };
        }

        /// <summary>
        /// 牙位图送来的病历：已保存的（全口病历）载入编辑，只有牙位的并入编辑中的病历
        /// </summary>
        private void ReceiveToothSelection(ToothCaseHistory history)
        {
            if (history == null) return;
            if (history.ID > 0)
            {
                ToothCaseHistoryInfo = history.DeepClone() as ToothCaseHistory;
                return;
            }
            ToothCaseHistory info = ToothCaseHistoryInfo ?? new ToothCaseHistory();
            info.ToothPosition = history.ToothPosition;
            info.IsClearTooths = false;
            ToothCaseHistoryInfo = info.DeepClone() as ToothCaseHistory;
        }

        /// <summary>选栏目：录入提示换成该栏目的</summary>
        private void SelectSection(string section)
        {
            SharchType = section;
            SharchText = string.Empty;
        }

        /// <summary>
        /// 本人该栏目的录入记忆中，内容含有文字或拼音、五笔码以文字开头的
        /// </summary>
        private List<UserEnterMemory> FindEnterMemorys(string section, string text)
        {
            if (string.IsNullOrEmpty(section)) return new List<UserEnterMemory>();
            List<UserEnterMemory> memorys;
            if (!_enterMemorys.TryGetValue(section, out memorys))
            {
                memorys = OuClinicDiagnosis.GetUserEnterMemory(UserProfiles.UserID, section) ?? new List<UserEnterMemory>();
                _enterMemorys[section] = memorys;
            }
            if (string.IsNullOrWhiteSpace(text)) return memorys.ToList();
            string key = text.Trim().ToLower();
            return memorys.FindAll(t => (t.Content ?? "").Contains(text.Trim())
                || (t.FirstPYCode ?? "").StartsWith(key) || (t.AllPYCode ?? "").StartsWith(key) || (t.WBCode ?? "").StartsWith(key));
        }

        /// <summary>
        /// 打开历史病历：送出就诊编号与医生（mzRegId 为 0 时为本次就诊）
        /// </summary>
        private void OpenHistory(int mzRegId)
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
                return;
            }
            if (mzRegId == 0) mzRegId = CurrentPatient.ID;
            OuHosInfo visit = DBClientService.GetModelByID<OuHosInfo>(mzRegId);
            BsUser doctor = visit == null ? null : UtilsLocCache.GetCacheByID<BsUser>(visit.DoctorId);
            if (OpenFrmHistoryMedicalRecord != null)
                OpenFrmHistoryMedicalRecord();
            SelfEventAggregator.Publish(new KeyValuePair<int, string>(mzRegId, doctor == null ? string.Empty : doctor.Name));
        }

        /// <summary>
        /// 保存病历（连同影像），当前就诊的病历并把医生、护士写回该次就诊；各栏目新录入的文字记入本人的录入记忆
        /// </summary>
        private void SaveRecord()
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
                return;
            }
            ToothCaseHistory info = ToothCaseHistoryInfo;
            if (info == null) return;
            DateTime now = DBClientService.GetServerTime();
            info.PatId = CurrentPatient.PatId;
            if (info.MzRegId == 0) info.MzRegId = CurrentPatient.ID;
            if (info.VisitDate == DateTime.MinValue) info.VisitDate = now.Date;
            info.OperTime = now;
            bool isAdd = info.ID == 0;
            if (!isAdd) info.IsModify = true;

            OuHosInfo visit = info.MzRegId == CurrentPatient.ID ? DBClientService.GetModelByID<OuHosInfo>(info.MzRegId) : null;
            if (visit != null)
            {
                if (CurrentDoctor != null) visit.DoctorId = CurrentDoctor.ID;
                if (CurrentNurse != null) visit.NurseID = CurrentNurse.ID;
                visit.IsModify = true;
            }

            ReturnValue rv = OuCharge.SaveToothCase(isAdd, info, GetToothImages(info.PatId), null, false, visit);
            if (rv.ErrorCode != 0)
            {
                FrmMessageRemind.Show("保存失败！" + rv.ErrorMsg);
                return;
            }
            info.ID = Convert.ToInt32(rv.Returns);
            SaveEnterMemorys(info);
            LoadHistorys();
            ToothCaseHistoryInfo = info.DeepClone() as ToothCaseHistory;
            LstToothImageSource = new List<ToothImageSource>();
            FrmMessageRemind.Show("保存成功！");
        }

        /// <summary>
        /// 新加的影像（音视频文件除外），内容取自图片数据或本地文件
        /// </summary>
        private List<ToothImage> GetToothImages(int patId)
        {
            List<ToothImage> images = new List<ToothImage>();
            DateTime now = DateTime.Now;
            foreach (ToothImageSource source in LstToothImageSource ?? new List<ToothImageSource>())
            {
                if (source.ID > 0 || string.IsNullOrEmpty(source.ImgPath)) continue;
                if (source.ImgPath.EndsWith(".mp4") || source.ImgPath.EndsWith(".wav")) continue;
                byte[] content = source.Steam ?? (System.IO.File.Exists(source.ImgPath) ? FileHelper.FileContentToByteArray(source.ImgPath) : null);
                images.Add(new ToothImage
                {
                    ImgName = System.IO.Path.GetFileName(source.ImgPath),
                    ImageTypePath = source.ImgPath,
                    BitmapImageSource = content,
                    PatId = patId,
                    ImageDate = now,
                    IsNew = true
                });
            }
            return images;
        }

        /// <summary>
        /// 各栏目的文字不在本人该栏目的录入记忆中的，记入
        /// </summary>
        private void SaveEnterMemorys(ToothCaseHistory info)
        {
            Dictionary<string, string> sections = new Dictionary<string, string>
            {
                { "Tooth", info.ToothDescription },
                { "Info", info.MedicalHistory },
                { "Comprehensive", info.SpecialistCheck },
                { "Auxiliary", info.AuxiliaryCheck },
                { "Prevention", info.SugPhrasesTemplateInfo },
                { "Advice", info.TreatmentPlan },
                { "Operation", info.Operation },
                { "Doctor_Order", info.DoctorAdvice }
            };
            List<UserEnterMemory> added = new List<UserEnterMemory>();
            foreach (KeyValuePair<string, string> section in sections)
            {
                if (string.IsNullOrWhiteSpace(section.Value)) continue;
                string content = section.Value.Trim();
                List<UserEnterMemory> memorys = FindEnterMemorys(section.Key, null);
                if (memorys.Any(t => t.Content == content)) continue;
                UserEnterMemory memory = new UserEnterMemory { OwnerID = UserProfiles.UserID, Source = section.Key, Content = content };
                added.Add(memory);
                _enterMemorys[section.Key].Add(memory);
            }
            if (added.Count > 0)
                DBClientService.Add(added, true);
        }
        #endregion
    }

    /// <summary>
    /// 历次病历列表的一行
    /// </summary>
    public class ElereCordHistory
    {
        public ToothCaseHistory History { get; set; }
        public DateTime VisitDate { get; set; }
        /// <summary>就诊医生</summary>
        public string DoctorName { get; set; }
        /// <summary>就诊护士</summary>
        public string UserName { get; set; }
    }
}
