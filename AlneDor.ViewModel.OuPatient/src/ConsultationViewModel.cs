/*
 * Drives a consultation form for one patient: it builds a new consultation record, edits its
 * reason and advice from phrase pickers or templates, saves it, and uploads the patient's
 * attachment files. The constructor sets the patient and doctor fields first, and Init needs them
 * to pre-fill the record and its case history from the most recent history entry. A
 * BackgroundWorker then loads the patient's past consultations and the template list.
 * OuConsultationInfo is the shared record. The phrase setters, the template double-click and
 * SaveNew all change it, and each edit assigns it again so its setter runs. Template changes
 * published by ConsultationTempViewModel reload the template list.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using ESPlus.FileTransceiver;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Framework.Services;
using System.Collections.Generic;
using System;
using AlneDor.Config.Business;
using AlneDor.Client.Base;
using AlneDor.Utilities;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model.EnumDefine;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using AlneDor.Model.Parameter;
using AlneDor.IBusiness.OuSystem;

namespace AlneDor.ViewModel.OuPatient
{
    public class ConsultationViewModel : ViewModelBase
    {
        /// <summary>
        /// Root folder for attachments. UpLoadFiles and SaveNew both add "\PatientID\GroupID" to
        /// it, so PatientID 15 with GroupID "7" gives "...Attached\15\7".
        /// </summary>
        private string _AttachedPath = AppDomain.CurrentDomain.BaseDirectory + "Attached";
        private IEventAggregator SelfEventAggregator;
        /// <summary>
        /// Runs the consultation and template loading away from the UI thread; its DoWork and
        /// RunWorkerCompleted handlers are attached in the constructor.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker()
        {
            WorkerReportsProgress = false,
            WorkerSupportsCancellation = true
        };
        #region 

        /// <summary>
        /// 选择描述模板
        /// </summary>
        public ICommand SelectConsultationCommand { get; private set; }

        /// <summary>
        /// 保存为描述模板
        /// </summary>
        public ICommand SaveAsTemplateCommand { get; private set; }

        /// <summary>
        /// 模板列表双击
        /// </summary>
        public ICommand TempListMouseDoubleClickCommand { get; private set; }

        /// <summary>
        /// 文本关键字搜索（在没有点击搜索按钮就失去焦点）
        /// </summary>
        public ICommand TextBoxLostFocusCommand { get; private set; }

        /// <summary>
        ///是否取得设置分组
        /// </summary>
        public string GroupID { get; set; }

        int _currentDoctorID = 0;
        /// <summary>
        /// 当前医生ID
        /// </summary>
        public int CurrentDoctorID
        {
            get
            {
                return _currentDoctorID;
            }
            set
            {
                SetProperty(ref _currentDoctorID, value, true);
            }
        }

        /// <summary>
        /// 当前医生Name
        /// </summary>
        public string CurrentDoctorName { get; set; }

        int _doctorID = 0;
        /// <summary>
        /// 医生ID
        /// </summary>
        public int DoctorID
        {
            get
            {
                return _doctorID;
            }
            set
            {
                SetProperty(ref _doctorID, value, true);
                // Setting DoctorID also fills FriendUserID and FriendUserName from the cached user
                // list; see GetUserID.
                GetUserID(value);// 获取所选择医生的UserCode
            }
        }

        string _userCode;
        /// <summary>
        /// 医生UserCode
        /// </summary>
        public string UserCode
        {
            get
            {
                return _userCode;
            }
            set
            {
                SetProperty(ref _userCode, value, true);
            }
        }

        string _friendUserID;
        /// <summary>
        /// 医生UserID
        /// </summary>
        public string FriendUserID
        {
            get
            {
                return _friendUserID;
            }
            set
            {
                SetProperty(ref _friendUserID, value, true);
            }
        }

        string _friendUserName;
        /// <summary>
        /// 医生UserName
        /// </summary>
        public string FriendUserName
        {
            get
            {
                return _friendUserName;
            }
            set
            {
                SetProperty(ref _friendUserName, value, true);
            }
        }

        /// <summary>
        /// 病人ID
        /// </summary>
        public int PatientID { get; set; }

        /// <summary>
        /// 病人编号
        /// </summary>
        public string PatientCode { get; set; }

        /// <summary>
        /// 病人姓名
        /// </summary>
        public string PatientName { get; set; }

        BsPatient _bsPatientInfo;
        /// <summary>
        /// 病人信息实体
        /// </summary>
        public BsPatient BsPatientInfo
        {
            get
            {
                return _bsPatientInfo;
            }
            set
            {
                SetProperty(ref _bsPatientInfo, value, true);
            }
        }

        OuConsultation _ouConsultation;
        /// <summary>
        /// 会诊信息实体
        /// </summary>
        public OuConsultation OuConsultationInfo
        {
            get
            {
                return _ouConsultation;
            }
            set
            {
                SetProperty(ref _ouConsultation, value, true);
            }
        }

        string _consultationDoctors;
        /// <summary>
        /// 会诊医生
        /// </summary>
        public string ConsultationDoctors
        {
            get
            {
                return _consultationDoctors;
            }
            set
            {
                SetProperty(ref _consultationDoctors, value, true);
            }
        }

        OuConsultation _selectedOuConsultation;
        /// <summary>
        /// 选中的会诊记录
        /// </summary>
        public OuConsultation SelectedOuConsultation
        {
            get
            {
                return _selectedOuConsultation;
            }
            set
            {
                SetProperty(ref _selectedOuConsultation, value, true);
            }
        }

        List<OuConsultation> _lstOuConsultation;
        /// <summary>
        /// 会诊记录信息
        /// </summary>
        public List<OuConsultation> LstOuConsultation
        {
            get
            {
                return _lstOuConsultation;
            }
            set
            {
                SetProperty(ref _lstOuConsultation, value, true);
            }
        }

        double _serviceTime = 0.00;
        /// <summary>
        /// 会诊时长
        /// </summary>
        public double ServiceTime
        {
            get
            {
                return _serviceTime;
            }
            set
            {
                SetProperty(ref _serviceTime, value, true);
            }
        }

        List<TmpOuConsultation> _lstTmpOuConsultation = new List<TmpOuConsultation>();
        /// <summary>
        /// Temp集合
        /// </summary>
        public List<TmpOuConsultation> LstTmpOuConsultation
        {
            get
            {
                return _lstTmpOuConsultation;
            }
            set
            {
                SetProperty(ref _lstTmpOuConsultation, value, true);
            }
        }

        List<TmpOuConsultation> _lstConsultation = new List<TmpOuConsultation>(); 
        /// <summary>
        /// 会诊集合
        /// </summary>
        public List<TmpOuConsultation> LstConsultation
        {
            get
            {
                return _lstConsultation;
            }
            set
            {
                SetProperty(ref _lstConsultation, value, true);
            }
        }

        TmpOuConsultation _currentOuConsultation = null;
        /// <summary>
        /// 模板列表当前TmpOuConsultation对象
        /// </summary>
        public TmpOuConsultation CurrentTmpOuConsultation
        {
            get
            {
                // Created on first read, so the getter never returns null; a double-click with no
                // template chosen copies the fields of a blank TmpOuConsultation.
                if (_currentOuConsultation == null)
                    _currentOuConsultation = new TmpOuConsultation();
                return _currentOuConsultation;
            }
            set
            {
                SetProperty(ref _currentOuConsultation, value, true);
            }
        }

        string _receivedMsgCount = "0";
        /// <summary>
        /// 未读信息计数
        /// </summary>
        public string ReceivedMsgCount
        {
            get
            {
                return _receivedMsgCount;
            }
            set
            {
                SetProperty(ref _receivedMsgCount, value, true);
            }
        }

        string _selectConsultReasonPhrases;
        /// <summary>
        /// 会诊原因下拉框选项
        /// </summary>
        public string SelectConsultReasonPhrases
        {
            get
            {
                return _selectConsultReasonPhrases;
            }
            set
            {
                SetProperty(ref _selectConsultReasonPhrases, value, true);
                // Each selection is appended to the reason text rather than replacing it.
                GetConsultReason(value);
            }
        }

        string _selectConsultAdvicePhrases;

        /// <summary>
        /// 会诊意见下拉框选项
        /// </summary>
        public string SelectConsultAdvicePhrases
        {
            get
            {
                return _selectConsultAdvicePhrases;
            }
            set
            {
                SetProperty(ref _selectConsultAdvicePhrases, value, true);
                // Each selection is appended to the advice text rather than replacing it.
                GetConsultAdvice(value);
            }
        }

        List<BsUser> _lstBsDoctor = new List<BsUser>();
        /// <summary>
        /// 选择医生
        /// </summary>
        public List<BsUser> LstBsDoctor
        {
            get
            {
                return _lstBsDoctor;
            }
            set
            {
                SetProperty(ref _lstBsDoctor, value, true);
            }
        }

        private List<ToothCaseHistory> _lstPatHistoryInfo;
        /// <summary>
        /// 病史
        /// </summary>
        public List<ToothCaseHistory> LstPatHistoryInfo
        {
            get
            {
                return _lstPatHistoryInfo;
            }
            set
            {
                SetProperty(ref _lstPatHistoryInfo, value, true);
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// The id arguments arrive as strings; Convert.ToInt32 throws FormatException for
        /// non-numeric text and returns 0 for null. The fields must be set before Init, because
        /// Init copies them into the new record. The worker is started before the commands are
        /// created.
        /// </summary>
        public ConsultationViewModel(string patientCode, string patientID, string currentDoctorID, string groupID, string patientName, string doctorName)
        {
            SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(ConsultationViewModel));
            PatientCode = patientCode;
            this.PatientID = Convert.ToInt32(patientID);
            this.CurrentDoctorID = Convert.ToInt32(currentDoctorID);
            this.GroupID = groupID;
            this.PatientName = patientName;
            this.CurrentDoctorName = doctorName;
            Init();
            SubscribeInit();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            // Loading continues in the background; LstOuConsultation and the template lists fill
            // in after the constructor returns.
            bw.RunWorkerAsync();
            this.SaveCommand = new ViewModelCommand(obj =>
            {
                SaveConsultation();
            });
            this.SaveAsTemplateCommand = new ViewModelCommand(obj =>
                {
                    SaveToTemplate();
                });
            this.TempListMouseDoubleClickCommand = new ViewModelCommand(obj => TempListMouseDoubleClick());
            this.TextBoxLostFocusCommand = new ViewModelCommand(obj =>
                {
                    TextBoxLostFocus(obj);
                });
        }

        #endregion

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and loads every consultation stored for this PatientID.
            LstOuConsultation = DBClientService.GetList<OuConsultation>("PatientId = @0", PatientID);
            RefreshTempList();
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown inside bw_DoWork arrives here as e.Error and is shown to the
            // user instead of being rethrown.
            if (e.Error != null)
                FrmMessageRemind.Show("加载失败：" + e.Error.Message);
        }

        #region 方法

        /// <summary>
        /// 初始化cmbbox的值
        /// </summary>
        public void InitComboBox()
        {
            // Only users who are active and have IsRecipe set are offered as doctors.
            LstBsDoctor = UtilsLocCache.GetCacheAll<BsUser>(true).FindAll(t => t.IsActive && t.IsRecipe);
        }

        /// <summary>
        /// 获取会诊记录
        /// </summary>
        private void GetOuConsultationList()
        {
        }

        /// <summary>
        /// 合成病史
        /// </summary>
        /// <returns>病史</returns>
        private string GetCaseHistory()
        {
            // Reads element 0, so the list must not be empty; Init calls this only when Count > 0.
            // Because Init sorts newest first, the text comes from the latest history record, with
            // one labelled section per line joined by "\r\n".
            return "病史：" + LstPatHistoryInfo[0].SickHist + "\r\n" + "主诉：" + LstPatHistoryInfo[0].MainInform + "\r\n" + "检查：" + LstPatHistoryInfo[0].CheckCT + "\r\n" + "X光检查：" + LstPatHistoryInfo[0].CheckCTXRay + "\r\n" + "诊断：" + LstPatHistoryInfo[0].Diagnosis + "\r\n" + "治疗方案：" + LstPatHistoryInfo[0].TreatmentPlan; 
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            //初始化下拉框数据
            InitComboBox();
            //获取病史最近一次的信息
            var patHistoryInfo = DBClientService.GetList<ToothCaseHistory>("PatID = @0", PatientID);
            // Sorted by OperTime descending so that index 0 is the newest record, which is the one
            // GetCaseHistory uses.
            LstPatHistoryInfo = patHistoryInfo.OrderByDescending(t => t.OperTime).ToList();

            //OuConsultationInfo
            OuConsultationInfo = new OuConsultation
            {
                PatientName = PatientName,
                PatientId = PatientID,
                PatientCode = PatientCode,
                CreateTime = DBClientService.GetServerTime(),
                Proposer = CurrentDoctorName,
                ConsultationDoctors = CurrentDoctorName,
                GroupId = GroupID
            };
            // The bound ConsultationDoctors starts with the same value as the record's field;
            // SaveNew does not copy this property back into the record.
            ConsultationDoctors = CurrentDoctorName;
            //存在就绑定
            if (LstPatHistoryInfo.Count > 0)
                OuConsultationInfo.CaseHistory = GetCaseHistory();
        }

        /// <summary>
        /// 选择咨询意见
        /// </summary>
        /// <param name="txtPhrases">输入的文字</param>
        private void GetConsultAdvice(string txtPhrases)
        {
            // Appends to the existing text; a null starting value concatenates as empty, so null +
            // "A" gives "A", and a second pick "B" gives "AB".
            OuConsultationInfo.ConsultationAdvice = OuConsultationInfo.ConsultationAdvice + txtPhrases;
            // Assigns the DeepClone result back to the property so that its setter runs after the
            // in-place edit above.
            OuConsultationInfo = OuConsultationInfo.DeepClone() as OuConsultation;
        }

        /// <summary>
        /// 选择会诊原因
        /// </summary>
        /// <param name="txtPhrases">输入的文字</param>
        private void GetConsultReason(string txtPhrases)
        {
            OuConsultationInfo.ConsultationReason = OuConsultationInfo.ConsultationReason + txtPhrases;
            OuConsultationInfo = OuConsultationInfo.DeepClone() as OuConsultation;
        }

        /// <summary>
        /// 刷新TmpList
        /// </summary>
        private void RefreshTempList()
        {
            // Reads every template from the database; inactive ones are dropped below.
            var list = DBClientService.GetAllList<TmpOuConsultation>();

            // An empty result leaves LstTmpOuConsultation as it was, which at first is the empty
            // list the field starts with. For example, active templates with OrderBy values 3 and
            // 1 end up in the order 1, 3.
            if (list.Count > 0)
                LstTmpOuConsultation = list.FindAll(t => t.IsActive).OrderBy(t => t.OrderBy).ToList();

            // LstTmpOuConsultation holds the full active list, and the search in TextBoxLostFocus
            // always filters from it. LstConsultation is the list that gets filtered, so it takes
            // a DeepClone result here.
            LstConsultation = LstTmpOuConsultation.DeepClone() as List<TmpOuConsultation>;
        }

        /// <summary>
        /// 根据文本框的内容过滤
        /// </summary>
        /// <param name="param">文本框对象</param>
        private void TextBoxLostFocus(object param)
        {
            
            //赋值
            if (param != null)
            {
                string condition = param.ToString();
                List<TmpOuConsultation> lst;
                // Text made only of whitespace counts as empty and reloads the full list from the
                // database instead of filtering.
                if (condition.Trim() != string.Empty)
                {
                    //进行搜索
                    lst = LstTmpOuConsultation.FindAll(t => t.TmpName.Contains(condition));
                    // string.Contains is case-sensitive and matches anywhere in TmpName, so "cro"
                    // matches "Micro" but not "CROWN".
                    LstConsultation = lst;
                }
                else
                {
                    RefreshTempList();
                }
            }
        }

        /// <summary>
        /// 从模板拷贝到会诊信息
        /// </summary>
        private void TempListMouseDoubleClick()
        {
            // Unlike the phrase pickers, the template overwrites both fields rather than appending
            // to them.
            OuConsultationInfo.ConsultationAdvice = CurrentTmpOuConsultation.ConsultationAdvice;
            OuConsultationInfo.ConsultationReason = CurrentTmpOuConsultation.ConsultationReason;
            OuConsultationInfo = OuConsultationInfo.DeepClone() as OuConsultation;
        }

        /// <summary>
        /// 保存为模板
        /// </summary>
        private void SaveToTemplate()
        {
            // Hands the current record to subscribers of this view model's own aggregator; nothing
            // is saved here.
            SelfEventAggregator.Publish<OuConsultation>(OuConsultationInfo);
        }
  
        /// <summary>
        /// 获取所选医生的UserCode
        /// </summary>
        /// <param name="doctorId">医生ID</param>
        private void GetUserID(int doctorId)
        {
            // Looks the doctor up by ID in the cached users. If none match, FriendUserID and
            // FriendUserName keep their previous values.
            var lst = UtilsLocCache.GetCacheAll<BsUser>(true).FindAll(t => t.ID == doctorId);
            if (lst.Count > 0)
            {
                FriendUserID = lst.FirstOrDefault().ThirdUserCode;
                FriendUserName = lst.FirstOrDefault().Name;
            }
        }

        public void UpLoadFiles()
        {
            // The same folder that SaveNew stores in AttachePath, so the saved path and the
            // uploaded files point to one location.
            string filePath = _AttachedPath + "\\" + PatientID + "\\" + GroupID;
            List<FileInfo> list = FileHelper.GetFileList(filePath);
            if (list.Count > 0)
            {
                foreach (FileInfo info in list)
                {
                    string transactionID = null;
                    // The name sent with each file is "PatientCode|GroupID", for example "P001|7",
                    // the same for every file in the folder; the local path is carried separately
                    // in sendFileName.
                    var fileName = PatientCode + "|" + GroupID;
                    string sendFileName = filePath + "\\" + info.Name;
                    SendingFileParas sendingFileParas = new SendingFileParas(2048, 0);
                    // Begins sending each file in turn.
                    AlneDor.Config.ChatEngine.RapidPassiveEngine.FileOutter.BeginSendFile("_0", sendFileName, fileName, sendingFileParas, out transactionID);
                }
            }
        }

        /// <summary>
        /// 保存会诊
        /// </summary>
        private void SaveConsultation()
        {
            try
            {
                // Attachments are uploaded only after the record is stored, and the consultation
                // list is then reloaded so it includes the saved record.
                if (SaveNew())
                {
                    //上传附件
                    UpLoadFiles();
                    FrmMessageRemind.Show("保存成功");
                    LstOuConsultation = DBClientService.GetList<OuConsultation>("PatientId = @0", PatientID);
                }
                else
                    FrmMessageRemind.Show("保存失败!"); 
            }
            catch (Exception ex)
            {
                // Exceptions from UpLoadFiles or the reload land here; SaveNew handles its own
                // exceptions.
                FrmMessageRemind.Show("操作失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns>操作是否成功</returns>
        public override bool SaveNew()
        {
            bool result = false;
            // Stamps the attachment folder, the duration and the server end time onto the record
            // before it is written.
            try
            {
                //赋值
                OuConsultationInfo.AttachePath = _AttachedPath + "\\" + PatientID + "\\" + GroupID;
                OuConsultationInfo.ServiceTime = ServiceTime;
                OuConsultationInfo.EndTime = DBClientService.GetServerTime();
                // ID 0 marks a record not yet stored. Add's return value becomes the ID, so saving
                // again calls Update instead of inserting a second row.
                if (OuConsultationInfo.ID == 0)
                    OuConsultationInfo.ID = DBClientService.Add(OuConsultationInfo);
                else
                    DBClientService.Update(OuConsultationInfo);
                result = true;
            }
            catch
            {
                // Any exception makes SaveNew return false, so SaveConsultation shows "保存失败!"
                // without the exception text.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 订阅监视
        /// </summary>
        private void SubscribeInit()
        {
            // Listens on ConsultationTempViewModel's aggregator; any bool message reloads the
            // templates, whatever its value.
            IEventAggregator instance = AggregateMediator.Instance.GetEventAggregator(typeof(ConsultationTempViewModel));
            instance.Subscribe<bool>(this, reception =>
                {
                    RefreshTempList();
                });
        }
        #endregion
    }
}
