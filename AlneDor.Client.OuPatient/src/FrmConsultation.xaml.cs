/*
 * Runs one remote consultation session for a patient inside a WPF user control. The constructor
 * works out the local user and patient codes, then either creates a new chat group or joins an
 * existing one by invitation, builds the view model, sets up the camera and audio manager and
 * attaches a text chat control. Group broadcasts go through GroupOutter_BroadcastReceived, which
 * moves to the UI thread and updates the chat, the unread counter and the doctor list. Loaded
 * connects the video control to the group and its attachment folder, and Unloaded unsubscribes,
 * leaves the group and closes the video. Invited participants get a reduced UI and close without
 * saving.
 */
using OMCS.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telemedicine;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.ViewModel.OuPatient;
using AlneDor.WebInterface;
using AlneDor.Client.SystemMaintenance;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmConsultation : UserControl
    {
        #region 成员变量
        /// <summary>
        /// Shared as DataContext by this control, the embedded Consultation and the history view;
        /// it holds the unread count, the doctor list and the save logic.
        /// </summary>
        ConsultationViewModel _consultVM = null;
        /// <summary>
        /// Created on the first history selection in itemList_SelectionChanged and reused after
        /// that.
        /// </summary>
        ConsultationView cview = null;
        private OMCS.Passive.IMultimediaManager multimediaManager;
        private GroupTools _GroupTools;
        private string _PatientID;
        private string _OwnerID;
        private string _PatientCode;
        /// <summary>
        /// Either generated by CreateGroup or passed in with an invitation; chat, video, the
        /// broadcast filter and teardown all use it.
        /// </summary>
        private string _CurrentGroupID;
        /// <summary>
        /// Set when the constructor receives a non-empty group id; decides which UI is hidden and
        /// whether closing offers to save.
        /// </summary>
        private bool _IsInvited = false;
        /// <summary>
        /// Only the group owner gets this panel, so RefreshAttachedFileList does nothing for
        /// invited participants.
        /// </summary>
        private Consultation _Consultation = null;
        private ChatControl chatControl = new ChatControl();
        /// <summary>
        /// Root folder for session attachments; Loaded appends the patient and group subfolders,
        /// giving Attached\{patientID}\{groupID}\.
        /// </summary>
        private string _AttachedPath = AppDomain.CurrentDomain.BaseDirectory + "Attached";
        /// <summary>
        /// Counts messages that arrive while the chat tab (index 2) is not selected;
        /// tabControl_SelectionChanged resets it.
        /// </summary>
        private int _ReceivedMsgCount = 0;

        #endregion
        /// <summary>
        /// 判断是否存在可用摄像头
        /// </summary>
        /// <returns></returns>
        private int GetCameraIndex()
        {
            // Returns the index of the first camera that reports at least one capability, or -1 if
            // the list is empty or none qualifies.
            List<CameraInformation> camearaList = Camera.GetCameras();
            int cameraIndex = -1;
            foreach (CameraInformation camearaInfo in camearaList)
            {
                if (camearaInfo.CameraCapabilities.Count > 0)
                {
                    cameraIndex = camearaInfo.Index;
                    break;
                }
            }
            return cameraIndex;
        }

        /// <summary>
        /// 获取可用的麦克风设备
        /// </summary>
        /// <returns></returns>
        private int GetMicrophoneDeviceIndex()
        {
            List<MicrophoneInformation> microphoneList = SoundDevice.GetMicrophones();
            int microphoneIndex = -1;
            foreach (MicrophoneInformation microphone in microphoneList)
            {
                // The first microphone with a non-negative index wins; -1 means nothing usable was
                // found.
                if (microphone.Index >= 0)
                {
                    microphoneIndex = microphone.Index;
                    break;
                }
            }
            return microphoneIndex;
        }

        /// <summary>
        /// 获取可用的扬声器
        /// </summary>
        /// <returns></returns>
        private int GetSpeakerIndex()
        {
            List<SpeakerInformation> speakerList = SoundDevice.GetSpeakers();
            int speakerIndex = -1;
            foreach (SpeakerInformation speaker in speakerList)
            {
                if (speaker.Index >= 0)
                {
                    speakerIndex = speaker.Index;
                    break;
                }
            }
            return speakerIndex;
        }

        public void Initialize(string chatGroupID)
        {
            // A missing camera only shows a warning; setup continues with CameraDeviceIndex set to
            // -1.
            _CurrentGroupID = chatGroupID;
            //判断是否存在可用摄像头
            int nCameraIndex = GetCameraIndex();
            if (nCameraIndex < 0)
            {
                FrmMessageRemind.Show("当前找不到可用摄像头，请您确认摄像头是否插好!");
            }

            // Both settings are read as strings, and the port is parsed below. A missing or
            // non-numeric value throws, and when called from the constructor that lands in its
            // catch block.
            string ip = Utils.GetSystemSetting("OMCSServerIP");
            string port = Utils.GetSystemSetting("OMCSPort");
            // Because this is a singleton, calling Initialize again reconfigures the same manager
            // rather than creating a new one.
            this.multimediaManager = OMCS.Passive.MultimediaManagerFactory.GetSingleton();
            this.multimediaManager.CameraVideoSize = new System.Drawing.Size(320, 240);
            this.multimediaManager.AutoAdjustCameraEncodeQuality = false;
            this.multimediaManager.ChannelMode = OMCS.Passive.ChannelMode.Sender;
            this.multimediaManager.SecurityLogEnabled = false;
            this.multimediaManager.CameraDeviceIndex = nCameraIndex;
            if (GetMicrophoneDeviceIndex() < 0)
            {
                FrmMessageRemind.Show("当前找不到可用麦克风，请您确认麦克风是否插好!");
            }
            else
            {
                // Detection only decides whether to set a device at all; the index actually used
                // comes from the MicrophoneIndex app setting. int.Parse throws if that key is
                // missing.
                this.multimediaManager.MicrophoneDeviceIndex = int.Parse(ConfigurationManager.AppSettings["MicrophoneIndex"]);
            }
            if (GetSpeakerIndex() < 0)
            {
                FrmMessageRemind.Show("当前找不到可用扬声器，请您确认扬声器是否插好!");
            }
            else
            {
                this.multimediaManager.SpeakerIndex = int.Parse(ConfigurationManager.AppSettings["SpeakerIndex"]);
            }
            this.multimediaManager.DesktopEncodeQuality = 3;
            // Logs in under _OwnerID, so the constructor must have set it before this call.
            this.multimediaManager.Initialize(_OwnerID, "", ip.Trim(), int.Parse(port.Trim()));
        }
        public void Initialize2(string groupID)
        {
            _CurrentGroupID = groupID;
            // The handler subscribed here is removed again in UserControl_Unloaded.
            grdChat.Children.Add(chatControl);
            ChatEngine.RapidPassiveEngine.GroupOutter.BroadcastReceived += new ESBasic.CbGeneric<string, string, int, byte[]>(GroupOutter_BroadcastReceived);
            chatControl.Initialize(_OwnerID, _CurrentGroupID, ChatEngine.RapidPassiveEngine.GroupOutter, ChatEngine.RapidPassiveEngine.CustomizeOutter);
        }

        /// <summary>
        /// Builds only the visual tree, with no patient, group or chat setup.
        /// </summary>
        public FrmConsultation()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

        }
        public FrmConsultation(string patientID, string groupID)
        {
            InitializeComponent();
            // 设计时忽略
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            try
            {
                _PatientID = patientID;
                // A non-blank third-party user code takes precedence; otherwise the local user
                // code identifies this user to the chat and media servers.
                _OwnerID = UserProfiles.ThirdUserCode.Trim() == string.Empty ? UserProfiles.UserCode : UserProfiles.ThirdUserCode.Trim();
                // Convert.ToInt32 throws on a non-numeric patient id, and the catch below reports
                // it.
                BsPatient patient = DBClientService.GetModelByID<BsPatient>(Convert.ToInt32(_PatientID));
                // The patient code is the web user code if there is one, otherwise the mobile
                // number, otherwise the phone number.
                if (!string.IsNullOrEmpty(patient.WebUserCode))
                    _PatientCode = patient.WebUserCode;
                else
                    _PatientCode = string.IsNullOrEmpty(patient.Mobile) ? patient.Phone : patient.Mobile;

                if (_GroupTools == null)
                    _GroupTools = new GroupTools(ChatEngine.RapidPassiveEngine);
                // An empty group id makes this user the owner who creates a new group; any other
                // value joins that group as an invited participant.
                if (groupID == string.Empty)
                    CreateGroup();
                else
                {
                    _IsInvited = true;
                    _CurrentGroupID = groupID;
                    _GroupTools.JoinGroup(_CurrentGroupID);
                }
                // Must come after the group is created or joined, because the view model takes the
                // final _CurrentGroupID.
                _consultVM = new ConsultationViewModel(_PatientCode, _PatientID, UserProfiles.UserID.ToString(), _CurrentGroupID, patient.Name, UserProfiles.UserName);
                this.DataContext = _consultVM;

                if (!_IsInvited)
                {
                    _Consultation = new Consultation(_CurrentGroupID, _PatientID);
                    _Consultation.DataContext = _consultVM;
                    pnlConsultation.Children.Add(_Consultation);
                }
                else
                {
                    // Invited participants cannot invite others or edit and save the record, and
                    // they start on tab 1.
                    pnlInvite.IsEnabled = false;
                    tabContent.Visibility = Visibility.Collapsed;
                    btnSave.Visibility = Visibility.Collapsed;
                    btnSaveTmp.Visibility = Visibility.Collapsed;
                    rt1.Visibility = Visibility.Collapsed;
                    rt2.Visibility = Visibility.Collapsed;
                    tabControl.SelectedIndex = 1;
                }

                Initialize(_CurrentGroupID);
                Initialize2(_CurrentGroupID);
            }
            catch (Exception ex)
            {
                // The message text separates a dropped network connection, which needs a fresh
                // login, from other startup failures.
                if (ex.Message.Contains("Network connection is disconnected!"))
                {
                    FrmMessageRemind.Show("网络出现异常导致远程会诊登陆失败，请您退出系统重新登陆！");
                }
                else
                {
                    FrmMessageRemind.Show("远程会诊启动出错，请重新启动！错误信息：" + ex.Message + ex.Source + ex.StackTrace);
                }
                // The constructor runs before the caller adds the control to a panel, so Parent is
                // still null here; the removal is deferred until the control has been added.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.Parent is Panel)
                        ((this.Parent) as Panel).Children.Remove(this);
                }));
            }
        }
        #region 聊天控件事件处理
        //广播消息收到事件
        void GroupOutter_BroadcastReceived(string broadcastID, string groupID, int broadcastType, byte[] broadcastContent)
        {
            // Broadcasts can arrive on a non-UI thread, so the call re-enters itself synchronously
            // through the dispatcher and then returns.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((ESBasic.CbGeneric<string, string, int, byte[]>)GroupOutter_BroadcastReceived, broadcastID, groupID, broadcastType, broadcastContent);
                return;
            }
            // The engine broadcasts for every group this user is in, so anything for another group
            // is ignored.
            if (groupID != this._CurrentGroupID) return;

            // Type 100 carries a serialized text message. The unread badge goes up only when the
            // chat tab is not showing and is capped as text: the 98th message shows "98", and from
            // the 99th on it shows "99+".
            if (broadcastType == 100)
            {
                TextChatContract textChat = ESBasic.Helpers.SerializeHelper.DeserializeBytes(broadcastContent, 0, broadcastContent.Length) as TextChatContract;
                chatControl.ShowOtherTextChat(broadcastID, textChat);
                if (tabControl.SelectedIndex != 2)
                {
                    _ReceivedMsgCount++;
                    if (_ReceivedMsgCount >= 99)
                        _consultVM.ReceivedMsgCount = "99+";
                    else
                        _consultVM.ReceivedMsgCount = _ReceivedMsgCount.ToString();
                }
            }
            // Type 1 adds FriendUserName to the doctor list with a full-width comma, unless the
            // text already contains it, and starts the service-time timer of the video control.
            if (broadcastType == 1)
            {
                if (!_consultVM.ConsultationDoctors.Contains(_consultVM.FriendUserName))
                    _consultVM.ConsultationDoctors = _consultVM.ConsultationDoctors + "，" + _consultVM.FriendUserName;
                MultiVideoChat1.EnableCalTimer();
            }
        }
        #endregion
        #region 后台方面
        /// <summary>
        /// 创建群组
        /// </summary>
        private void CreateGroup()
        {
            // A new id is generated only when none exists yet, as the WebIntfHCode setting plus
            // "_" plus the next consultation sequence number.
            if (string.IsNullOrEmpty(_CurrentGroupID))
            {
                string code = Utils.GetSystemSetting("WebIntfHCode");
                _CurrentGroupID = code + "_" + CommonServices.GetSequenceNum(EnumSequenceNumType.ConsultationID).ToString();
                _GroupTools.CreateGroup(_CurrentGroupID, _PatientCode);

                // With the web interface enabled, the patient is also invited to the new group
                // through the web service.
                if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
                {
                    UserInterface ui = new UserInterface();
                    AlneDor.Model.Parameter.ReturnValue rv = ui.InviteHdvide(_OwnerID, _PatientCode, _CurrentGroupID, UserProfiles.UserName);
                }
            }

        }
        #endregion
        #region 控件事件
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Owners are asked first. Confirming stores the service time in minutes rounded to two
            // places, so 00:12:30 becomes 12.5, then saves and uploads. A failed save returns and
            // keeps the control open. Cancelling closes without saving.
            if (!_IsInvited)
            {
                string title="当前总计服务时间为：{0}，是否关闭并保存会诊内容？";
                TimeSpan ts = MultiVideoChat1.ServiceTimeSpan;
                bool? dialogResult = FrmMessageBox.ShowDialog(string.Format(title, ts.ToString(@"hh\:mm\:ss")) + Environment.NewLine + "【确定：保存并关闭。取消：关闭】", "关闭");
                if (dialogResult == true)
                {
                    _consultVM.ServiceTime = Math.Round(MultiVideoChat1.ServiceTimeSpan.TotalMinutes, 2);
                    if (_consultVM.SaveNew())
                    {
                        _consultVM.UpLoadFiles();
                        FrmMessageRemind.Show("保存成功");
                    }
                    else
                    {
                        FrmMessageRemind.Show("保存失败");
                        return;
                    }
                }
            }
            // Removing the control from its panel raises Unloaded, which tears down the chat and
            // video session.
            if (this.Parent is Panel)
            {
                ((this.Parent) as Panel).Children.Remove(this);
            }
        }

        private void btnInviteDoctor_Click(object sender, RoutedEventArgs e)
        {
            // Inviting yourself is ignored. Otherwise a custom invitation message carrying the
            // group, patient and both user ids is sent through the chat engine.
            if (_consultVM.FriendUserID == _OwnerID)
                return;
            AlneDor.Config.ChatEngine.RapidPassiveEngine.CustomizeOutter.Send((int)AlneDor.Config.EnumConstantDefine.EnumChatEngineMsgType.TelemedicineInvitation, ESPlus.Serialization.CompactPropertySerializer.Default.Serialize(new GroupContract(_CurrentGroupID) { CurrentID = _OwnerID, GroupID = _CurrentGroupID, PatientID = _PatientCode, FriendID = _consultVM.FriendUserID }));
        }

        private void itemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The history view is created on the first selection even if nothing is selected
                // yet.
                if (cview == null)
                {
                    cview = new ConsultationView();
                    cview.DataContext = _consultVM;
                    pnlHistoryConsultation.Children.Add(cview);
                }
                if (_consultVM.SelectedOuConsultation == null)
                    return;
                // Points the history view at the chosen past consultation, then reloads its
                // attachment list.
                cview._GroupID = _consultVM.SelectedOuConsultation.GroupId;
                cview._PatientID = _consultVM.SelectedOuConsultation.PatientId.ToString();
                cview.GetAttachedFileList();
            }
            catch (Exception ee) { FrmMessageRemind.Show("加载历史会诊附件出错！错误信息：" + ee.Message); }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing stops the engine from calling into this control after it leaves the
            // tree.
            if (ChatEngine.RapidPassiveEngine != null)
            {
                ChatEngine.RapidPassiveEngine.GroupOutter.BroadcastReceived -= GroupOutter_BroadcastReceived;
            }
            // The whole teardown depends on the manager existing, so nothing is exited if setup
            // failed before Initialize ran.
            if (multimediaManager != null)
            {
                this.multimediaManager.ChatGroupEntrance.Exit(OMCS.Contracts.ChatType.ChatGroupVideoText, _CurrentGroupID);
                _GroupTools.QuitGroup(_CurrentGroupID);
                MultiVideoChat1.Close();
                GC.Collect();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Normally already set by the constructor; this covers the parameterless-constructor
            // path.
            if (multimediaManager == null)
                Initialize(_CurrentGroupID);
            MultiVideoChat1.Initialize(multimediaManager, ChatEngine.RapidPassiveEngine, _CurrentGroupID, _AttachedPath + "\\" + _PatientID + "\\" + _CurrentGroupID + "\\");
            // The video control calls this back so the owner's attachment list can be re-read.
            MultiVideoChat1.Refresh = RefreshAttachedFileList;
        }

        private void btnSaveTmp_Click(object sender, RoutedEventArgs e)
        {
            // The template window opens only from the first tab.
            if (tabControl.SelectedIndex == 0)
            {
                FrmConsultationTemplate frmTmp = new FrmConsultationTemplate();
                frmTmp.Show();
                frmTmp.Topmost = true;
            }
        }

        private void RefreshAttachedFileList()
        {
            if (_Consultation != null)
                _Consultation.GetAttachedFileList();
        }
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting the chat tab marks every received message as read.
            if (tabControl.SelectedIndex == 2)
            {
                _ReceivedMsgCount = 0;
                _consultVM.ReceivedMsgCount = "0";
            }
        }

        #endregion
    }
}
