/*
 * Hosts the weekly schedule view and creates its view model before InitializeComponent, so the
 * data context is already set when the markup loads. UI events forward to view-model commands. The
 * view model opens the doctor scheduling control through a delegate, which replaces whatever the
 * content area holds. The content area is visible only while it has children, and the back button
 * removes this control from its parent Panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using Microsoft.Reporting.WinForms;
using AlneDor.Model;
using AlneDor.Reports;
using AlneDor.IServices.Common;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.OuPatient
{
    public partial class Weekscheduling : UserControl
    {
        WeekScheduleViewModel _viewModel = null;
       

        public Weekscheduling()
        {
            _viewModel = new WeekScheduleViewModel();
            this.DataContext = _viewModel;
            InitializeComponent();
            // The view model can open the scheduling control only after this delegate is assigned.
            _viewModel.OpenScheduleDoctorControl = new Action(OpenScheduleDoctorControl);
        }

        /// <summary>
        /// 按星期筛选：视图模型读出所选星期（全部为 -1）后重新查询（正在查询时不再查，同其他条件框）
        /// </summary>
        private void spnlWeek_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.RdoWeekDaySelectionChangedCommand.Execute(spnlWeek);
        }

        /// <summary>
        /// 新预约
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevise_Click(object sender, RoutedEventArgs e)
        {
            // The area is cleared first so it holds only the new scheduling control, and the add
            // command runs before that control is built.
            this.LayoutRootContent.Children.Clear();
            _viewModel.BtnAddNewWeekScheduleClickCommand.Execute(null);
            DoctorsScheduling fmDSC = new DoctorsScheduling(true);
            LayoutRootContent.Children.Add(fmDSC);
        }

        /// <summary>
        /// 挂号类别改变：按类别重新查询周排班
        /// </summary>
        private void cobRegiClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.CboRegiClassSelectionChangedCommand.Execute(null);
        }

        /// <summary>
        /// 隐藏打开的界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void OpenScheduleDoctorControl()
        {
            this.LayoutRootContent.Children.Clear();
            DoctorsScheduling fmDSC = new DoctorsScheduling(true);
            LayoutRootContent.Children.Add(fmDSC);
        }

        /// <summary>
        /// This runs on every layout pass, so the area shows as soon as a control is added and
        /// collapses once it is emptied.
        /// </summary>
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            if (this.LayoutRootContent.Children.Count > 0)
            {
                this.LayoutRootContent.Visibility = Visibility.Visible;
            }
            else
            {
                this.LayoutRootContent.Visibility = Visibility.Collapsed;
            }
        }

        private void OnMouseDoubleClick(object sender, EventArgs args)
        {
            var row = sender as DataGridRow;
            // Only a double-click on a selected row sends that row's data item to the select
            // command; other senders and unselected rows are ignored.
            if (row != null && row.IsSelected)
            {
                _viewModel.SelectWeekScheduleClickCommand.Execute(row.DataContext);
            }
        }
    }
}
