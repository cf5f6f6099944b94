/*
 * Code-behind for a dialog that sends a message by SMS or by WeChat to one number, or in batches
 * to selected patients, with an option to send by both channels at once. The constructor fixes the
 * channel in _isSendMs and hides the other channel's panels, and the check box handlers show or
 * hide them again when both channels are chosen. The send buttons check the text and numbers here,
 * then hand the work to commands on a view model from ViewModelManager, passing the window itself
 * as the parameter. While loaded, the window swallows mouse presses on the main window, and it
 * hides and re-shows itself modally around the child windows it opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.OuPatient;
using AlneDor.Config.Service;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmSendMessageAndAegis.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSendMessageAndAegis
    {
        string EverySmsAmountText;
        /// <summary>
        /// View model used as DataContext. It also calls back into ChangeFormSizeMethod through its
        /// ChangeFormSize action, and btnClose_Click resets several of its flags.
        /// </summary>
        private FrmSendMessageAndAegisViewModel _vm;
        /// <summary>
        /// Channel chosen at construction: true for SMS, false for WeChat. It is never changed
        /// after the constructor and decides which number box is checked and which panels are
        /// restored.
        /// </summary>
        private bool _isSendMs = true;
        /// <summary>
        /// 构造
        /// </summary>
        public FrmSendMessageAndAegis(bool IsSendMs = true)
        {           
            InitializeComponent();
            // Owned by the main window, so it stays in front of it. The height 475 matches the
            // size ChangeFormSizeMethod uses for tab 0.
            this.Owner = Application.Current.MainWindow;
            this.Height = 475;
            // The view model is taken from ViewModelManager.Instance, not created here.
            // btnClose_Click resets several of its flags before closing, while the Closed handler
            // below only unhooks the mouse handler.
            this._vm = ViewModelManager.Instance.FrmSendMessageAndAegisViewModel;
            this.DataContext = _vm;            
            this._vm.IsBatchSendMsm = IsSendMs;
            // Lets the view model resize and re-centre the window when its tab selection changes;
            // see ChangeFormSizeMethod.
            this._vm.ChangeFormSize = new Action(ChangeFormSizeMethod);
            // Unhooks the main-window handler added in Window_Loaded however the window closes.
            // Removing a handler that is not attached does nothing, so the earlier removal in
            // btnClose_Click does not conflict with this one.
            this.Closed += (s, e) => Application.Current.MainWindow.PreviewMouseDown -= MainWindow_PreviewMouseDown;
            if (IsSendMs)
            {
                // SMS mode keeps the SMS number panel and hides only the WeChat number panel.
                spSendWxNumber.Visibility = Visibility.Collapsed;
                tbkCaption.Text = "发送短信";
                this.Title = "发送短信";
            }
            else
            {
                // WeChat mode hides the SMS number panel, the text panel and every SMS-remaining
                // panel. CbIsSendMsAndWx_OnClick shows them again when both channels are chosen.
                _isSendMs = false;
                tbkCaption.Text = "发送微信";
                this.Title = "发送微信";
                spSendMsNumber.Visibility = Visibility.Collapsed;
                spText.Visibility = Visibility.Collapsed;
                spSmsSurplus.Visibility = Visibility.Collapsed;

                spSmsSurplusBook.Visibility = Visibility.Collapsed;
                spSmsSurplusFollow.Visibility = Visibility.Collapsed;
                spSmsSurplusOther.Visibility = Visibility.Collapsed;
            }
        }
        private string mobile;
        /// <summary>
        /// 手机号码
        /// </summary>
        public string Mobile
        {
            get { return this.mobile; }
            set { this.mobile = value; }
        }
        private string message;
        /// <summary>
        /// 短信内容
        /// </summary>
        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }
        /// <summary>
        /// Static, so this flag is shared by every instance of the window. It is only exposed here;
        /// this class never sets it.
        /// </summary>
        private static bool isToMessage;
        /// <summary>
        /// 是否点击发送,此变量仅用于  “有相片/语音的留言”  点击弹出“发送短信”功能可用,用于判断是否被用户关闭
        /// </summary>
        public static bool staticIsToMessage
        {
            get { return isToMessage; }
            set { isToMessage = value; }
        }
        /// <summary>
        /// 发送短信按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWXYes_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in this order: empty content, then phone numbers, then the SMS balance.
            // The first failure shows a message and returns before anything is logged. Only the
            // trimmed length is checked, so any 11 characters pass, while '138 0000 0000' has 13
            // characters and is refused with length 13.
            if (this.txtMessage.Text.Trim().Length == 0)
            {
                FrmMessageRemind.Show("发送内容不能为空！");
                return;
            }
            else if (cbIsSendMsAndWx.IsChecked == true)
            {
                // Both channels: txtMobile (SMS) and txtMobile2 (WeChat) must each be 11
                // characters, and the SMS balance must allow sending.
                if (txtMobile.Text.Trim().Length != 11 || txtMobile.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile.Text.Trim().Length + "位！");
                    return;
                }
                else if (txtMobile2.Text.Trim().Length != 11 || txtMobile2.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile2.Text.Trim().Length + "位！");
                    return;
                }
                else if (!_vm.CanSendSmsOfSurplus())
                {
                    FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                    return;
                }
            }
            else
            {
                // Single channel: SMS mode checks txtMobile and the balance, and WeChat mode
                // checks only txtMobile2, with no balance check.
                if (this._isSendMs)
                {
                    if (txtMobile.Text.Trim().Length != 11 || txtMobile.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile.Text.Trim().Length + "位！");
                        return;
                    }


                    if (!_vm.CanSendSmsOfSurplus())
                    {
                        FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                        return;
                    }
                }
                else if (!this._isSendMs)
                {
                    if (txtMobile2.Text.Trim().Length != 11 || txtMobile2.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile2.Text.Trim().Length + "位！");
                        return;
                    }
                }
            }

            //保存发送短信的日志信息
            if (cbIsSendMsAndWx.IsChecked == true)
            {
                // With both channels, the WeChat log command runs before the SMS one, and each
                // receives the window as its parameter.
                this._vm.SaveWxOuCommunicateLogCommand.Execute(this);
                this._vm.SaveSmsOuCommunicateLogCommand.Execute(this);
            }
            else
            {
                if (this._isSendMs)
                    this._vm.SaveSmsOuCommunicateLogCommand.Execute(this);
                else if (!this._isSendMs)
                {
                    this._vm.SaveWxOuCommunicateLogCommand.Execute(this);
                }
            }
        }
        //窗体拖动事件
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                base.DragMove();
            }
        }
        //退出按钮
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Resets the view model to tab 0, not both channels, and SMS batch mode before
            // closing. Closing by any other route leaves these values as they were.
            Application.Current.MainWindow.PreviewMouseDown -= MainWindow_PreviewMouseDown;
            this._vm.NewSelectTabItemTrunk = 0;
            this._vm.IsBatchSendMsmAndWx = false;
            this._vm.IsBatchSendMsm = true;
            this.Close();
        }
        /// <summary>
        /// 设置发送模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides this window while the template editor is open modally. Once the editor closes,
            // the template list is reloaded so the edits appear, and this window is shown modally
            // again.
            this.Hide();
            FrmMessageAegis frmMessageAegis = new FrmMessageAegis();
            frmMessageAegis.ShowDialog();

            this._vm.GetInformationTmpList();
            this.ShowDialog();
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts the view model's load command. From this point until the window closes, every
            // mouse press on the main window is intercepted.
            this._vm.LoadedDoBackgroundThreadCommand.Execute(this);
            Application.Current.MainWindow.PreviewMouseDown += MainWindow_PreviewMouseDown;
        }

        private void MainWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling PreviewMouseDown as handled keeps the press from acting on
            // main-window controls, and focus is pulled back to this window's caption.
            e.Handled = true;
            this.tbkCaption.Focus();
        }
        /// <summary>
        /// 短信内容改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtMessage_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            e.Handled = true;
            if (this.txtMessage.Text.Trim().Length != 0)
            {
                // Capacity of the first message is 65 minus the length of the view model's
                // ClinicSign, which must not be null. With a 5-character sign the capacity is 60.
                // Counts use the trimmed length, and each message after the first holds 67
                // characters. For 130 characters, (130-60)/67 rounds up to 2, plus 1 gives 3
                // messages; for 1 to 60 characters the else branch gives 1. In the label, {0} is
                // the length, {1} the count and {2} the capacity.
                if (Math.Ceiling(Convert.ToDouble(this.txtMessage.Text.Trim().Length) / (65 - this._vm.ClinicSign.Length)) > 1)
                {
                    this.texLegth.Text = string.Format("每条短信可输入{2}个字，当前字数({0})，共计({1})条短信。", this.txtMessage.Text.Trim().Length, Math.Ceiling(Convert.ToDouble((this.txtMessage.Text.Trim().Length - (65 - this._vm.ClinicSign.Length))) / 67) + 1, (65 - this._vm.ClinicSign.Length));
                }
                else
                    this.texLegth.Text = string.Format("每条短信可输入{2}个字，当前字数({0})，共计({1})条短信。", this.txtMessage.Text.Trim().Length, Math.Ceiling(Convert.ToDouble(this.txtMessage.Text.Trim().Length) / (65 - this._vm.ClinicSign.Length)), (65 - this._vm.ClinicSign.Length));
            }
            else
            {
                // Empty or whitespace-only text shows zero characters and zero messages, with the
                // capacity still filled in.
                this.texLegth.Text = string.Format("每条短信可输入{0}个字，当前字数(0)，共计(0)条短信。", (65 - this._vm.ClinicSign.Length));
            }
        }
        /// <summary>
        /// 发送短信方式选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbIsSendMsAndWx_OnChecked(object sender, RoutedEventArgs e)
        {
            // Checking shows both number panels and the text panel. Unchecking hides the SMS
            // panels only in WeChat mode and leaves the remaining-count panels alone.
            if (cbIsSendMsAndWx.IsChecked == true)
            {
                this.spSendWxNumber.Visibility = Visibility.Visible;
                this.spSendMsNumber.Visibility = Visibility.Visible;
                this.spText.Visibility = Visibility.Visible;
            }
            else
            {
                if (!_isSendMs)
                {
                    this.spSendMsNumber.Visibility = Visibility.Collapsed;
                    this.spText.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 发送短信方式选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CbIsSendMsAndWx_OnClick(object sender, RoutedEventArgs e)
        {
            // Checking shows every panel that either mode hid. Unchecking restores the
            // constructor's layout for the current mode: WeChat mode hides the SMS number, text
            // and remaining panels, and SMS mode hides the WeChat number panel.
            if (cbIsSendMsAndWx.IsChecked == true)
            {
                this.spSendWxNumber.Visibility = Visibility.Visible;
                this.spSendMsNumber.Visibility = Visibility.Visible;
                this.spText.Visibility = Visibility.Visible;

                this.spSmsSurplus.Visibility = Visibility.Visible;

                this.spSmsSurplusBook.Visibility = Visibility.Visible;
                this.spSmsSurplusFollow.Visibility = Visibility.Visible;
                this.spSmsSurplusOther.Visibility = Visibility.Visible;
            }
            else
            {
                if (!_isSendMs)
                {
                    this.spSendMsNumber.Visibility = Visibility.Collapsed;
                    this.spText.Visibility = Visibility.Collapsed;
                    this.spSmsSurplus.Visibility = Visibility.Collapsed;

                    this.spSmsSurplusBook.Visibility = Visibility.Collapsed;
                    this.spSmsSurplusFollow.Visibility = Visibility.Collapsed;
                    this.spSmsSurplusOther.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.spSendWxNumber.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void Expander_OnCollapsed()
        {
            // Centres the window vertically in the work area and clamps it to the top edge. A
            // 1040-high work area and a height of 630.6 give Top 204.7, while a 600-high work area
            // gives a negative value and Top 0.
            double Top = (SystemParameters.WorkArea.Height - this.Height) / 2;
            if (Top > 0)
            {
                this.Top = Top;
            }
            else
            {
                this.Top = 0;
            }
        }

        private void Expander_OnExpanded()
        {
            // Same centring as Expander_OnCollapsed; ChangeFormSizeMethod calls this after each
            // resize.
            double Top = (SystemParameters.WorkArea.Height - this.Height) / 2;
            if (Top > 0)
            {
                this.Top = Top;
            }
            else
            {
                this.Top = 0;
            }
        }
        /// <summary>
        /// 转换窗体大小
        /// </summary>
        public void ChangeFormSizeMethod()
        {
            // Tab 0 uses 475, and tabs 1 and 2 use 630.6. Any other value keeps the current
            // height, and the window is re-centred in every case.
            if (this._vm.NewSelectTabItemTrunk == 0)
                this.Height = 475;
            else if (this._vm.NewSelectTabItemTrunk == 1)
            {
                this.Height = 630.6;
            }
            else if (this._vm.NewSelectTabItemTrunk == 2)
            {
                this.Height = 630.6;
            }
            Expander_OnExpanded();
        }
        /// <summary>
        /// 批量发送选择病人
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Shared handler for four batch buttons, told apart by Name. Each button maps to a
            // category string passed to the view model. A sender that is not a Button is ignored.
            Button bn = sender as Button;
            if (bn == null) return;

            // The limit is inclusive: 100 selected patients pass and 101 are refused.
            if (_vm.BatchSendPatientCountToMsm > 100)
            {
                FrmMessageRemind.Show("每次批量发送选择的病人不能超过100个！", "提示");
                return;
            }

            if (bn.Name == "btnBatchSendBook")
            {
                // For each category, the view model's gate runs first, then a confirmation that
                // aborts on false, then the SMS balance check. The balance check applies in
                // both-channel or SMS batch mode and is skipped for WeChat-only batches. If the
                // gate returns false, this handler does nothing more.
                if (_vm.CanBatchSendMSMExecute("预约"))
                {
                    if (!_vm.BatchSendConfirmInfo()) return;
                    if (_vm.IsBatchSendMsmAndWx)
                    {
                        if (!_vm.CanSendSmsOfSurplus())
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm)
                        {
                            if (!_vm.CanSendSmsOfSurplus())
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    // Logs the batch, then opens the sending window modally while this one is
                    // hidden. The sending window gets _isSendMs, fixed at construction, not the
                    // view model's batch flags. Afterwards the category's select-all flag is
                    // cleared, CbAllSelectSendExecute runs for the category, and this window is
                    // shown modally again.
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("预约");
                    var win = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    win.ShowDialog();
                    _vm.IsAllSelectSendIsBook = false;
                    string strParam1 = "预约";
                    _vm.CbAllSelectSendExecute(strParam1);
                    this.ShowDialog();
                }
            }
            else if (bn.Name == "btnBatchSendFollow")
            {
                // Same sequence as the first branch, for category 回访 and its flag
                // IsAllSelectSendIsFollow.
                if (_vm.CanBatchSendMSMExecute("回访"))
                {
                    if (!_vm.BatchSendConfirmInfo()) return;
                    if (_vm.IsBatchSendMsmAndWx)
                    {
                        if (!_vm.CanSendSmsOfSurplus())
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm)
                        {
                            if (!_vm.CanSendSmsOfSurplus())
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("回访");
                    var win = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    win.ShowDialog();

                    _vm.IsAllSelectSendIsFollow = false;
                    string strParam1 = "回访";
                    _vm.CbAllSelectSendExecute(strParam1);
                    this.ShowDialog();
                }
            }
            else if (bn.Name == "btnBatchSendOther")
            {
                // Same sequence, for category 其它 and its flag IsAllSelectSendIsOther.
                if (_vm.CanBatchSendMSMExecute("其它"))
                {
                    if (!_vm.BatchSendConfirmInfo()) return;
                    if (_vm.IsBatchSendMsmAndWx)
                    {
                        if (!_vm.CanSendSmsOfSurplus())
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm)
                        {
                            if (!_vm.CanSendSmsOfSurplus())
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("其它");
                    var win = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    win.ShowDialog();

                    _vm.IsAllSelectSendIsOther = false;
                    string strParam1 = "其它";
                    _vm.CbAllSelectSendExecute(strParam1);
                    this.ShowDialog();
                }
            }
            else if (bn.Name == "btnBatchSendOther2")
            {
                // Same sequence for category 病人; this branch clears IsAllSelectSendIsVip.
                if (_vm.CanBatchSendMSMExecute("病人"))
                {
                    if (!_vm.BatchSendConfirmInfo()) return;
                    if (_vm.IsBatchSendMsmAndWx)
                    {
                        if (!_vm.CanSendSmsOfSurplus())
                        {
                            FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                            return;
                        }
                    }
                    else
                    {
                        if (_vm.IsBatchSendMsm)
                        {
                            if (!_vm.CanSendSmsOfSurplus())
                            {
                                FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                                return;
                            }
                        }
                    }
                    _vm.SaveBookBatchInfoOuCommunicateLogCommand.Execute("病人");
                    var win = new FrmMessageSending(_isSendMs);
                    this.Hide();
                    win.ShowDialog();

                    _vm.IsAllSelectSendIsVip = false;
                    string strParam1 = "病人";
                    _vm.CbAllSelectSendExecute(strParam1);
                    this.ShowDialog();
                }
            }
        }
        /// <summary>
        /// 窗体按键控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wSendSMS_KeyDown(object sender, KeyEventArgs e)
        {
            // Return is marked handled so it goes no further along its route; every other key is
            // left alone.
            if (Key.Return == e.Key)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 查看历史短信按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnHistory_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens the history window modally. This window stays visible behind it, unlike in the
            // template and batch flows, which hide it.
            FrmMessageHistory frmMessageHistory = new FrmMessageHistory();
            frmMessageHistory.ShowDialog();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Inserts the placeholder at the caret only when the template box is enabled. A
            // selection is not replaced: with the caret at 0 in 'abc', the result is '【病人姓名】abc'.
            if (this.tbTempText.IsEnabled)
                this.tbTempText.Text = this.tbTempText.Text.Insert(this.tbTempText.SelectionStart, "【病人姓名】");
        }

        /// <summary>
        /// Same as Button_Click, but inserts the 【病人性别】 placeholder.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if (this.tbTempText.IsEnabled)
                this.tbTempText.Text = this.tbTempText.Text.Insert(this.tbTempText.SelectionStart, "【病人性别】");
        }
        private void JZ_Date_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }
        /// <summary>
        /// 定时发送短信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSendTimeWXYes_Click(object sender, RoutedEventArgs e)
        {
            // Same checks as btnWXYes_Click. On success, one scheduled-send command runs with the
            // window as parameter in place of the log commands, whatever the channel choice.
            if (this.txtMessage.Text.Trim().Length == 0)
            {
                FrmMessageRemind.Show("发送内容不能为空！");
                return;
            }
            else if (cbIsSendMsAndWx.IsChecked == true)
            {
                if (txtMobile.Text.Trim().Length != 11 || txtMobile.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile.Text.Trim().Length + "位！");
                    return;
                }
                else if (txtMobile2.Text.Trim().Length != 11 || txtMobile2.Text.Trim().Length == 0)
                {
                    FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile2.Text.Trim().Length + "位！");
                    return;
                }
                else if (!_vm.CanSendSmsOfSurplus())
                {
                    FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                    return;
                }
            }
            else
            {
                if (this._isSendMs)
                {
                    if (txtMobile.Text.Trim().Length != 11 || txtMobile.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile.Text.Trim().Length + "位！");
                        return;
                    }


                    if (!_vm.CanSendSmsOfSurplus())
                    {
                        FrmMessageRemind.Show("短信剩余数量不足\n不能发送短信！", "提示");
                        return;
                    }
                }
                else if (!this._isSendMs)
                {
                    if (txtMobile2.Text.Trim().Length != 11 || txtMobile2.Text.Trim().Length == 0)
                    {
                        FrmMessageRemind.Show("手机号码格式不正确！\n" + "手机号码长度" + txtMobile2.Text.Trim().Length + "位！");
                        return;
                    }
                }
            }
            this._vm.SendtimeCommand.Execute(this);
        }
        private void SDate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Server time is fetched on every change, before the null checks, so day comparisons
            // use the server's date rather than the local clock.
            DateTime dt = DBClientService.GetServerTime();
            int dateNum;
            // Guards against calls made before JZ_Date1 is assigned and against a cleared value.
            if (JZ_Date1 != null)
            {
                if (JZ_Date1.Value != null)
                {
                    // DateTime.MinValue is replaced with the server's date at midnight.
                    if (JZ_Date1.Value == DateTime.MinValue)
                    {
                        JZ_Date1.Value = dt.Date;
                    }
                    else
                    {
                        // Difference in whole days between the dates. A date one day before the
                        // server date gives -1 and is refused, and the same day gives 0 and
                        // passes. A refused date is reset to the full server time, including the
                        // time of day, unlike the MinValue branch.
                        dateNum = (JZ_Date1.Value.Value.Date - dt.Date).Days;
                        if (dateNum < 0)
                        {
                            FrmMessageRemind.Show("发送日期不能小于今天！");
                            JZ_Date1.Value = dt;
                        }
                    }
                }
            }
        }
    }
}
