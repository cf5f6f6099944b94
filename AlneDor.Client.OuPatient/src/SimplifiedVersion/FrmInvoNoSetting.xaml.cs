/*
 * Edits one sequence-number configuration record, the row whose SequenceName is "14", through a
 * group of radio buttons in pnlConfig. Window_Loaded loads that row into CardNoConfig and then
 * calls SetConfig, which checks the radio whose Tag matches the stored ResetType and SequenceLen
 * pair. On save, GetConfig turns the checked radio's Tag back into a reset type, length, prefix,
 * date format and description. After the user confirms, btnComit_Click writes those values into
 * the same CardNoConfig object and updates it through DBClientService.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient.SimplifiedVersion
{
    /// <summary>
    /// 添加或修改单据流水号设置
    /// </summary>
    public partial class FrmInvoNoSetting : Window
    {  
        /// <summary>
        /// Loaded in Window_Loaded and edited in place by btnComit_Click. It is null when no row
        /// matched, which makes SetConfig do nothing and makes saving report failure.
        /// </summary>
        public SysSequenceConfig CardNoConfig { get; set; }
        /// <summary>
        /// 添加或修改单据流水号设置
        /// </summary>
        public FrmInvoNoSetting()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 设置配置界面上的控件默认值
        /// </summary>
        private void SetConfig()
        {
            if (this.CardNoConfig == null)
                return;
            // Shows the counter zero-padded to the configured length: CurrentValue 37 with
            // SequenceLen 4 displays "0037". PadLeft never shortens a value that is already longer
            // than SequenceLen.
            this.tbCurrentNo.Text = string.Format("(当前流水号：{0})", this.CardNoConfig.CurrentValue.ToString().PadLeft(this.CardNoConfig.SequenceLen, '0'));
            var rbts = ControlHelper.GetChildObjects<RadioButton>(this.pnlConfig, typeof(RadioButton));
            // Every radio goes through the same branch chosen by the ResetType/SequenceLen pair,
            // so radios with other tags are skipped. The first radio with the wanted Tag is
            // checked and the method returns. With no matching pair, every radio keeps its XAML
            // state.
            foreach (var rbt in rbts)
            {
                if (this.CardNoConfig.ResetType == 1 && this.CardNoConfig.SequenceLen == 8)//按年重置
                {
                    if (Convert.ToString(rbt.Tag) == "0")
                    {
                        rbt.IsChecked = true;
                        return;
                    }
                }
                else if (this.CardNoConfig.ResetType == 2 && this.CardNoConfig.SequenceLen == 4)
                {
                    if (Convert.ToString(rbt.Tag) == "1")
                    {
                        rbt.IsChecked = true;
                        return;
                    }
                }
                else if (this.CardNoConfig.ResetType == 2 && this.CardNoConfig.SequenceLen == 6) //按月重置
                {
                    if (Convert.ToString(rbt.Tag) == "2")
                    {
                        rbt.IsChecked = true;
                        return;
                    }
                }
                else if (this.CardNoConfig.ResetType == 3 && this.CardNoConfig.SequenceLen == 3) //按日重置
                {
                    if (Convert.ToString(rbt.Tag) == "3")
                    {
                        rbt.IsChecked = true;
                        return;
                    }
                }
                else if (this.CardNoConfig.ResetType == 3 && this.CardNoConfig.SequenceLen == 2) //按日重置
                {
                    if (Convert.ToString(rbt.Tag) == "5")
                    {
                        rbt.IsChecked = true;
                        return;
                    }
                }
                else if (this.CardNoConfig.ResetType == 0 && this.CardNoConfig.SequenceLen == 8)//不重置
                {
                    if (Convert.ToString(rbt.Tag) == "4")
                    {
                        rbt.IsChecked = true;
                        txtprefix.Text = this.CardNoConfig.Prefix;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// 获取界面上的设置信息
        /// </summary>
        /// <param name="resetType">重置类型   0-不重置  1-按年重置 2-按月重置 3-按日重置</param>
        /// <param name="sequenceLen">流水号长度</param>
        /// <param name="prefix">前缀</param>
        /// <param name="dateFormat">日期格式</param>
        /// <param name="configContent">配置内容</param>
        private void GetConfig(ref int resetType, ref int sequenceLen, ref string prefix, ref string dateFormat, ref string configContent)
        {
            // Each checked radio overwrites all the ref values that its case sets. If nothing is
            // checked, the caller's initial values are returned unchanged.
            var rbts = ControlHelper.GetChildObjects<RadioButton>(this.pnlConfig, typeof(RadioButton));
            foreach (var rbt in rbts)
            {
                if (rbt.IsChecked == true)
                {
                    switch (Convert.ToInt32(rbt.Tag))
                    {
                        case 0: //年+8位
                            resetType = 1;
                            sequenceLen = 8;
                            dateFormat = "YY";
                            configContent = "年+8位流水号【按年重置】";
                            break;
                        case 1: //年月日+4位
                            resetType = 2;
                            sequenceLen = 4;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+4位流水号【按月重置】";
                            break;
                        case 2://年月+6位
                            resetType = 2;
                            sequenceLen = 6;
                            dateFormat = "YYMM";
                            configContent = "年月+6位流水号【按月重置】";
                            break;
                        case 3: //年月日+3位
                            resetType = 3;
                            sequenceLen = 3;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+3位流水号【按日重置】";
                            break;
                        case 4: //前缀+8位
                            // A blank prefix box leaves prefix as the caller passed it, which is
                            // null from btnComit_Click. That makes the description fall back to
                            // "8位流水号【不重置】".
                            if (txtprefix.Text.Trim() != "")
                                prefix = txtprefix.Text.Trim();

                            resetType = 0;
                            sequenceLen = 8;
                            // No date part is used with this option, so an empty format is stored.
                            dateFormat = "";
                            if (!string.IsNullOrEmpty(prefix))
                                configContent = prefix + "+8位流水号【不重置】";
                            else
                                configContent = "8位流水号【不重置】";
                            break;
                        case 5: //年月日+2位
                            resetType = 3;
                            sequenceLen = 2;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+2位流水号【按日重置】";
                            break;
                        // An unrecognised Tag produces the same values as Tag 1.
                        default: //年月日+4位
                            resetType = 2;
                            sequenceLen = 4;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+4位流水号【按月重置】";
                            break;

                    }

                }
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove may only be called while the left button is down, otherwise WPF throws
            // InvalidOperationException.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first row with SequenceName "14" is used. FirstOrDefault leaves
            // CardNoConfig null when no row exists.
            this.CardNoConfig = DBClientService.GetList<SysSequenceConfig>("SequenceName = @0", 14.ToString()).FirstOrDefault();
            // Must run after the load above because SetConfig reads CardNoConfig.
            this.SetConfig();
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnComit_Click(object sender, RoutedEventArgs e)
        {
            // These defaults equal the Tag 1 values and are saved as-is if no radio is checked.
            int resetType = 2;
            int sequenceLen = 4;
            string prefix = null;
            string dateFormat = "YYMMDD";
            string content = "年月日+4位流水号【按月重置】";
            this.GetConfig(ref resetType, ref sequenceLen, ref prefix, ref dateFormat, ref content);
            // Nothing is changed unless the confirmation dialog returns true. The user sees the
            // description produced by GetConfig.
            if (FrmMessageBox.ShowDialog("确定将单据号生成规则设置为：" + Environment.NewLine + content, "系统提示") == true)
            {
                // Checked only after confirmation, so with a missing row the user confirms first
                // and then sees the failure message.
                if (this.CardNoConfig == null)
                {
                    FrmMessageRemind.Show("保存失败");
                    return;
                }
                this.CardNoConfig.ResetType = resetType;
                this.CardNoConfig.SequenceLen = sequenceLen;
                // For every option except the prefix one this is null, so any previously stored
                // prefix is cleared.
                this.CardNoConfig.Prefix = prefix;
                this.CardNoConfig.DateFormat = dateFormat;

                // Resets the counter when it has more digits than the new length allows. For
                // example, 12345 with a new length of 4 becomes 0, while 123 with length 4 is
                // kept.
                if (this.CardNoConfig.CurrentValue.ToString().Length > sequenceLen)
                    this.CardNoConfig.CurrentValue = 0;

                // CardNoConfig has already been changed in memory even if this update fails.
                bool ok = DBClientService.Update(this.CardNoConfig);
                if (ok == true)
                {
                    FrmMessageRemind.Show("保存成功");
                    this.Close();
                }
                else
                {
                    // The window stays open after a failure so the user can try to save again.
                    FrmMessageRemind.Show("保存失败");
                }
            }
        }
    }
}
