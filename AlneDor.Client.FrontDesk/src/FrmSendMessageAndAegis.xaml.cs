/*
 * Runs a window for sending one SMS, one WeChat message, or both, and for batch sends to the "预约",
 * "回访", "其它" and "病人" groups. The constructor picks SMS or WeChat mode and hides the panels that
 * mode does not use. It binds to a view model taken from ViewModelManager's Instance, so flags and
 * selections set here persist after the window closes. Click handlers check the text boxes and the
 * SMS balance, then run the view model's save or timed-send commands with the window as parameter.
 * While the window is open it swallows mouse presses on the main window, and it resizes and
 * recenters itself when the view model calls ChangeFormSize.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.FrontDesk
{
	/// <summary>
	/// 短信、微信界面
	/// </summary>
	public partial class FrmSendMessageAndAegis : Window
	{
        private string EverySmsAmountText;
        /// <summary>
        /// View model from the shared manager instance, not a new object per window. btnClose_Click
        /// resets some of its flags for that reason.
        /// </summary>
        private FrmSendMessageAndAegisViewModel _vm;
        /// <summary>
        /// Mirrors the constructor argument. It is true for SMS mode and false for WeChat mode, and
        /// it sets which checks and commands the send buttons use when the combined checkbox is
        /// unchecked.
        /// </summary>
        private bool _isSendMs = true;
        /// <summary>
        /// IsSendMs defaults to true. Passing false opens the window in WeChat mode.
        /// </summary>
        public FrmSendMessageAndAegis(bool IsSendMs = true)
        {
            this.InitializeComponent();
            // Setting Owner to the main window keeps this window tied to it. The window depends on
            // this, because it also blocks clicks on that window.
            this.Owner = Application.Current.MainWindow;
            // 475 matches the height ChangeFormSizeMethod uses for tab 0, so a fresh window starts
            // in the first-tab size.
            this.Height = 475;
            _vm = AlneDor.ViewModel.FrontDesk.ViewModelManager.Instance.FrmSendMessageAndAegisViewModel;
            this.DataContext = _vm;

            _vm.IsBatchSendMsm = IsSendMs;
            // The view model calls this delegate when the selected tab changes, so the window can
            // resize through ChangeFormSizeMethod.
            _vm.ChangeFormSize = new Action(ChangeFormSizeMethod);
            // Removes the main-window mouse hook however the window is closed. Removing a handler
            // that is already gone does nothing, so this does not clash with btnClose_Click
            // removing it first.
            this.Closed += (s, e) => Application.Current.MainWindow.PreviewMouseDown -= MainWindow_PreviewMouseDown;
            if (IsSendMs==true)
            {
                // Hidden, unlike Collapsed, keeps the panel's layout space, so the other panels do
                // not shift when it is shown again.
                spSendWxNumber.Visibility = Visibility.Hidden;
                tbkCaption.Text = "发送短信";
                this.Title = "发送短信";
            }
            else 
            {
                _isSendMs = false;
                tbkCaption.Text = "发送微信";
                this.Title = "发送微信";
                spSendMsNumber.Visibility = Visibility.Hidden;
                // WeChat mode hides the SMS number, the text panel and every SMS balance panel.
                // CbIsSendMsAndWx_OnClick shows them again when the combined option is ticked.
                spText.Visibility = Visibility.Hidden;
                spSmsSurplus.Visibility = Visibility.Hidden;
                spSmsSurplusBook.Visibility = Visibility.Hidden;
                spSmsSurplusFollow.Visibility = Visibility.Hidden;
                spSmsSurplusOther.Visibility = Visibility.Hidden;
            }
        }
        #region 属性
        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 手机要发送的消息
        /// </summary>
        public string Message { get; set; }

        public static bool staticIsToMessage { get; set; }
        #endregion

        #region FromEvent

        private void btnWXYes_Click(object sender, RoutedEventArgs e)
        {
            // The message is trimmed first, so text made only of spaces counts as empty and
            // nothing is sent.
            if (this.txtMessage.Text.Trim().Length == 0)
            {
                FrmMessageRemind.Show("发送内容不能为空！");
                return;
            }

            // With the combined option ticked, both numbers must be exactly 11 characters after
            // trimming, and the SMS balance must allow a send, before anything is saved.
            if (this.cbIsSendMsAndWx.IsChecked == true)
            {
                //手机验证
                if (this.txtMobile.Text.Trim().Length != 11 || this.txtMobile.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile.Text.Trim().Length + "位！");
                    return;
                }
                if (this.txtMobile2.Text.Trim().Length != 11 || this.txtMobile2.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile2.Text.Trim().Length + "位！");
                    return;
                }
                if(_vm.CanSendSmsOfSurplus() == false)
                {
                    FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                    return;
                }
            }
            else 
            {
                // Without the combined option, SMS mode checks txtMobile and the SMS balance.
                // WeChat mode checks only txtMobile2 and has no balance check.
                if (_isSendMs)
                {
                    //手机验证
                    if (this.txtMobile.Text.Trim().Length != 11 || this.txtMobile.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile.Text.Trim().Length + "位！");
                        return;
                    }
                    if (_vm.CanSendSmsOfSurplus() == false)
                    {
                        FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                        return;
                    }
                }
                else if (_isSendMs == false)//发微信
                {
                    if (this.txtMobile2.Text.Trim().Length != 11 || this.txtMobile2.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile2.Text.Trim().Length + "位！");
                        return;
                    }
                }
            }
            // Runs only after every check above has passed. The combined case runs the WeChat
            // command before the SMS command, and each command receives this window as its
            // parameter.
            if (this.cbIsSendMsAndWx.IsChecked == true)
            {
                _vm.SaveWxOuCommunicateLogCommand.Execute(this);
                _vm.SaveSmsOuCommunicateLogCommand.Execute(this);
            }
            else 
            {
                if (_isSendMs)
                    _vm.SaveSmsOuCommunicateLogCommand.Execute(this);
                else if (_isSendMs == false)
                {
                    _vm.SaveWxOuCommunicateLogCommand.Execute(this);
                }
            }
        }
        #endregion

        #region 通用函数
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                // DragMove throws if the left button is not pressed, so the check guards against
                // other buttons starting a drag.
                base.DragMove();
            }
        }
        #region 修改BUG：修改短信、微信批量发送可能出现BUG，当弹而窗时在未关闭的时候点主界面的按钮和菜单，可能会出现小窗界面，而主界面为进行操作

        /// <summary>
        /// Unhooks the main-window click blocker, then puts the shared view model back to tab 0,
        /// single-SMS mode and no combined send. The next window then does not inherit this
        /// window's state.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.MainWindow.PreviewMouseDown -= new MouseButtonEventHandler(MainWindow_PreviewMouseDown);

            _vm.NewSelectTabItemTrunk = 0;
            _vm.IsBatchSendMsmAndWx = false;
            _vm.IsBatchSendMsm = true;
            this.Close();
        }

        #endregion

        /// <summary>
        /// Hides this window while the template window is shown modally. It then reloads the
        /// template list so new or edited templates appear, and shows this window modally again.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Hide();
            FrmMessageAegis f = new FrmMessageAegis();
            f.ShowDialog();
            _vm.GetInformationTmpList();
            this.ShowDialog();
        }

        /// <summary>
        /// Starts the view model's background loading. It also hooks PreviewMouseDown on the main
        /// window, which is only undone by btnClose_Click or the Closed handler.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.LoadedDoBackgroundThreadCommand.Execute(this);
            Application.Current.MainWindow.PreviewMouseDown += new MouseButtonEventHandler(MainWindow_PreviewMouseDown);
        }

        private void MainWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseDown tunnels from the main window down to its controls. Marking it
            // handled here stops buttons and menus there from reacting while this window is up,
            // and focus is moved back to the caption.
            e.Handled = true;
            tbkCaption.Focus();
        }

        /// <summary>
        /// 短信内容修改判断长度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtMessage_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Per-message capacity is 65 minus the clinic signature length. One message holds that
            // many characters; each message after the first is counted at 67. Example with a
            // signature of 5: capacity 60. Length 50 gives ceil(50/60)=1 message. Length 130 gives
            // ceil(130/60)=3, which is more than 1, so the count is ceil((130-60)/67)+1 = 2+1 = 3.
            e.Handled = true;
            //短信字数除了签名的字数，其余的等于短信的字数
            if (txtMessage.Text.Trim().Length != 0)
            {
                if (System.Math.Ceiling(Convert.ToDouble(txtMessage.Text.Trim().Length) / (65-_vm.ClinicSign.Length)) > 1)
                {
                    texLegth.Text = string.Format("每条短信可输入{2}个字，当前字数({0})，共计({1})条短信。", txtMessage.Text.Trim().Length, 
                                                                                                   System.Math.Ceiling(Convert.ToDouble(txtMessage.Text.Trim().Length - (65-_vm.ClinicSign.Length)) / (65+2)) + 1, 
                                                                                                   (65-_vm.ClinicSign.Length));
                }
                else
                    texLegth.Text = string.Format("每条短信可输入{2}个字，当前字数({0})，共计({1})条短信。", txtMessage.Text.Trim().Length, 
                                                                                                   System.Math.Ceiling(Convert.ToDouble(txtMessage.Text.Trim().Length) / (65-_vm.ClinicSign.Length)),
                                                                                                   (65-_vm.ClinicSign.Length));
            }
            else
            {
                // With no text, the label still shows the capacity, so it changes with the clinic
                // signature length even before typing.
                texLegth.Text = string.Format("每条短信可输入{0}个字，当前字数(0)，共计(0)条短信。", (65-_vm.ClinicSign.Length));
            }
        }

        /// <summary>
        /// Runs when the box is checked and shows the two number panels and the text panel.
        /// CbIsSendMsAndWx_OnClick also handles the balance panels and unchecking.
        /// </summary>
        private void CbIsSendMsAndWx_OnChecked(object sender, RoutedEventArgs e)
        {
            if (this.cbIsSendMsAndWx.IsChecked == true)
            {
                spSendWxNumber.Visibility = Visibility.Visible;
                spSendMsNumber.Visibility = Visibility.Visible;
                spText.Visibility = Visibility.Visible;
            }
            else
            {
                if (_isSendMs == false)//发微信
                {
                    spSendMsNumber.Visibility = Visibility.Hidden;
                    spText.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Ticking shows every SMS and WeChat panel, including the four balance panels. Unticking
        /// restores the constructor's layout for the current mode: WeChat mode hides the SMS
        /// number, text and balance panels, and SMS mode hides only the WeChat number.
        /// </summary>
        private void CbIsSendMsAndWx_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.cbIsSendMsAndWx.IsChecked == true)
            {
                spSendWxNumber.Visibility = Visibility.Visible;
                spSendMsNumber.Visibility = Visibility.Visible;
                spText.Visibility = Visibility.Visible;
                spSmsSurplus.Visibility = Visibility.Visible;
                spSmsSurplusBook.Visibility = Visibility.Visible;
                spSmsSurplusFollow.Visibility = Visibility.Visible;
                spSmsSurplusOther.Visibility = Visibility.Visible;
            }
            else
            {
                if (_isSendMs == false)//发微信
                {
                    spSendMsNumber.Visibility = Visibility.Hidden;
                    spText.Visibility = Visibility.Hidden;
                    spSmsSurplus.Visibility = Visibility.Hidden;
                    spSmsSurplusBook.Visibility = Visibility.Hidden;
                    spSmsSurplusFollow.Visibility = Visibility.Hidden;
                    spSmsSurplusOther.Visibility = Visibility.Hidden;
                }
                else //发短信
                {
                    spSendWxNumber.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Centers the window vertically in the desktop work area, which excludes the taskbar. If
        /// the window is taller than the work area, the negative offset is clamped to 0 so the
        /// title stays on screen.
        /// </summary>
        private void Expander_OnCollapsed()
        {
            var height = (System.Windows.SystemParameters.WorkArea.Height - this.Height) / 2;
            if (height > 0)
            {
                this.Top = height;
            }
            else
            {
                this.Top = 0;
            }
        }
        /// <summary>
        /// Same vertical centering. Example: work area 1040 and height 630.6 give Top = (1040 -
        /// 630.6) / 2 = 204.7.
        /// </summary>
        private void Expander_OnExpanded()
        {
            var height = (System.Windows.SystemParameters.WorkArea.Height - this.Height) / 2;
            if (height > 0)
            {
                this.Top = height;
            }
            else
            {
                this.Top = 0;
            }
        }
       /// <summary>
       /// 根据选择的tabItem修改界面大小的方法
       /// </summary>
        public void ChangeFormSizeMethod()
        {
            // Tab 0 uses the compact height and tabs 1 and 2 use 630.6. Any other value keeps the
            // current height, but the window is still recentered below.
            if (_vm.NewSelectTabItemTrunk == 0)
                this.Height = 475;
            else if (_vm.NewSelectTabItemTrunk == 1)
            {
                this.Height = 630.6;
            }
            else if (_vm.NewSelectTabItemTrunk == 2)
            {
                this.Height = 630.6;
            }
            Expander_OnExpanded();
        }
        #endregion
		#region 界面的状态按钮控制区域(预约、回访、其它、客人等)

        /// <summary>
        /// The 100-customer limit is checked before the button name, so it blocks all four batch
        /// buttons. Each branch then runs the same sequence with its group name: eligibility check,
        /// confirmation, SMS balance check when SMS is included, save, sending window, then
        /// select-all reset.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;

            if (_vm.BatchSendPatientCountToMsm > 100) //单次批量发送的客人数量不超过100个
            {
                FrmMessageRemind.Show("每次批量发送选择的客人不能超过100个！", "提示");
                return;
            }
            else if (btn.Name == "btnBatchSendBook") //批量发送预约客人
            {
                // The group name passed here must match the one given to the save command and to
                // CbAllSelectSendExecute below, because these three calls use it together.
                if (_vm.CanBatchSendMSMExecute("预约")) //判断是否可以批量发送客人的短信和微信
                {
                    //批量发送主界面确认框
                    if (_vm.BatchSendConfirmInfo() == false) return;
                    // The balance is checked only when SMS is part of the batch, either as the
                    // combined send or as SMS alone. A WeChat-only batch skips it.
                    if (_vm.IsBatchSendMsmAndWx == true)
                    {
                        if (_vm.CanSendSmsOfSurplus() == false)
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm == true)
                        {
                            if (_vm.CanSendSmsOfSurplus() == false)
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("预约");
                    // The sending window gets the constructor's mode from _isSendMs, not the view
                    // model's batch flags. This window is hidden while the sending window runs
                    // modally.
                    FrmMessageSending f = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    f.ShowDialog();

                    // After sending, the group's select-all flag is cleared and
                    // CbAllSelectSendExecute is called, so the next batch starts with a fresh
                    // selection. The window is then shown modally again.
                    _vm.IsAllSelectSendIsBook = false;
                    string IsSelectSendWhatPeople = "预约";
                    _vm.CbAllSelectSendExecute(IsSelectSendWhatPeople);

                    this.ShowDialog();
                }
            }
            else if (btn.Name == "btnBatchSendFollow") //批量发送回访客人
            {
                if (_vm.CanBatchSendMSMExecute("回访")) //判断是否可以批量发送客人的短信和微信
                {
                    //批量发送主界面确认框
                    if (_vm.BatchSendConfirmInfo() == false) return;
                    if (_vm.IsBatchSendMsmAndWx == true)
                    {
                        if (_vm.CanSendSmsOfSurplus() == false)
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm == true)
                        {
                            if (_vm.CanSendSmsOfSurplus() == false)
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("回访");
                    FrmMessageSending f = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    f.ShowDialog();

                    _vm.IsAllSelectSendIsFollow = false;
                    string IsSelectSendWhatPeople = "回访";
                    _vm.CbAllSelectSendExecute(IsSelectSendWhatPeople);

                    this.ShowDialog();
                }

            }
            else if (btn.Name == "btnBatchSendOther") //批量发送其它客人
            {
                if (_vm.CanBatchSendMSMExecute("其它")) //判断是否可以批量发送客人的短信和微信
                {
                    //批量发送主界面确认框
                    if (_vm.BatchSendConfirmInfo() == false) return;
                    if (_vm.IsBatchSendMsmAndWx == true)
                    {
                        if (_vm.CanSendSmsOfSurplus() == false)
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm == true)
                        {
                            if (_vm.CanSendSmsOfSurplus() == false)
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("其它");
                    FrmMessageSending f = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    f.ShowDialog();

                    _vm.IsAllSelectSendIsOther = false;
                    string IsSelectSendWhatPeople = "其它";
                    _vm.CbAllSelectSendExecute(IsSelectSendWhatPeople);

                    this.ShowDialog();
                }

            }
            else if (btn.Name == "btnBatchSendOther2") //批量发送客人
            {
                if (_vm.CanBatchSendMSMExecute("病人")) //判断是否可以批量发送客人的短信和微信
                {
                    //批量发送主界面确认框
                    if (_vm.BatchSendConfirmInfo() == false) return;
                    if (_vm.IsBatchSendMsmAndWx == true)
                    {
                        if (_vm.CanSendSmsOfSurplus() == false)
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm == true)
                        {
                            if (_vm.CanSendSmsOfSurplus() == false)
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("病人");
                    FrmMessageSending f = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    f.ShowDialog();

                    // This category is passed as 病人, but its select-all flag is IsAllSelectSendIsVip.
                    _vm.IsAllSelectSendIsVip = false;
                    string IsSelectSendWhatPeople = "病人";
                    _vm.CbAllSelectSendExecute(IsSelectSendWhatPeople);

                    this.ShowDialog();
                }

            }
        }
		#endregion

        /// <summary>
        /// Marks Enter as handled in KeyDown, so handlers further along the route that ignore
        /// handled events never see it.
        /// </summary>
        private void wSendSMS_KeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Return == e.Key)
            {
                e.Handled = true;
            }
        }

        private void BtnHistory_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
           // Inserts the placeholder at the caret in the template text, and only while that box is
           // enabled. The same text replaced per customer comes from the placeholder string
           // itself.
           if(tbTempText.IsEnabled)
                tbTempText.Text = tbTempText.Text.Insert(tbTempText.SelectionStart, "【客人姓名】");
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if (tbTempText.IsEnabled)
                tbTempText.Text = tbTempText.Text.Insert(tbTempText.SelectionStart, "【客人性别】");
        }

        private void JZ_Date_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        /// <summary>
        /// Uses the same checks as btnWXYes_Click. When they all pass it runs SendtimeCommand
        /// instead of the save commands, so a failed check means nothing is scheduled.
        /// </summary>
        private void btnSendTimeWXYes_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtMessage.Text.Trim().Length == 0)
            {
                FrmMessageRemind.Show("发送内容不能为空！");
                return;
            }

            if (this.cbIsSendMsAndWx.IsChecked == true)
            {
                //手机验证
                if (this.txtMobile.Text.Trim().Length != 11 || this.txtMobile.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile.Text.Trim().Length + "位！");
                    return;
                }
                if (this.txtMobile2.Text.Trim().Length != 11 || this.txtMobile2.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile2.Text.Trim().Length + "位！");
                    return;
                }
                if (_vm.CanSendSmsOfSurplus() == false)
                {
                    FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                    return;
                }
            }
            else
            {
                if (_isSendMs)
                {
                    //手机验证
                    if (this.txtMobile.Text.Trim().Length != 11 || this.txtMobile.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile.Text.Trim().Length + "位！");
                        return;
                    }
                    if (_vm.CanSendSmsOfSurplus() == false)
                    {
                        FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                        return;
                    }
                }
                else if (_isSendMs == false)
                {
                    if (this.txtMobile2.Text.Trim().Length != 11 || this.txtMobile2.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n手机号码长度" + this.txtMobile2.Text.Trim().Length + "位！");
                        return;
                    }
                }
            }     
            _vm.SendtimeCommand.Execute(this);
        }

        /// <summary>
        /// 自动修改候诊时间
        /// 日期 改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SDate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The reference date is taken from the server's clock, not the local machine's. This
            // call runs on every value change, before the null checks.
            DateTime dateNow = DBClientService.GetServerTime();
            int day;
            // Returns when the picker is missing or empty, so the clearing case does nothing and
            // leaves the picker empty.
            if (JZ_Date1 == null || !(JZ_Date1.Value.HasValue)) return;

            // A value of DateTime.MinValue is treated as unset and replaced by today's server
            // date.
            if (JZ_Date1.Value == null || JZ_Date1.Value == DateTime.MinValue)
            {
                JZ_Date1.Value = dateNow.Date;
            }
            else
            {
                // Only the date parts are compared, so any time earlier today counts as day 0 and
                // is allowed. Yesterday gives -1, which is rejected.
                day = (JZ_Date1.Value.Value.Date - dateNow.Date).Days;
                if (day < 0)
                {
                    FrmMessageRemind.Show("发送日期不能小于今天！");
                    // A past date is replaced by the server's current date and time, not by
                    // midnight.
                    JZ_Date1.Value = dateNow;
                }
            }
        }
	}
}
