/*
 * Drives the outpatient scheduling screen: doctor, weekday and nurse schedules on tabs, plus an
 * adviser calendar. A single SchedulingViewModel is the data context for the screen and for every
 * editor it opens. Context-menu items and calendar buttons forward their Tag or clicked date to
 * view-model commands. Editors appear one at a time in LayoutRootContent, chosen by the selected
 * tab, and that overlay is shown only while it has children. The view model can also open editors
 * through two delegates assigned in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Toolkit;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 门诊排班
    /// </summary>
    public partial class Scheduling : UserControl
    {
        #region 属性

        /// <summary>
        /// Created once in the constructor and handed as the data context to each editor, so the
        /// editors and this screen work on the same state.
        /// </summary>
        private SchedulingViewModel _viewModel = null;
        #endregion

        #region 构造函数

        public Scheduling()
        {
            _viewModel = new SchedulingViewModel();
            // The data context is set before InitializeComponent, so XAML bindings resolve against
            // the view model as soon as the elements are created.
            this.DataContext = _viewModel;
            InitializeComponent();
            // These delegates let the view model open the editors through this control's methods.
            _viewModel.OpenScheduleOuDayControl = OpenScheduleOudayControl;
            _viewModel.OpenAdviserScheduleControl = OpenAdviserScheduling;
        }
        #endregion
        /// <summary>
        /// 修改框点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRevise_Click(object sender, RoutedEventArgs e)
        {
            // Denied users see a message and neither the editor nor the command runs.
            if (!_viewModel.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // The editor is placed before the command runs; AddNewScheduleCommand gets null
            // because no date or record comes with this button.
            OpenScheduleOudayControl();
            _viewModel.AddNewScheduleCommand.Execute(null);
        }
        /// <summary>
        /// 打开咨询师排班控件
        /// </summary>
        private void OpenAdviserScheduling()
        {
            // Clearing first keeps at most one editor in the content area.
            LayoutRootContent.Children.Clear();
            AdviserScheduling frm = new AdviserScheduling();
            frm.DataContext = _viewModel;
            LayoutRootContent.Children.Add(frm);
        }
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // The control removes itself only when its direct parent is a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 打开排班控件
        /// </summary>
        private void OpenScheduleOudayControl()
        {
            // Checked here as well because the view model can call this method through its
            // delegate, bypassing the button handlers' checks.
            if (!_viewModel.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            // Tab 0 opens the doctor editor, tab 1 the weekday editor and tab 2 the nurse editor;
            // any other index opens nothing, though callers still run their command afterwards.
            if (this.tabControl.SelectedIndex == 0)
            {
                LayoutRootContent.Children.Clear();
                FrmDoctorsScheduling scheduling = new FrmDoctorsScheduling();
                scheduling.DataContext = _viewModel;
                LayoutRootContent.Children.Add(scheduling);
            }
            else if (this.tabControl.SelectedIndex == 1)
            {
                LayoutRootContent.Children.Clear();
                DoctorsWeekDayScheduling weekScheduling = new DoctorsWeekDayScheduling();
                weekScheduling.DataContext = _viewModel;
                LayoutRootContent.Children.Add(weekScheduling);
            }
            else if (this.tabControl.SelectedIndex == 2)
            {
                LayoutRootContent.Children.Clear();
                NursesScheduling nursesScheduling = new NursesScheduling();
                nursesScheduling.DataContext = _viewModel;
                LayoutRootContent.Children.Add(nursesScheduling);
            }
        }
        /// <summary>
        /// 更新LayoutRootContent的可见性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires after each layout pass, so visibility keeps following the child
            // count: one editor shows the overlay and an empty area hides it.
            if (LayoutRootContent.Children.Count > 0)
            {
                LayoutRootContent.Visibility = Visibility.Visible;
            }
            else
            {
                LayoutRootContent.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 菜单1，删除记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MIDele_Click(object sender, RoutedEventArgs e)
        {
            // The item's Tag is passed through unchanged; what it holds comes from the XAML menu
            // binding.
            MenuItem item = sender as MenuItem;
            _viewModel.DeleteScheduleCommand.Execute(item.Tag);
        }
        /// <summary>
        /// 菜单2，停诊
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MIStopDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            _viewModel.StopOuScheduleCommand.Execute(item.Tag);
        }
        /// <summary>
        /// 菜单3，重启
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MIReStDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            _viewModel.ReStartOuScheduleCommand.Execute(item.Tag);
        }
        /// <summary>
        /// 菜单4，修改排班
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MIModSch_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            _viewModel.ModifyScheduleCommand.Execute(item.Tag);
        }
        /// <summary>
        /// 菜单5，加号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MIAdd_Click(object sender, RoutedEventArgs e)
        {
            // The permission check comes before the editor opens, so a denied user gets no editor
            // and no new entry.
            if (!_viewModel.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            MenuItem item = sender as MenuItem;
            OpenScheduleOudayControl();
            // Unlike the toolbar button, the add command receives the menu item's Tag rather than
            // null.
            _viewModel.AddNewScheduleCommand.Execute(item.Tag);
        }
        /// <summary>
        /// 菜单6，删除按周按日排班的记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MIDeleWeekDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // Deletes weekday-mode schedule records; the Tag identifies them.
            _viewModel.DeleteLWeekDaySchedulOfLocationCommand.Execute(item.Tag);
        }

        /// <summary>
        /// 菜单7，复制全部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MICopy_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // Both copy menu items run the same command, so the Tag alone decides what gets
            // copied.
            _viewModel.CopyScheduleCommand.Execute(item.Tag);
        }
        /// <summary>
        /// 菜单8，复制一天排班记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MICopyDay_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // Same command as copy-all; the Tag alone decides what gets copied.
            _viewModel.CopyScheduleCommand.Execute(item.Tag);
        }

        /// <summary>
        /// 按诊区周日专科模式排班切换的鼠标点击事件选择中上下文菜单的状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbWeekDaySchedule_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The list box's Tag must format as an integer: a null Tag throws when ToString is
            // called and non-numeric text makes int.Parse throw.
            object wDaySchDY = (sender as ListBox).Tag;
            // Because this runs in the tunnelling preview phase, the selected location's schedule
            // loads before the list box handles the click or opens its menu.
            _viewModel.GetSelecteLocationSchedule(int.Parse(wDaySchDY.ToString()));
        }

        /// <summary>
        /// 工作日历控件，按一定事件中的添加按钮触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wcSchedule_AddClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Convert.ToDateTime turns the clicked day into a date, so the new entry defaults to
            // that day; a null value would give DateTime.MinValue.
            OpenScheduleOudayControl();
            _viewModel.AddNewScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        private void wcSchedule_CopyAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // These calendar actions run without a permission check and pass only the clicked
            // date.
            _viewModel.CopyScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }
        private void wcSchedule_DeleteAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.DeleteScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }
        private void wcSchedule_PasteClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.PasteScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }

        /// <summary>
        /// 鼠标滑动时激活此控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wcSchedule_MouseMove(object sender, MouseEventArgs e)
        {
            // Focus goes to the calendar under the mouse, doctors on tab 0 and nurses on tab 2, so
            // keyboard and menu actions target it; other tabs change no focus.
            if (this.tabControl.SelectedIndex == 0)
                this.wcDoctorSchedule.Focus();
            else if (this.tabControl.SelectedIndex == 2)
                this.wcNurseSchedule.Focus();
        }
        /// <summary>
        /// 判断是否能粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wcDoctorSchedule_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Runs as the context menu opens, so the paste entry's state is refreshed before the
            // menu appears.
            _viewModel.CanPasteCommand.Execute(null);//允许上下文菜单弹出时判断是否能粘贴
        }
        /// <summary>
        /// 咨询师工作日历-增加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wcAdviserSchedule_AddClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Adviser adds go straight to the command with the clicked date; no editor is opened
            // and no permission check is made here.
            _viewModel.AddOrModAdvScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }
        /// <summary>
        /// 咨询师工作日历-全部复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wcAdviserSchedule_CopyAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Copies the adviser schedule for the clicked date.
            _viewModel.CopyAdviserScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }
        /// <summary>
        /// 咨询师工作日历-粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wcAdviserSchedule_PasteClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Pastes the copied adviser schedule onto the clicked date.
            _viewModel.PasteAdviserScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }
        /// <summary>
        /// 咨询师工作日历-删除全部
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wcAdviserSchedule_DeleteAllClick(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Deletes every adviser schedule entry for the clicked date.
            _viewModel.DeleteAdviserScheduleCommand.Execute(Convert.ToDateTime(e.NewValue));
        }
    }
}
