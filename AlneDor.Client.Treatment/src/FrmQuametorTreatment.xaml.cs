/*
 * Hosts the treatment page, with a view model as the DataContext that holds the current patient
 * and its records and runs the page's commands. Code-behind handles only view work: it shows the
 * column that fits the selected tab, sends double-clicks on tree items to a view-model command,
 * opens the record editor as a modal window and edits text boxes in place. The allergy selector's
 * filter must be set before the view model's load command runs, so both happen in the Loaded
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.Treatment;
using AlneDor.Model;
using System.Data;
using System.Text.RegularExpressions;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 就诊页面
    /// 时间：2014-4-24
    /// </summary>
    public partial class FrmQuametorTreatment : UserControl
    {
        #region 变量
        FrmQuametorTreatmentViewModel vm;

        #endregion
        public FrmQuametorTreatment()
        {
            InitializeComponent();
            
            // The same instance goes into vm and DataContext, so handlers can use vm directly
            // while the XAML bindings read the same object.
            this.DataContext = vm = new FrmQuametorTreatmentViewModel();
        }

        /// <summary>
        /// 返回键方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Closing means leaving the parent panel; with any other kind of parent the click does
            // nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 切换页签时显示对应的项目列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tcMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from child selectors such as lists inside the tabs, so
            // only events raised by a TabControl change column visibility.
            if (e.Source is TabControl)
            {
                if (tcMain.SelectedIndex == 1)
                {
                    dtDuration.Visibility = Visibility.Visible;
                    tjLocName.Visibility = Visibility.Collapsed;
                }
                else if (tcMain.SelectedIndex == 2)
                {
                    dtDuration.Visibility = Visibility.Collapsed;
                    tjLocName.Visibility = Visibility.Visible;
                }
                else
                {
                    dtDuration.Visibility = Visibility.Collapsed;
                    tjLocName.Visibility = Visibility.Collapsed;
                }
            }
        }


        /// <summary>
        /// 双击组合快速查找项目事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is FrmQuametorTreatmentViewModel)
            {
                //先判断双击的类型(至判断双击组合项的子项目)
                TreeView SourceTreeView = sender as TreeView;
                if (SourceTreeView.SelectedValue != null)
                {
                    // NodeLv is read by reflection, so the tree's items can be of any type that
                    // has that property; items whose value is "1" are skipped.
                    if (SourceTreeView.SelectedValue.GetType().GetProperty("NodeLv").GetValue(SourceTreeView.SelectedValue, null).ToString().Trim() != "1")
                    {
                        // Marking the event handled keeps the tree's own double-click handling
                        // from running after the command.
                        e.Handled = true;
                        (this.DataContext as FrmQuametorTreatmentViewModel).BtnQuicklyFindDoubleClickCommand.Execute(SourceTreeView.SelectedValue);
                    }
                }
            }
        }

        /// <summary>
        /// 正畸病历
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miOrthodontic_Click(object sender, RoutedEventArgs e)
        {
            // Type 2 is not 1, so the editor loads the saved orthodontic record or its template;
            // ShowDialog blocks until it closes.
            FrmEmrTemplate win = new FrmEmrTemplate(2, vm.CurrentPatient);
            win.Width = this.ActualWidth;
            win.Height = this.ActualHeight;
            win.ShowInTaskbar = false;
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            win.ShowDialog();
        }

        /// <summary>
        /// 过敏史改成多选下拉框 故为提高加载速度改成加载时再加载菜单内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Where and WhereArgs restrict the allergy items to UseType "过敏史" before the load
            // command runs.
            MscSensitive.Where = "UseType = @0";
            MscSensitive.WhereArgs = new object[] {"过敏史"};
            vm.LoadedCommand.Execute(null);
        }

        /// <summary>
        /// 诊断为空时自动填入第一条诊断序号
        /// </summary>
        private void zhenduan_MouseDown(object sender, MouseButtonEventArgs e)
        {
            string[] zhenduanArr = zhenduan.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Any existing diagnosis line leaves the text alone.
            if (zhenduanArr.Count() > 0)
            {
                return;
            }

            // The array is empty here, so Count()+1 gives "1、", which is written to both the
            // record and the box.
            vm.CurrentAdEmr.Diagnosis = (zhenduanArr.Count() + 1).ToString() + "、";
            zhenduan.Text = vm.CurrentAdEmr.Diagnosis;
        }

        /// <summary>
        /// 清除不能输入的;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
                Regex rx = new Regex("[;]");
                string s = txt.Text.Trim();
                StringBuilder sb = new StringBuilder();
                // The text is rebuilt only when a semicolon is present, so the TextChanged raised
                // by that assignment finds none and stops; e.g. " a;b " becomes "ab".
                if (rx.IsMatch(s))
                {
                    for (int i = 0; i < s.Length; i++)
                    {
                        if (!rx.IsMatch(s[i].ToString()))
                        {
                            sb.Append(s[i].ToString());
                        }
                    }
                        txt.Text = sb.ToString();
                        // Replacing Text moves the caret, so it is put back at the end.
                        txt.SelectionStart = txt.Text.Length;
                }
        }

    }
}
