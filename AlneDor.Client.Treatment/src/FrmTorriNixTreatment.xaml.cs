/*
 * Runs the outpatient doctor workstation screen with a view model of its own, created in the
 * constructor. The control hands ShowReportViewer to the view model as a callback, so the view
 * model can render reports into the embedded ReportViewer. On load it sets the allergy-history
 * filter on MscSensitive and then runs LoadedCommand. The other handlers do view-side work only:
 * showing panels by tab, passing tree double-clicks to a view-model command, seeding the diagnosis
 * numbering, stripping semicolons and showing item details. The back button asks for confirmation
 * when the view model reports unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.Treatment;
using System.Text.RegularExpressions;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 门诊医生站操作界面
    /// </summary>
    public partial class FrmTorriNixTreatment : UserControl
    {
        private FrmTorriNixTreatmentViewModel vm;
        public FrmTorriNixTreatment()
        {
          
            this.InitializeComponent();
           
            this.DataContext = vm = new FrmTorriNixTreatmentViewModel();
             // The view model calls this delegate to show a report, while the ReportViewer itself
             // stays in the view.
             vm.ReportShow = ShowReportViewer;
        }

        /// <summary>
        /// 显示报表信息
        /// </summary>
        /// <param name="Reportindex">报表索引</param>
        /// <param name="dataSourse">数据源</param>
        /// <param name="reportParameters">报表参数</param>
        /// <param name="detailDataSource">详细数据列表</param>
        private void ShowReportViewer(string Reportindex, List<ReportDataSource> dataSourse,
             List<ReportParameter> reportParameters, System.Collections.IEnumerable detailDataSource)
        {

            // Reset clears the data sources and parameters left by the last report; without it,
            // the Add calls below would add to the old sources.
            reportViewer.Reset();
            reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath(Reportindex);
            foreach (ReportDataSource datasource in dataSourse)
            {
                reportViewer.LocalReport.DataSources.Add(datasource);
            }
            // Parameters are set after the report path because they must match those declared in
            // the loaded report definition.
            reportViewer.LocalReport.SetParameters(reportParameters);
            reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer.ZoomMode = ZoomMode.Percent;
            reportViewer.ZoomPercent = 100;
            reportViewer.RefreshReport();
        }

        /// <summary>
        /// 返回事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // The user is asked only when there are unsaved changes. A false answer keeps the
            // screen open, while true or null (the dialog closed without an answer) falls through
            // and closes it.
            if (vm.IsAllInfoChange())
            {
               
               bool? returnValue = FrmMessageBox.ShowDialog("修改的信息未保存，是否退出","提示");
               if (returnValue == false)
               {
                   return;
               }
            }
           
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void tcGenre_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Checking e.Source ignores SelectionChanged events that bubble up from selectors
            // nested inside the tabs, which would otherwise switch the panels.
            if (e.Source is TabControl)
            {
                int item = (sender as TabControl).SelectedIndex;
                // Tab 1 shows tjLocName and tab 2 shows abc; every other tab hides both, using
                // Hidden so they keep their layout space.
                if (item == 1)
                    this.tjLocName.Visibility = System.Windows.Visibility.Visible;
                else
                    tjLocName.Visibility = System.Windows.Visibility.Hidden;

                if (item == 2)
                    abc.Visibility = System.Windows.Visibility.Visible;
                else
                {
                    abc.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is FrmTorriNixTreatmentViewModel)
            {
                TreeView itemtree = sender as TreeView;
                if (itemtree.SelectedValue == null)
                    return;
                // NodeLv is read by reflection, so different node types are handled alike. Nodes
                // at level "1" are ignored, and only deeper nodes reach
                // DrgDoubleClickBsItemCommand.
                if (itemtree.SelectedValue.GetType().GetProperty("NodeLv").GetValue(itemtree.SelectedValue,null).ToString().Trim() == "1")
                    return;
                e.Handled = true;
                (this.DataContext as FrmTorriNixTreatmentViewModel).DrgDoubleClickBsItemCommand.Execute(itemtree.SelectedValue);
            }

        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only rows whose UseType equals the allergy-history value pass this filter, with @0
            // bound to the first WhereArgs element. It is set on every Loaded, before the load
            // command runs.
            MscSensitive.Where = "UseType = @0";
            MscSensitive.WhereArgs = new object[] { "过敏史" };
            vm.LoadedCommand.Execute(null);
        }
        /// <summary>
        /// 诊断为空时填入首个序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zhenduan_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The text is split on CRLF with empty entries removed, so a box holding only blank
            // lines counts as empty. Any existing entry leaves the text unchanged.
            string[] arrDiag = zhenduan.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (arrDiag.Count() > 0) return;
          
            // With no entries the count is 0, so the seed becomes "1、". It is written to both the
            // model and the box so typing starts after the first number.
            vm.CurrentAdEmr.Diagnosis = (arrDiag.Count() + 1) + "、";
            zhenduan.Text = vm.CurrentAdEmr.Diagnosis;
        }

        /// <summary>
        /// txt禁止输入“;”
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox restric = sender as TextBox;//取text对象
            Regex re = new Regex(";");
            // The text is trimmed, so removing a semicolon also drops outer whitespace: " a;b "
            // becomes "ab". Setting Text raises TextChanged again, but the new text has no ";", so
            // that second call changes nothing.
            string result = restric.Text.Trim();
            StringBuilder sb = new StringBuilder();
            if (re.IsMatch(result))//调用Regex的IsMatch方法查找“;”
            {
                for (int i = 0; i < result.Length; i++)//按字符匹配
                {
                    if (!re.IsMatch(result[i].ToString()))
                    {
                        sb.Append(result[i].ToString());
                    }
                }
                restric.Text = sb.ToString();
                // Because the text is rewritten, the caret is moved to the end rather than left at
                // the start.
                restric.SelectionStart = restric.Text.Length;//将光标放在文本框内的文本的最后
            }
        }

        /// <summary>
        /// 多选项目的详细查询
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BsItem itemname = null;
            if ((sender as Button).DataContext is BsItem)
            {
                itemname = (sender as Button).DataContext as BsItem;
            }
            string item = "";
            // The names are joined as "A, B, ", and the last two characters are then cut, giving
            // "A, B". An empty list leaves the string blank, and nothing is shown.
            foreach (BsTjItem it in itemname.BsChangTjitem)
            {
                item += it.Name + ", ";
            }
            if (item.Trim() != "")
            {
                item = item.Substring(0, item.Length - 2);
                MessageBox.Show(item, "详细信息");
                // The detail window opens only after the modal message box is closed. It is found
                // by the name "FrmShowDetail", bound to the same item list, and shown without
                // blocking.
                Window Gjie = RoleModuleTreeHelper.SelectWindow("FrmShowDetail");
                Gjie.DataContext = itemname.BsChangTjitem;
                Gjie.Show();

            }
        }
    }
}
