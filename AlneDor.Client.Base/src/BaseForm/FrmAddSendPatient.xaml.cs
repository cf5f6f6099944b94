/*
 * Shows a pick list of patients who can receive scheduled text messages and lets the user tick
 * them before confirming. Init loads every patient, keeps those whose mobile number has 11 digits
 * and starts with "1", and merges them with the entries passed in, so patients who are already
 * scheduled start ticked. The list lives in LstTempTimingMessage and is bound to dgSelectPatient.
 * The select-all checkbox flips every IsSelectSend flag, and committing sets DialogResult true so
 * the caller can read the flags back from that property.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// 选择接收定时短信的患者
    /// </summary>
    public partial class FrmAddSendPatient : Window
    {
        /// <summary>
        /// Toggle state for the select-all checkbox: true means the next click ticks every row,
        /// false means it clears them. It starts true, so the first click always selects all,
        /// whatever the rows held before.
        /// </summary>
        public bool IsAllSelectSendTask = true;

        private ObservableCollection<TempTimingMessage> _lstTempTimingMessage =new ObservableCollection<TempTimingMessage>();

        /// <summary>
        /// Builds the window without calling Init, so the list stays empty and the grid gets no
        /// ItemsSource.
        /// </summary>
        public FrmAddSendPatient()
        {
            this.InitializeComponent();
            this.DataContext = this;
            
        }

        public FrmAddSendPatient(List<TempTimingMessage> lstTempTimingMessage)
        {
            this.InitializeComponent();
            this.DataContext = this;
            Init(lstTempTimingMessage);
        }

        #region

        /// <summary>
        /// The list is not checked for null, so a null argument throws at the first Find. When a
        /// PatID appears more than once, Find returns the first match.
        /// </summary>
        private void Init(List<TempTimingMessage> lstTempTimingMessage)
        {
            List<BsPatient> lstAllPatient = DBClientService.GetAllList<BsPatient>();
            foreach (var item in lstAllPatient)
            {
                // Example: "13800000000" passes. " 3800000000" has length 11 but only 10 after
                // Trim, so it is left out, and "23800000000" fails the leading-digit check.
                if (item.Mobile != null && item.Mobile.Length==11 && item.Mobile.Trim().Length==11 && item.Mobile.Substring(0,1)=="1")
                {
                    TempTimingMessage tempTiming = lstTempTimingMessage.Find(t => t.TimingMessage.PatID ==item.ID);
                    TempTimingMessage tempAllPatient;
                    if (tempTiming!=null)
                    {
                        tempAllPatient = new TempTimingMessage();
                        // The passed-in entry object itself is reused, so ticking it and
                        // refreshing its address also changes the caller's list item.
                        tempAllPatient = tempTiming;
                        tempAllPatient.IsSelectSend = true;
                        tempAllPatient.TimingMessage.Address = item.AddressHome;
                        LstTempTimingMessage.Add(tempAllPatient);
                    }
                    else
                    {
                        // Patients who are not yet scheduled start unticked, with zero sends and
                        // DateTime.MinValue as the send time.
                        tempAllPatient = new TempTimingMessage();
                        tempAllPatient.IsSelectSend = false;
                        tempAllPatient.TimingMessage.PatID = item.ID;
                        tempAllPatient.TimingMessage.PatientName = item.Name;
                        tempAllPatient.TimingMessage.SendNum = 0;
                        tempAllPatient.TimingMessage.Mobile = item.Mobile;
                        tempAllPatient.TimingMessage.Sex = item.Sex;
                        tempAllPatient.TimingMessage.SendTime = System.DateTime.MinValue;
                        tempAllPatient.TimingMessage.Address = item.AddressHome;
                        LstTempTimingMessage.Add(tempAllPatient);
                    }
                   
                }
            }
            dgSelectPatient.ItemsSource = LstTempTimingMessage;
        }
        #endregion

        #region 全选和取消选
        private void CheckBoxAll_Click(object sender, RoutedEventArgs e)
        {
            if (IsAllSelectSendTask)
            {
                // Flags are changed on the current items. The collection is then swapped for the
                // result of Extension.DeepClone, and the grid is rebound at the end to whatever
                // the property holds by then.
                foreach (var task in LstTempTimingMessage)
                {
                    task.IsSelectSend = true;
                }
                IsAllSelectSendTask = false;
                LstTempTimingMessage = Extension.DeepClone(LstTempTimingMessage) as ObservableCollection<TempTimingMessage>;
            }
            else if (!IsAllSelectSendTask)
            {
                foreach (var task in LstTempTimingMessage)
                {
                    task.IsSelectSend = false;
                }
                IsAllSelectSendTask = true;
                LstTempTimingMessage = Extension.DeepClone(LstTempTimingMessage) as ObservableCollection<TempTimingMessage>;
            }
            dgSelectPatient.ItemsSource = LstTempTimingMessage;
        }
        #endregion

         #region 自定义事件
        //可移动
        private void uControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }

        }

        //取消按钮
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            this.Close();
        }

        // 提交按钮。
        private void btnCommit_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
           
            this.Close();
        }
        #endregion
        //待发送的患者列表
        public ObservableCollection<TempTimingMessage> LstTempTimingMessage
        {
            get
            {
                return _lstTempTimingMessage;
            } set
            {             _lstTempTimingMessage = value;
            }
        }

    }
}
