/*
 * Sets up a clinic treatment screen on a new FrmTreatmentViewModelNew, filters four history
 * selectors by UseType once loaded, and sends tree double-clicks on nodes other than level 1 to
 * the view model's DataGridDoubleClickCommand. The back button checks IsAllInfoChange and asks
 * before leaving, then removes the control from its host Panel.
 */
using System;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    using System.Windows;
    using System.Windows.Controls;
    using AlneDor.ViewModel.OuPatient;

    public partial class FrmClinic : UserControl
    {
        public FrmClinic()
        {
            this.InitializeComponent();
            FrmTreatmentViewModelNew fTreatmentViewModel = new FrmTreatmentViewModelNew(1);
            this.DataContext = fTreatmentViewModel;

            fTreatmentViewModel.ItemsGenre = 5;// 诊疗类别
        }

        #region 初始化
        /// <summary>
        /// 初始化事件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each selector gets the same parameterized filter; @0 takes the first WhereArgs
            // value, so only rows whose UseType equals that category label are offered.
            this.MscPersonHistory.Where = "UseType = @0";
            this.MscPersonHistory.WhereArgs = new object[] { "以往史" };

            this.MscSensitive.Where = "UseType = @0";
            this.MscSensitive.WhereArgs = new object[] { "过敏史" };

            this.MscHabit.Where = "UseType = @0";
            this.MscHabit.WhereArgs = new object[] { "个人史" };

            this.MscFamilyHistory.Where = "UseType = @0";
            this.MscFamilyHistory.WhereArgs = new object[] { "家族史" };
        }
        #endregion

        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // 同客人详情 › 就诊病历 › 修改（同一视图模型）：有未保存的修改时先问
            var vm = this.DataContext as FrmTreatmentViewModelNew;
            // The dialog is only shown when IsAllInfoChange reports changes, and a false answer
            // keeps the screen open.
            if (vm != null && vm.IsAllInfoChange() && AlneDor.Client.Base.FrmMessageBox.ShowDialog("修改的信息未保存，是否退出", "提示") == false)
                return;
            // Removal only happens when the parent is a Panel; under any other host the control
            // stays where it is.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 选项卡切换事件
        /// </summary>
        private void tcGenre_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors inside the tabs, so the Source check
            // limits the toggle to changes raised by a TabControl.
            if (e.Source is TabControl)
            {
                Int32 index = (sender as TabControl).SelectedIndex;
                // The tjLocName column is shown only on the 检查 tab and hidden on all others.
                if(index == 1)
                {
                    tjLocName.Visibility = Visibility.Visible;

                }
                else
                {
                    tjLocName.Visibility = Visibility.Collapsed;
                }
            }
        }

        #region 项目树双击选项事件
        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is FrmTreatmentViewModelNew)
            {
                var tv = sender as TreeView;
                if (tv.SelectedValue != null)
                {
                    // NodeLv is read by reflection, so the selected item must expose that
                    // property; a node whose trimmed NodeLv is "1" is ignored and any other level
                    // is passed on.
                    if (tv.SelectedValue.GetType().GetProperty("NodeLv").GetValue(tv.SelectedValue, null).ToString().Trim() != "1")
                    {
                        // Marking the preview event handled means handlers that skip handled
                        // events do not react to the same double-click.
                        e.Handled = true;
                        (this.DataContext as FrmTreatmentViewModelNew).DataGridDoubleClickCommand.Execute(tv.SelectedValue);
                    }

                }
            }
        }
        #endregion
    }
}
