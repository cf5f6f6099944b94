/*
 * Drives the outpatient scheduling screen: one SchedulingViewModel is the DataContext for the page
 * and for every editor it opens. OpenScheduleOudayControl clears LayoutRootContent and puts in the
 * editor for the selected tab. Index 0 gets doctor day scheduling, 1 the weekday scheduling and 2
 * nurse scheduling. The same method is handed to the view model as a delegate, so the view model
 * can open the editor too. Context-menu and calendar handlers forward the clicked item's Tag, or
 * the clicked date, to the matching view-model command. LayoutRootContent is shown only while it
 * holds an editor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Toolkit;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.FrontDesk
{
    public partial class Scheduling : UserControl
    {
        private SchedulingViewModel _schedulingViewModel = null;

        /// <summary>
        /// The view model is set as DataContext before InitializeComponent, so bindings made while
        /// the XAML loads already find it.
        /// </summary>
        public Scheduling()
        {
            _schedulingViewModel = new SchedulingViewModel();
            this.DataContext = _schedulingViewModel;
            InitializeComponent();
            // Gives the view model a way to open the editor panel without referring to this view.
            _schedulingViewModel.OpenScheduleOuDayControl = OpenScheduleOudayControl;
        }

        /// <summary>
        /// 新增号源
        /// </summary>
        private void btnAddNew_Click(object sender, RoutedEventArgs e)
        {
            // Without edit permission nothing is opened or added.
            if (!(ViewModelBase.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑")))
                return;
            OpenScheduleOudayControl();
            _schedulingViewModel.AddNewScheduleCommand.Execute(null);
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (Parent is Panel)
            {
                (Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 打开号表管理内容
        /// </summary>
        private void OpenScheduleOudayControl()
        {
            // Checked here as well, so every route into the editor, including the delegate held by
            // the view model, needs edit permission.
            if (!ViewModelBase.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
                return;
            // Each branch clears the panel first, so only one editor is shown at a time; a new
            // editor instance sharing the same view model is made on each call.
            if (tabControl.SelectedIndex == 0)
            {
                LayoutRootContent.Children.Clear();
                FrmDoctorsScheduling frmDoctorsScheduling = new FrmDoctorsScheduling();
                frmDoctorsScheduling.DataContext = _schedulingViewModel;
                LayoutRootContent.Children.Add(frmDoctorsScheduling);
            }
            else if (tabControl.SelectedIndex == 1)
            {
                LayoutRootContent.Children.Clear();
                DoctorsWeekDayScheduling dWeekDayScheduling = new DoctorsWeekDayScheduling();
                dWeekDayScheduling.DataContext = _schedulingViewModel;
                LayoutRootContent.Children.Add(dWeekDayScheduling);
            }
            else if (tabControl.SelectedIndex == 2)
            {
                LayoutRootContent.Children.Clear();
                NursesScheduling frmNursesScheduling = new NursesScheduling();
                frmNursesScheduling.DataContext = _schedulingViewModel;
                LayoutRootContent.Children.Add(frmNursesScheduling);
            }
        }

        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            // Runs on every layout pass, so the panel hides itself as soon as an editor removes
            // itself from it. Hidden still keeps the panel's layout space.
            if (LayoutRootContent.Children.Count > 0)
            {
                LayoutRootContent.Visibility = Visibility.Visible;
            }
            else
            {
                LayoutRootContent.Visibility = Visibility.Hidden;
            }
        }

        private void MIDele_Click(object sender, RoutedEventArgs e)
        {
            // Each menu handler passes the menu item's Tag unchanged, so the command receives the
            // item bound in the XAML.
            MenuItem sdr = sender as MenuItem;
            _schedulingViewModel.DeleteScheduleCommand.Execute(sdr.Tag);
        }

        private void MIStopDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sdr = sender as MenuItem;
            _schedulingViewModel.StopOuScheduleCommand.Execute(sdr.Tag);
        }

        private void MIReStDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sdr = sender as MenuItem;
            _schedulingViewModel.ReStartOuScheduleCommand.Execute(sdr.Tag);
        }

        private void MIModSch_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sdr = sender as MenuItem;
            _schedulingViewModel.ModifyScheduleCommand.Execute(sdr.Tag);
        }

        private void MIAdd_Click(object sender, RoutedEventArgs e)
        {
            if (!(ViewModelBase.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑")))
                return;
            MenuItem sdr = sender as MenuItem;
            // The editor is opened before the add command runs, so the new schedule appears in a
            // freshly shown editor.
            OpenScheduleOudayControl();
            _schedulingViewModel.AddNewScheduleCommand.Execute(sdr.Tag); 
        }

        private void MIDeleWeekDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sdr = sender as MenuItem;
            _schedulingViewModel.DeleteLWeekDaySchedulOfLocationCommand.Execute(sdr.Tag);
        }

        private void MICopy_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sdr = sender as MenuItem;
            // The single-schedule copy and the day copy both use CopyScheduleCommand; only the Tag
            // they pass differs.
            _schedulingViewModel.CopyScheduleCommand.Execute(sdr.Tag);
        }

        private void MICopyDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sdr = sender as MenuItem;
            _schedulingViewModel.CopyScheduleCommand.Execute(sdr.Tag);
        }

        /// <summary>
        /// 周排班：复制的排班粘贴到该列的星期几
        /// </summary>
        private void MIPaste_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sdr = sender as MenuItem;
            _schedulingViewModel.PasteScheduleCommand.Execute(sdr.Tag);
        }

        private void lbWeekDaySchedule_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            object sdr = (sender as ListBox).Tag;
            // The list's Tag must hold text that parses as an int; for example, a Tag of "3"
            // passes 3, while a null or non-numeric Tag throws.
            _schedulingViewModel.GetSelecteLocationSchedule(int.Parse(sdr.ToString()));
        }

        private void wcSchedule_AddClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            OpenScheduleOudayControl();
            // The calendar sends the clicked date in NewValue, and Convert.ToDateTime turns it
            // into the DateTime the command expects.
            _schedulingViewModel.AddNewScheduleCommand.Execute(Convert.ToDateTime(e.NewValue)); 
        }

        private void wcSchedule_CopyAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _schedulingViewModel.CopyScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        private void wcSchedule_DeleteAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _schedulingViewModel.DeleteScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        private void wcSchedule_PasteClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _schedulingViewModel.PasteScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        private void wcSchedule_MouseMove(object sender, MouseEventArgs e)
        {
            // Moving the mouse over a calendar focuses the calendar of the current tab, 0 for
            // doctors and 2 for nurses; tab 1 has no calendar to focus.
            if (tabControl.SelectedIndex == 0)
            {
                wcDoctorSchedule.Focus();
            }
            else if (tabControl.SelectedIndex == 2)
            {
                wcNurseSchedule.Focus();
            }
        }

        private void wcDoctorSchedule_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Runs before the menu opens so that the view model can update whether pasting is
            // allowed before the menu is shown.
            _schedulingViewModel.CanPasteCommand.Execute(null);
        }

        private void wcAdviserSchedule_AddClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The adviser calendar handlers use their own adviser commands, and none of them opens
            // the editor panel.
            _schedulingViewModel.AddOrModAdvScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        private void wcAdviserSchedule_CopyAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _schedulingViewModel.CopyAdviserScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        private void wcAdviserSchedule_PasteClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _schedulingViewModel.PasteAdviserScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        private void wcAdviserSchedule_DeleteAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _schedulingViewModel.DeleteAdviserScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }
    }
}
