/*
 * A WPF dialog for choosing the rule that generates card serial numbers for the current location.
 * When the window loads, it reads the sequence record into CardNoConfig, and SetConfig checks the
 * radio button whose Tag matches the record's ResetType and SequenceLen. When the user commits,
 * GetConfig turns the checked radio back into a reset type, length, prefix and date format. After
 * the user confirms, those values are written onto the same record and saved with
 * DBClientService.Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Model;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 流水号设置
    /// </summary>
    public partial class FrmCardNoSetting : Window
    {
        /// <summary>
        /// The loaded sequence record. It is null when no record matched, and then SetConfig leaves
        /// the controls untouched and saving reports failure.
        /// </summary>
        public SysSequenceConfig CardNoConfig
        {
            get;
            set;
        }
        public FrmCardNoSetting()
        {
            InitializeComponent();

            
        }

        /// <summary>
        /// 设置配置信息
        /// </summary>
        private void SetConfig()
        {
            //流水号设置
            if (CardNoConfig == null)
                return; 

            // PadLeft only widens the number and never cuts it. For example, CurrentValue 37 with
            // SequenceLen 4 shows "0037", while 12345 shows in full.
            tbCurrentNo.Text = string.Format ("(当前流水号：{0})",
                CardNoConfig.CurrentValue.ToString().PadLeft(CardNoConfig.SequenceLen, '0'));
            // At most one radio is checked, because the loop stops at the first Tag that matches.
            // A ResetType and SequenceLen pair not listed below checks nothing, so the XAML
            // defaults stay.
            List<RadioButton> radios = ControlHelper.GetChildObjects<RadioButton>(pnlConfig, typeof(RadioButton));
            foreach (RadioButton rb in radios)
            {
                // The pairs map to Tags this way: (1,8) is 0, (2,4) is 1, (2,6) is 2, (3,3) is 3,
                // (3,2) is 5 and (0,8) is 4. GetConfig uses the same table in reverse.
                if (CardNoConfig.ResetType == 1 && CardNoConfig.SequenceLen == 8)
                {
                    if (Convert .ToString (rb.Tag) == "0")
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }
                else if (CardNoConfig.ResetType == 2 && CardNoConfig.SequenceLen == 4)
                {
                    if (Convert.ToString(rb.Tag) == "1")
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }
                else if (CardNoConfig.ResetType == 2 && CardNoConfig.SequenceLen == 6)
                {
                    if (Convert.ToString(rb.Tag) == "2")
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }
                else if (CardNoConfig.ResetType == 3 && CardNoConfig.SequenceLen == 3)
                {
                    if (Convert.ToString(rb.Tag) == "3")
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }
                else if (CardNoConfig.ResetType == 3 && CardNoConfig.SequenceLen == 2)
                {
                    if (Convert.ToString(rb.Tag) == "5")
                    {
                        rb.IsChecked = true;
                        break;
                    }
                }
                else if (CardNoConfig.ResetType == 0 && CardNoConfig.SequenceLen == 8)
                {
                    if (Convert.ToString(rb.Tag) == "4")
                    {
                        rb.IsChecked = true;
                        // The prefix is restored only for the no-reset option, the only case where
                        // GetConfig reads it back.
                        txtprefix.Text = CardNoConfig.Prefix;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        private void GetConfig(ref int resetType, ref int sequenceLen, ref string prefix, ref string dateFormat, ref string configContent)
        {
            // Each checked radio overwrites the ref values. If none is checked, the caller's
            // initial values come back unchanged.
            List<RadioButton> radios = ControlHelper.GetChildObjects<RadioButton>(pnlConfig, typeof(RadioButton));
            foreach (RadioButton rb in radios)
            {
                if (rb.IsChecked == true)
                {
                    // Convert.ToInt32 throws on a Tag that is not numeric. Any other number falls
                    // to the default branch, which matches btnComit_Click's starting values.
                    switch (Convert.ToInt32(rb.Tag))
                    {
                        case 0://年重置
                            resetType = 1;
                            sequenceLen = 8;
                            dateFormat = "YY";
                            configContent = "年+8位流水号【按年重置】";
                            break;
                        case 1://年月日重置
                            resetType = 2;
                            sequenceLen = 4;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+4位流水号【按月重置】";
                            break;
                        case 2://年月重置
                            resetType = 2;
                            sequenceLen = 6;
                            dateFormat = "YYMM";
                            configContent = "年月+6位流水号【按月重置】";
                            break;
                        case 3://年月日+3位数字重置
                            resetType = 3;
                            sequenceLen = 3;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+3位流水号【按日重置】";
                            break;
                        case 4://自定义前缀+8位数字
                            // A blank text box leaves prefix as the caller passed it, which is
                            // null from btnComit_Click, so the saved Prefix becomes null.
                            if (txtprefix.Text.Trim() != "")
                                prefix = txtprefix.Text.Trim();
                            resetType = 0;
                            sequenceLen = 8;
                            dateFormat = "";
                            if (!string.IsNullOrEmpty(prefix))
                                configContent = prefix + "+8位流水号【不重置】";
                            else
                                configContent = "8位流水号【不重置】";
                            break;
                        case 5://年月日+2位数字重置
                            resetType = 3;
                            sequenceLen = 2;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+2位流水号【按日重置】";
                            break;
                        default:
                            resetType = 2;
                            sequenceLen = 4;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+4位流水号【按月重置】";
                            break;
                    }
                }
            }
        }

        #region 事件操作
        /// <summary>
        /// 窗口拖动操作
        /// </summary>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        /// <summary>
        /// 窗口加载，读取卡号生成规则
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Takes the first record with SequenceName "11" for the logged-in location.
            // FirstOrDefault yields null when there is none.
            this.CardNoConfig = DBClientService.GetList<SysSequenceConfig>("SequenceName = @0 and LocationId=@1", new object[] { "11", UserProfiles.LocationID }).FirstOrDefault();

            // Must run after the load above, since SetConfig reads CardNoConfig.
            SetConfig();

        }

        private void btnComit_Click(object sender, RoutedEventArgs e)
        {
            // These defaults equal GetConfig's default branch and are what gets saved when no
            // radio is checked.
            int resetType = 2; int sequenceLen = 4; string prefix = null; string dateFormat = "YYMMDD"; string configContent = "年月日+4位流水号【按月重置】";
            GetConfig(ref resetType, ref sequenceLen, ref prefix, ref dateFormat, ref configContent);

            // Only an explicit true from the dialog continues. False or null cancels without
            // saving.
            bool? rll = FrmMessageBox.ShowDialog("确定将卡号生成规则设置为："+Environment.NewLine+configContent, "系统提示");
            if (rll == true)
            {
                if (this.CardNoConfig == null)
                {
                    FrmMessageRemind.Show("保存失败");
                    return;
                }
                this.CardNoConfig.ResetType = resetType;
                this.CardNoConfig.SequenceLen = sequenceLen;
                this.CardNoConfig.Prefix = prefix;
                this.CardNoConfig.DateFormat = dateFormat;

                // The counter restarts when it no longer fits the new length. For example,
                // CurrentValue 12345 has 5 digits, more than 4, so it becomes 0; a value of 999 is
                // kept.
                if (CardNoConfig.CurrentValue.ToString().Length > sequenceLen)
                    CardNoConfig.CurrentValue = 0;

                // The window closes only after a successful update. On failure it stays open so
                // the user can try again.
                bool b = DBClientService.Update(this.CardNoConfig);
                if (b)
                {
                    FrmMessageRemind.Show("保存成功");
                    this.Close();
                }
                else
                    FrmMessageRemind.Show("保存失败");
            }
        }
    }
}
