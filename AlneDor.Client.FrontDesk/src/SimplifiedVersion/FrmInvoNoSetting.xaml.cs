/*
 * Lets the user pick how a document-number sequence is built and reset, then saves that choice
 * back to the stored sequence record. On load the window reads the `SysSequenceConfig` row whose
 * `SequenceName` is "14" into `CardNoConfig`, and `SetConfig` checks the radio button that matches
 * its reset type and length. On submit, `GetConfig` turns the checked radio button's `Tag` into
 * reset type, length, prefix and date format. After the user confirms, those values are written
 * into the same `CardNoConfig` object and saved with `DBClientService.Update`. Both paths need
 * `CardNoConfig`: if no row was found, nothing is preselected and saving reports failure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Model;
using System.Windows.Threading;

namespace AlneDor.Client.FrontDesk.SimplifiedVersion
{
    /// <summary>
    /// FrmInvoNoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FrmInvoNoSetting : Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmInvoNoSetting()
        {
            InitializeComponent();
        }
        #region 业务逻辑

        /// <summary>
        /// 单据号设置
        /// </summary>
        public SysSequenceConfig CardNoConfig { get; set; }

        /// <summary>
        /// 设置单据号生成规则
        /// </summary>
        private void SetConfig()
        {
            // With no record loaded, the panel keeps whatever its XAML sets, and the
            // current-number label is not filled in.
            if (CardNoConfig == null) return;

            var childs = ControlHelper.GetChildObjects<RadioButton>(pnlConfig, typeof(RadioButton));
            // `PadLeft` pads but never cuts, so `CurrentValue` 37 with length 4 shows "0037",
            // while 12345 with length 4 shows all five digits.
            tbCurrentNo.Text = string.Format("(当前流水号：{0})", CardNoConfig.CurrentValue.ToString().PadLeft(CardNoConfig.SequenceLen, '0'));
            // A radio button is checked only when both `ResetType` and `SequenceLen` match its
            // `Tag`, and the method returns at the first match. A stored pair not listed here,
            // such as reset type 2 with length 5, leaves every radio button as it was.
            foreach (var item in childs)
            {
                if (CardNoConfig.ResetType == 1 && CardNoConfig.SequenceLen == 8 && Convert.ToString(item.Tag) == "0")//按年
                {
                    item.IsChecked = true;
                    return;
                }
                else if (CardNoConfig.ResetType == 2 && CardNoConfig.SequenceLen == 4 && Convert.ToString(item.Tag) == "1")//按月(4位流水号)
                {
                    item.IsChecked = true;
                    return;
                }
                else if (CardNoConfig.ResetType == 2 && CardNoConfig.SequenceLen == 6 && Convert.ToString(item.Tag) == "2")//按月(6位流水号)
                {
                    item.IsChecked = true;
                    return;
                }
                else if (CardNoConfig.ResetType == 3 && CardNoConfig.SequenceLen == 3 && Convert.ToString(item.Tag) == "3")//按日(3位流水号)
                {
                    item.IsChecked = true;
                    return;
                }
                else if (CardNoConfig.ResetType == 3 && CardNoConfig.SequenceLen == 2 && Convert.ToString(item.Tag) == "5")//按日(2位流水号)
                {
                    item.IsChecked = true;
                    return;
                }
                else if (CardNoConfig.ResetType == 0 && CardNoConfig.SequenceLen == 8 && Convert.ToString(item.Tag) == "4")//不重置
                {
                    item.IsChecked = true;
                    // The prefix box is filled only for the no-reset choice, the one case where
                    // `GetConfig` reads it back.
                    txtprefix.Text = CardNoConfig.Prefix;
                    return;
                }
            }
        }

        /// <summary>
        /// 获取单据号生成规则 重置规则
        /// </summary>
        /// <param name="sequenceLen">流水号长度</param>
        /// <param name="resetType">重置规则</param>
        /// <param name="prefix">前缀</param>
        /// <param name="dateFormat">日期格式</param>
        /// <param name="configContent">规则内容</param>
        private void GetConfig(ref int resetType, ref int sequenceLen, ref string prefix, ref string dateFormat, ref string configContent)
        {
            // Every checked radio button overwrites the ref values, so if more than one were
            // checked the last one in child order would win. If none is checked, the caller's
            // initial values come back unchanged.
            var childs = ControlHelper.GetChildObjects<RadioButton>(pnlConfig, typeof(RadioButton));
            foreach (var item in childs)
            {
                if (item.IsChecked == true)
                {
                    // `Tag` is read here as a number but compared as a string in `SetConfig`, so
                    // both methods rely on the same numeric tags, 0 to 5.
                    switch (Convert.ToInt32(item.Tag))
                    {
                        case 0:
                            resetType = 1;//按年重置
                            sequenceLen = 8;
                            dateFormat = "YY";
                            configContent = "年+8位流水号【按年重置】";
                            break;
                        case 1:
                            resetType = 2;//按月重置
                            sequenceLen = 4;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+4位流水号【按月重置】";
                            break;
                        case 2:
                            resetType = 2;//按月重置
                            sequenceLen = 6;
                            dateFormat = "YYMM";
                            configContent = "年月+6位流水号【按月重置】";
                            break;
                        case 3:
                            resetType = 3;//按日重置
                            sequenceLen = 3;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+3位流水号【按日重置】";
                            break;
                        case 4:
                            // A blank prefix box leaves `prefix` as the caller passed it in.
                            // `btnComit_Click` passes null, so a blank box saves no prefix.
                            if (txtprefix.Text.Trim() != "")
                                prefix = txtprefix.Text.Trim();
                            resetType = 0;//不重置
                            sequenceLen = 8;
                            dateFormat = "";
                            if (!string.IsNullOrEmpty(prefix))
                                configContent = prefix + "+8位流水号【不重置】";
                            else
                                configContent = "8位流水号【不重置】";
                            break;
                        case 5:
                            resetType = 3;//按日重置
                            sequenceLen = 2;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+2位流水号【按日重置】";
                            break;
                        // A tag outside 0 to 5 falls back to the same monthly, four-digit rule
                        // that `btnComit_Click` uses for its starting values.
                        default:
                            resetType = 2;//按月重置
                            sequenceLen = 4;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+4位流水号【按月重置】";
                            break;
                    }
                }
            }

        }
        #endregion

        #region 事件



        /// <summary>
        /// 鼠标拖动
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // `DragMove` is called only while the left button is down, letting the user move the
            // window by dragging anywhere on it.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>窗口加载
        /// 
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // `FirstOrDefault` yields null when no row matches, and the null checks in `SetConfig`
            // and `btnComit_Click` cover that case.
            CardNoConfig = DBClientService.GetList<SysSequenceConfig>("SequenceName = @0", new object[] { "14" }).FirstOrDefault();
            SetConfig();
        }

        /// <summary>
        /// 提交
        /// </summary>
        private void btnComit_Click(object sender, RoutedEventArgs e)
        {
            // These starting values match `GetConfig`'s default case, so they are what gets saved
            // if no radio button is checked.
            int resetType = 2;
            int sequenceLen = 4;
            string prefix = null;
            string dateFormat = "YYMMDD";
            string configContent = "年月日+4位流水号【按月重置】";

            GetConfig(ref resetType, ref sequenceLen, ref prefix, ref dateFormat, ref configContent);
            if (FrmMessageBox.ShowDialog("确定将单据号生成规则设置为：" + Environment.NewLine + configContent, "系统提示") == true)
            {
                #region

                // The confirmation is shown before this check, so with no loaded record the user
                // confirms first and only then sees the failure message.
                if (CardNoConfig == null)
                {
                    FrmMessageRemind.Show("保存失败");
                    return;
                }
                CardNoConfig.ResetType = resetType;
                CardNoConfig.SequenceLen = sequenceLen;
                // `prefix` is only set by the no-reset choice, so saving any other rule writes
                // null and clears a stored prefix.
                CardNoConfig.Prefix = prefix;
                CardNoConfig.DateFormat = dateFormat;
                // The counter is reset when its digits no longer fit the new length. For example,
                // `CurrentValue` 12345 has 5 digits, which is more than 4, so it becomes 0, while
                // 123 is kept.
                if (CardNoConfig.CurrentValue.ToString().Length > sequenceLen)
                    CardNoConfig.CurrentValue = 0;

                // The window closes only after a successful update. On failure it stays open with
                // the edited values still in `CardNoConfig`, so the user can submit again.
                if (DBClientService.Update(CardNoConfig))
                {
                    FrmMessageRemind.Show("保存成功");
                    this.Close();
                }
                else
                {
                    FrmMessageRemind.Show("保存失败");
                }
                #endregion
            }
        }
        #endregion
    }
}
