/*
 * A WPF popup that announces an incoming call. It is built either from a phone number, which is
 * looked up among patients, or from an existing patient record. When loaded it places itself at
 * the bottom-right of the main window or work area, shows the patient's name and number, and logs
 * that text. SetStatus and the refuse handler later replace the text with a status and collapse
 * the hang-up button.
 */
using System.Windows;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using System.Linq;
using AlneDor.Utilities;
using System;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 来电提示面板
    /// </summary>
    public partial class FrmPhoneMessageRemind : Window
    {
        private string ph;
        private uspHisOuPatientQry _CurrentPatient;

        public FrmPhoneMessageRemind(string phone)
        {
            InitializeComponent();

            this.Phone = phone;
            // The lookup runs before Loaded fires. If no patient matches, CurrentPatient stays
            // null and the loaded handler shows and logs nothing.
            GetPatient();
            this.Loaded += new RoutedEventHandler(FrmPhoneMessageRemind_Loaded);
        }

        /// <summary>
        /// No database lookup here. The caller's record is used as is, and its Mobile becomes the
        /// displayed number.
        /// </summary>
        public FrmPhoneMessageRemind(uspHisOuPatientQry currentPatient)
        {
            InitializeComponent();
            CurrentPatient = currentPatient;
            this.Phone = currentPatient.Mobile;
            this.Loaded += new RoutedEventHandler(FrmPhoneMessageRemind_Loaded);
        }

        /// <summary>
        /// 根据手机号查询病人
        /// </summary>
        void GetPatient()
        {
            // Phone must be non-null, since Trim is called on it. The same trimmed value is
            // matched against both the Phone and Mobile columns.
            var patients = DBClientService.GetList<BsPatient>("(Phone =@0 or Mobile=@1) and IsActive and !IsHide", Phone.Trim(), Phone.Trim());
            if (patients.Count > 0)
            {
                // When several active, visible patients share the number, only the first returned
                // is used.
                BsPatient patient = patients.FirstOrDefault();
                // Age is the year difference, less one when the birthday has not yet come this year.
                int age = DateTime.Now.Year - patient.BirthDate.Year;
                // For someone born in June of year Y, checked in March of Y+24: age starts at 24,
                // the birthday in Y+24 is still ahead, so age becomes 23.
                if (DateTime.Now.Date < patient.BirthDate.Date.AddYears(age))
                    age--;
                CurrentPatient = new uspHisOuPatientQry
                {
                    PatId = patient.ID,
                    CardNo = patient.CardNo,
                    Sex = patient.Sex,
                    PatientName = patient.Name,
                    Age = age,
                    AgeString = age.ToString() + "岁",
                    PatTypeName = "自费病人",
                    Comments = "",
                    CnBookingPurpose = "",
                    Mobile = this.Phone
                };
            }
        }

        void FrmPhoneMessageRemind_Loaded(object sender, RoutedEventArgs e)
        {
            //获取主窗口
            Window parentWin = Application.Current.MainWindow;
            // Without a main window the popup is neither positioned nor filled with text.
            if (parentWin != null)
            {
                //获取主窗口的状态
                if (parentWin.WindowState == WindowState.Maximized || parentWin.WindowState == WindowState.Minimized)
                {
                    // Pins to the work-area corner with a 5-pixel margin, e.g. a 1920-wide area
                    // and a 300-wide popup give Left = 1615.
                    this.Left = SystemParameters.WorkArea.Width - this.Width - 5;
                    this.Top = SystemParameters.WorkArea.Height - this.Height - 5;
                }
                else if (parentWin.WindowState == WindowState.Normal)
                {
                    // Uses ActualWidth/ActualHeight, the rendered size of the main window, so the
                    // popup sits inside its bottom-right corner.
                    this.Left = parentWin.Left + parentWin.ActualWidth - this.Width - 5;
                    this.Top = parentWin.Top + parentWin.ActualHeight - this.Height - 5;
                }

                if (CurrentPatient != null)
                {
                    string message = string.Format("{0}\n{1}\n来电中。。。", CurrentPatient.PatientName, Phone);
                    MessageBoxText = message;
                    Caption = ("来电提示");
                    // Writes a timestamped copy of the shown message to PhoneMessageLog.log in the
                    // application base directory.
                    new Document().SaveLog(string.Format("{0}:{1} \r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), message), AppDomain.CurrentDomain.BaseDirectory + "PhoneMessageLog.log");
                }
            }

        }


        public string Phone { get => ph; set => ph = value; }
        public uspHisOuPatientQry CurrentPatient { get => _CurrentPatient; set => _CurrentPatient = value; }

        /// <summary>
        /// 消息文本
        /// </summary>
        public string MessageBoxText
        {
            // Write-only properties that forward directly to the text blocks in the XAML.
            set
            {
                this.tbkMessageBoxText.Text = value;
            }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Caption
        {
            set
            {
                this.tbkCaption.Text = value;
            }
        }

        /// <summary>
        /// 设置接听或挂断状态
        /// </summary>
        /// <param name="status"></param>
        public void SetStatus(string status)
        {
            // The null-conditional leaves the name blank instead of throwing when no patient was
            // found.
            string message = string.Format("{0}\n{1}\n{2}", CurrentPatient?.PatientName, Phone, status);

            MessageBoxText = message;
            // Once a call is answered or ended, the hang-up button no longer applies and is
            // hidden.
            btnHangup.Visibility = Visibility.Collapsed;
        }

        #region 事件

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the log file written by the loaded handler through the shell, passing the base
            // directory as the argument.
            System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "\\PhoneMessageLog.log", AppDomain.CurrentDomain.BaseDirectory);
        }
        #endregion

        /// <summary>
        /// 鼠标进入界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DW1_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        ///  鼠标离开界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DW1_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// 单击显示病人详细信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbPatientInfo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // CurrentPatient may be null here if the phone lookup found no one.
            FrmPatientAllInfo_2 frmPatientAllInfo = new FrmPatientAllInfo_2(CurrentPatient);
            frmPatientAllInfo.ShowDialog();
        }
        /// <summary>
        /// 拒接来电
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefuse_Click(object sender, RoutedEventArgs e)
        {
            // After refusing, the text is updated the same way SetStatus does, with a fixed
            // refused status.
            TelBox.RefuseCallin();
            string message = string.Format("{0}\n{1}\n已拒接", CurrentPatient?.PatientName, Phone);
            MessageBoxText = message;
            btnHangup.Visibility = Visibility.Collapsed; 
        }
    }
}
