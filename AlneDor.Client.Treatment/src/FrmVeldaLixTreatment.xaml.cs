/*
 * Code-behind for a WPF treatment screen that connects its view model to the visual controls. The
 * constructor makes the view model the DataContext and gives it ShowReportViewer as its ReportShow
 * callback, so the view model can push a report into this control's reportViewer. On load, a query
 * filter is set on MscSensitive before LoadedCommand runs. The back button asks for confirmation
 * when the view model reports unsaved changes, then detaches the control from its Panel parent.
 * The other handlers toggle tab-specific fields, forward tree selections to the view model, or
 * open modal template windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.Treatment;
using AlneDor.Model;
using AlneDor.Client.Base.BaseControl;
using Label = System.Windows.Controls.Label;
using AlneDor.Client.Base;
using System.Windows.Controls.Primitives;
using Microsoft.Reporting.WinForms;
using System.Runtime.Remoting.Messaging;
using AlneDor.Model.Custom;
using System.Windows.Markup;

namespace AlneDor.Client.Treatment
{
    public partial class FrmVeldaLixTreatment : UserControl
    {
        private FrmVeldaLixTreatmentViewModel vm;
        public FrmVeldaLixTreatment()
        {
            this.InitializeComponent();
            this.DataContext = vm = new FrmVeldaLixTreatmentViewModel();
            vm.ItemsGenre = 5;
            // Whatever invokes ReportShow renders into this control, so the view model needs no
            // reference to the viewer.
            vm.ReportShow = ShowReportViewer;
        }

        private void ShowReportViewer(string reportindex, List<ReportDataSource> dataSourse, List<ReportParameter> reportParameters, IEnumerable detailDataSource)
        {
            // Reset clears the previous report, so the data sources added below do not pile up on
            // top of those from an earlier call.
            reportViewer.Reset();
            reportViewer.LocalReport.ReportPath = Reports.ReportHelper.GetReportFilePath(reportindex);
            foreach (ReportDataSource item in dataSourse)
            {
                reportViewer.LocalReport.DataSources.Add(item);
            }
            // Parameters are applied after ReportPath is set, so they are matched against the
            // report file loaded for this reportindex.
            reportViewer.LocalReport.SetParameters(reportParameters);
            reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer.ZoomMode = ZoomMode.PageWidth;
            reportViewer.ZoomPercent = 100;
            reportViewer.RefreshReport();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Only when IsAllInfoChange returns true is the user asked; a false answer from the
            // dialog keeps the screen open.
            if (vm.IsAllInfoChange() == true)
            {
                if (FrmMessageBox.ShowDialog("修改的信息未保存，是否退出", "提示") == false)
                {
                    return;
                }
            }
            (this.Parent as Panel)?.Children.Remove(this);
        }

        private void tcGenre_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from selectors nested inside the tabs, so only
            // events raised by the TabControl itself change visibility. Index 1 shows tjLocName,
            // index 2 shows abc, and any other index hides both.
            if (e.Source is TabControl)
            {
                int i = (sender as TabControl).SelectedIndex;
                if (i == 1)
                {
                    tjLocName.Visibility = Visibility.Visible;
                    abc.Visibility = Visibility.Collapsed;
                }
                else if (i == 2)
                {
                    abc.Visibility = Visibility.Visible;
                    tjLocName.Visibility = Visibility.Collapsed;
                }
                else
                {
                    tjLocName.Visibility = Visibility.Collapsed;
                    abc.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //treeView双击获取某个节点对应的对象
            if (this.DataContext is FrmVeldaLixTreatmentViewModel)
            {
                TreeView trv = sender as TreeView;
                if (trv.SelectedValue != null)
                {
                    // NodeLv is read by reflection because the tree's item type is not fixed here.
                    // A node at level "1" is ignored, while a node at level "2" marks the event
                    // handled and is passed to DataGridDoubleClickCommand.
                    if (trv.SelectedValue.GetType().GetProperty("NodeLv").GetValue(trv.SelectedValue, null).ToString().Trim() != "1")
                    {
                        e.Handled = true;
                        (this.DataContext as FrmVeldaLixTreatmentViewModel).DataGridDoubleClickCommand.Execute(trv.SelectedValue);
                    }
                }
            }
        }

        private void miOrthodontic_Click(object sender, RoutedEventArgs e)
        {
            // The menu items differ only in the first argument (2, 1 or 3). The window takes this
            // control's current size and opens modally, so the handler waits until it closes.
            FrmEmrTemplate oral = new FrmEmrTemplate(2, this.vm.CurrentPatient);

            oral.Width = this.ActualWidth;
            oral.Height = this.ActualHeight;
            oral.ShowInTaskbar = false;
            oral.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            oral.ShowDialog();
        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The @0 placeholder in Where is filled from WhereArgs, and both are set before
            // LoadedCommand so the filter is already in place while data loads.
            MscSensitive.Where = "UseType = @0";
            MscSensitive.WhereArgs = new object[] { "过敏史" };
            vm.LoadedCommand.Execute(null);

        }

        private void miPlant_Click(object sender, RoutedEventArgs e)
        {
            FrmEmrTemplate oral = new FrmEmrTemplate(1, this.vm.CurrentPatient);
            oral.Width = this.ActualWidth;
            oral.Height = this.ActualHeight;
            oral.ShowInTaskbar = false;
            oral.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            oral.ShowDialog();
        }

        private void miphysical_Click(object sender, RoutedEventArgs e)
        {
            FrmEmrTemplate oral = new FrmEmrTemplate(3, this.vm.CurrentPatient);
            oral.Width = this.ActualWidth;
            oral.Height = this.ActualHeight;
            oral.ShowInTaskbar = false;
            oral.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            oral.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BsItem item = null;

            if ((sender as Button).DataContext is AlneDor.Model.BsItem)
            {
                item = (sender as Button).DataContext as BsItem;
            }

            // Each name is appended with ", " and the trailing separator is then cut off. For
            // example, names A and B give "A, B, ", which becomes "A, B". An empty list leaves str
            // empty, so neither the message nor the window appears.
            string str = "";

            foreach (BsTjItem ent in item.BsChangTjitem)
            {
                str = str + ent.Name + ", ";
            }
            if (str.Trim() != "")
            {
                str = str.Substring(0, str.Length - 2);
                MessageBox.Show(str, "详细信息");

                // This window opens only after the message box is closed. It shows the same
                // collection as its DataContext and does not block this screen.
                Window win = Config.RoleModuleTreeHelper.SelectWindow("FrmShowDetail");
                win.DataContext = item.BsChangTjitem;
                win.Show();
            }


        }
    }
}
