/*
 * Lets the user choose how patient card numbers are generated, stored as the SysSequenceConfig row
 * for the patient card sequence at the user's location. On load, that row is read and SetConfig
 * checks the radio button whose Tag matches its ResetType and SequenceLen pair. On commit,
 * GetConfig turns the checked button back into reset type, length, date format and a description.
 * After the user confirms, those values are written into the same loaded row and saved with
 * DBClientService.Update. Commit depends on Window_Loaded having filled CardNoConfig: if no row
 * was found, nothing is preselected and saving reports failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Config.Common;


namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// frmCardNoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class FrmCardNoSetting : Window
    {
        /// <summary>
        /// Set by Window_Loaded and null when no row matches; SetConfig and btnComit_Click both
        /// check for null before using it.
        /// </summary>
        public SysSequenceConfig CardNoConfig { get; set; }

        public FrmCardNoSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        void SetConfig()
        {
            if (CardNoConfig == null) return;
            // Collects the radio buttons inside pnlConfig; their Tag strings "0" to "5" name the
            // presets that GetConfig also switches on.
            List<RadioButton> rblist = ControlHelper.GetChildObjects<RadioButton>(pnlConfig, typeof(RadioButton));
            // Pads the counter to the configured length, e.g. CurrentValue 42 with SequenceLen 6
            // shows "000042"; a longer value is shown unpadded.
            tbCurrentNo.Text = string.Format("(当前流水号：{0})",CardNoConfig.CurrentValue.ToString().PadLeft(CardNoConfig.SequenceLen, '0'));
            // The ResetType and SequenceLen test is the same for every button, so the loop only
            // searches for the button with the matching Tag, checks it and stops. A pair that
            // matches no preset leaves every button unchecked.
            foreach (var item in rblist)
            {
                if (CardNoConfig.ResetType == 1 && CardNoConfig.SequenceLen == 8)
                {
                    if (Convert.ToString(item.Tag) == "0")
                    {
                        item.IsChecked = true;
                        return;
                    }
                }
                else if (CardNoConfig.ResetType == 2 && CardNoConfig.SequenceLen == 4)
                {
                    if (Convert.ToString(item.Tag) == "1")
                    {
                        item.IsChecked = true;
                        return;
                    }
                }
                else if (CardNoConfig.ResetType == 2 && CardNoConfig.SequenceLen == 6)
                {
                    if (Convert.ToString(item.Tag) == "2")
                    {
                        item.IsChecked = true;
                        return;
                    }
                }
                else if (CardNoConfig.ResetType ==3  && CardNoConfig.SequenceLen == 3)
                {
                    if (Convert.ToString(item.Tag) == "3")
                    {
                        item.IsChecked = true;
                        return;
                    }
                }
                else if (CardNoConfig.ResetType == 3 && CardNoConfig.SequenceLen == 2)
                {
                    if (Convert.ToString(item.Tag) == "5")
                    {
                        item.IsChecked = true;
                        return;
                    }
                }
                else if (CardNoConfig.ResetType == 0 && CardNoConfig.SequenceLen == 8)
                {
                    // Tag "4", the non-resetting preset, is the only one that also restores the
                    // stored prefix into the text box.
                    if (Convert.ToString(item.Tag) == "4")
                    {
                        item.IsChecked = true;
                        txtprefix.Text = CardNoConfig.Prefix;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The ref arguments arrive holding the caller's defaults and are only overwritten when a
        /// checked button is found.
        /// </summary>
        void GetConfig(ref int resetType,ref int sequenceLen,ref string prefix,ref string dateFormat,ref string configContent)
        {
           
            List<RadioButton> rblist = ControlHelper.GetChildObjects<RadioButton>(this.pnlConfig, typeof(RadioButton));
            foreach (var item in rblist)
            {
                if (item.IsChecked == true)
                {
                    // A Tag that is not a number makes Convert.ToInt32 throw.
                    switch (Convert.ToInt32(item.Tag))
                    {
                        case 0:
                            resetType = 1;
                            sequenceLen =8;
                            dateFormat = "YY";
                            configContent = "年+8位流水号【按年重置】";
                            break;
                        case 1:
                            resetType = 2;
                            sequenceLen = 4;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+4位流水号【按月重置】";

                            break;
                        case 2:
                            resetType = 2;
                            sequenceLen = 6;
                            dateFormat = "YYMM";
                            configContent = "年月+6位流水号【按月重置】";

                            break;
                        case 3:
                            resetType = 3;
                            sequenceLen =3;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+3位流水号【按日重置】";
                            break;
                        case 4:
                            // When the box is blank, prefix keeps the caller's value (null from
                            // btnComit_Click), so the description below leaves out the prefix.
                            if(txtprefix.Text.Trim() !="")
                             prefix = txtprefix.Text.Trim();
                            resetType = 0;
                            sequenceLen = 8;
                            dateFormat ="";
                            if (!string.IsNullOrEmpty(prefix))
                                configContent = prefix + "+8位流水号【不重置】";
                            else
                                configContent = "8位流水号【不重置】";
                            break;
                        case 5:
                            resetType = 3;
                            sequenceLen = 2;
                            dateFormat = "YYMMDD";
                            configContent = "年月日+2位流水号【按日重置】";
                            break;
                        // Tags outside 0 to 5 fall back to the same daily-date, 4-digit,
                        // monthly-reset preset that btnComit_Click uses as its defaults.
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

        /// <summary>
        /// Lets the borderless window be dragged by pressing the left button anywhere on it.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // SequenceName is matched against the enum's integer written as a string, and only the
            // first matching row for the location is used.
            CardNoConfig = DBClientService.GetList<SysSequenceConfig>("SequenceName = @0 and LocationId=@1", new object[] { ((int)SequenceType.PatientCardNumber).ToString(),UserProfiles.LocationID }).FirstOrDefault();
            SetConfig();  
        }

        private void btnComit_Click(object sender, RoutedEventArgs e)
        {
            // These defaults equal GetConfig's default branch and are saved unchanged when no
            // radio button is checked.
            int resetType = 2;
            int sequenceLen = 4;
            string prefix = null;
            string dateFormat = "YYMMDD";
            string configContent = "年月日+4位流水号【按月重置】";
            GetConfig(ref resetType,ref  sequenceLen,ref  prefix,ref  dateFormat,ref  configContent);
            bool flag;
            if (FrmMessageBox.ShowDialog("确定将卡号生成规则设置为：" + Environment.NewLine + configContent, "系统提示") == true)
            {
                if (CardNoConfig == null)
                {
                    FrmMessageRemind.Show("保存失败");
                    return;
                }
                CardNoConfig.ResetType = resetType;
                CardNoConfig.SequenceLen = sequenceLen;
                // prefix is null unless preset 4 is chosen with text entered, so choosing any
                // other preset clears a stored prefix.
                CardNoConfig.Prefix = prefix;
                CardNoConfig.DateFormat = dateFormat;
                // Compares digit counts: a counter of 123456 with a new length of 4 has 6 digits
                // and is reset to 0, while 42 is kept.
                if (CardNoConfig.CurrentValue.ToString().Length > sequenceLen)
                    CardNoConfig.CurrentValue = 0;
                // The window closes only when Update returns true; otherwise it stays open so the
                // user can retry.
                flag = DBClientService.Update(CardNoConfig);
                if (flag)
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
