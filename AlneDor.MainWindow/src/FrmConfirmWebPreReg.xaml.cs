/*
 * A dialog that shows one online pre-registration for confirmation, or an existing outpatient
 * booking for editing, through a FrmConfirmWebPreRegViewModel bound as DataContext. Each
 * constructor runs InitializeComponent first and then builds the view model with scheduler. It
 * loads the record into the view model and gives it CloseClick, so the view model can close the
 * window. Extra buttons open the patient's full record in a window created by reflection, or start
 * a phone call when the telephone box is ready.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Model;
using AlneDor.IServices.Common;
using AlneDor.ViewModel.Presenter;
using System.Windows.Controls;
using AlneDor.Client.Base.BaseControl;
using MessageBox = AlneDor.Client.Base.FrmMessageRemind;
using AlneDor.Model.Custom;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using AlneDor.Config;
using System.Reflection;
using AlneDor.Client.OuPatient;
using AlneDor.Client.Base;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// 确认网络预约挂号
    /// </summary>
    public partial class FrmConfirmWebPreReg : Window
    {
        private FrmConfirmWebPreRegViewModel vm;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmConfirmWebPreReg(OuWebPreReg ouWebPreReg, int tabSelectedIndex)
        {
            this.InitializeComponent();
            // Making the main window the owner keeps this dialog above it and lets it minimize
            // together with it.
            this.Owner = System.Windows.Application.Current.MainWindow;        
            vm = new FrmConfirmWebPreRegViewModel(scheduler);

            // The tab index is passed on unchanged; FrmDealWebPreReg passes 0 for rows from
            // dgData1 and 1 for rows from dgData2.
            vm.InitCurrentOuWebPreReg(ouWebPreReg, tabSelectedIndex);
            // The DataContext is set after the record is loaded, so the bindings read the loaded
            // values from the start.
            this.DataContext = vm;
            //注册关闭事件
            vm.CloseClickAction = new Action(CloseClick);
        }

        public FrmConfirmWebPreReg(AlneDor.Model.Custom.uspHisOuPatientQry hisOuPatientQry)
        {
            this.InitializeComponent();
            this.Owner = System.Windows.Application.Current.MainWindow;
            // Replaces the title so the dialog reads as editing an existing booking instead of
            // confirming a new one.
            this.tbTitleText.Text = "修改预约挂号";          
            vm = new FrmConfirmWebPreRegViewModel(scheduler);
            vm.InitUspHisOuPatientQry(hisOuPatientQry);
            this.DataContext = vm;
            //注册关闭事件
            vm.CloseClickAction = new Action(CloseClick);
        }

        /// <summary>
        /// 鼠标落下时移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is Window)
            {
                // DragMove throws unless the left button is down, so the drag only starts on a
                // left press.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }

        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Handed to the view model as CloseClickAction, so view-model logic can close this window
        /// without holding a reference to it.
        /// </summary>
        private void CloseClick()
        {
            Close();
        }
       
       

        /// <summary>
        /// 详细信息按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Details_Click(object sender, RoutedEventArgs e)
        {

            // With no patient loaded there is nothing to show, so the click does nothing.
            if (vm.CurrentBsPatientInfo == null)
                return;

            // PatId and ID both take the patient's ID, and the patient type is a fixed text.
            // AgeString adds the Chinese year suffix to the age, so Age 35 gives "35岁".
            AlneDor.Model.Custom.uspHisOuPatientQry uspHisOuPatientQry = new AlneDor.Model.Custom.uspHisOuPatientQry()
            {
                PatId = vm.CurrentBsPatientInfo.ID,
                CardNo = vm.CurrentBsPatientInfo.CardNo,
                ID = vm.CurrentBsPatientInfo.ID,
                Sex = vm.CurrentBsPatientInfo.Sex,
                PatientName = vm.CurrentBsPatientInfo.Name,
                Age = vm.CurrentBsPatientInfo.Age,
                AgeString = vm.CurrentBsPatientInfo.Age + "岁",
                PatTypeName = "自费病人",
                Comments = "",
                CnBookingPurpose = "",
                Mobile = vm.CurrentBsPatientInfo.MobileOrPhone,
            };
            // LoadFrom resolves a relative file name against the process's current directory.
            // CreateInstance matches the type name case-insensitively, passes the query object to
            // the constructor, and returns null if the type is not found.
            Assembly assembly = Assembly.LoadFrom("AlneDor.Client.OuPatient.dll");
            Window win = (Window)assembly.CreateInstance("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", true, System.Reflection.BindingFlags.Default, null, new object[] { uspHisOuPatientQry }, null, null);

            // The details window is not forced on top. ShowDialog keeps this dialog blocked until
            // the details window closes.
            win.Topmost = false;
            win.ShowDialog();

        }

        #region 拨号
        /// <summary>
        /// 拨打电话
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Phone_Click(object sender, RoutedEventArgs e)
        {
            Button Phone = sender as Button;
            // The clicked button's Tag is expected to hold the patient query. If it holds anything
            // else, `as` yields null and that null is passed on.
            AlneDor.Model.Custom.uspHisOuPatientQry info = Phone.Tag as AlneDor.Model.Custom.uspHisOuPatientQry;
            //拨号
            if (TelBox.IsWorking == false)
            {
                MessageBox.Show("电话盒连接异常，初始化失败！", "提示");
                return;
            }

            // The connection is checked before busy state, so a disconnected box always reports
            // the connection message.
            if (TelBox.IsBusy == true)
            {
                MessageBox.Show("电话机繁忙中，请稍候再拨打！", "提示");
                return;
            }

            // The call window is modal; false is passed as its second argument.
            FrmPhoneAllInfo frmPhoneAllInfo = new FrmPhoneAllInfo(info, false);
            frmPhoneAllInfo.ShowDialog();
        }

        #endregion
    }
}
