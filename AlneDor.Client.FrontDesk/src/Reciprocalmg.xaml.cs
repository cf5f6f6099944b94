/*
 * Runs a follow-up visit screen whose constructors create a NewReciprocalViewModel and set it as
 * DataContext, while the handlers pass user actions to its commands. The string constructor also
 * flattens the layout and hides the list grid. Closing the tab of a saved record deletes that
 * record after a permission check and a confirmation. Leaving runs a refresh command before the
 * control removes itself from its parent Panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;
using System.ComponentModel;
using System.Drawing.Printing;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Toolkit;

namespace AlneDor.Client.FrontDesk
{
    public partial class Reciprocalmg : UserControl
    {
        private NewReciprocalViewModel _ViewModel;
        //咨询回访
        public Reciprocalmg()
        {
            //得到XAML控件
            InitializeComponent();
            // Returning here keeps the designer from building the view model, so DataContext stays
            // unset in design mode.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            //实例化数据上下文
            _ViewModel = new NewReciprocalViewModel();
            this.DataContext = _ViewModel;
        }
        //未开单病人咨询回访
        public Reciprocalmg(string str)
        {
            // Only the exact, case-sensitive value "OpenNewFollow" runs this body; any other
            // string skips all of it, InitializeComponent included.
            if (str == "OpenNewFollow")
            {
                //得到XAML控件
                InitializeComponent();
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;

                //实例化数据上下文
                _ViewModel = new NewReciprocalViewModel();
                this.DataContext = _ViewModel;
                // Drops the outer margin and rounded corners, sizes the first column to its
                // content with no minimum, gives the second column the remaining width, and hides
                // the list grid.
                gridBackground2.Margin = new Thickness(0);
                borderContent.CornerRadius = new CornerRadius(0);
                border2.CornerRadius = new CornerRadius(0);
                gridConent.ColumnDefinitions[0].Width = GridLength.Auto;
                gridConent.ColumnDefinitions[0].MinWidth = 0;
                gridConent.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                grdList.Visibility = Visibility.Hidden;
            }
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // 保存过回访时刷新首页的今日复诊
            _ViewModel.BtnRefreshTodayReturnVisitClickCommand.Execute(null);
            // The refresh above always runs; the control is only removed when its parent is a
            // Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 打开当前病人的客户服务表
        /// </summary>
        private void BtnVisitService_Click(object sender, RoutedEventArgs e)
        {
            if (_ViewModel.CurrentPatient == null)
            {
                Client.Base.FrmMessageRemind.Show("请先选择病人！");
                return;
            }
            // Replaces whatever LayoutRootContent held with a new service table for the selected
            // patient's ID.
            LayoutRootContent.Children.Clear();
            FrmVisitServiceTable frmVT = new FrmVisitServiceTable(_ViewModel.CurrentPatient.ID);
            LayoutRootContent.Children.Add(frmVT);
        }

        private void tabControl_TabItemClosing(object sender, TabItemCancelEventArgs e)
        {
            // Without the delete right, every tab close is cancelled, whatever the tab holds.
            if (!ViewModelBase.IsCanAccessThisModule("前台咨询", "回访管理", "删除/作废"))
            {
                e.Cancel = true;

                return;
            }
            if (e.TabItem.Content is FollowPatientEx)
            {
                //获取回访记录实体
                FollowPatientEx temp = e.TabItem.Content as FollowPatientEx;

                // Only a saved record (ID above zero) is confirmed and deleted, so a tab whose
                // record has ID 0 closes with no prompt. Tabs with other content also close
                // unchecked.
                if (temp.FollowPatientInfo.ID > 0)
                {

                    bool? messageboxresult = FrmMessageBox.ShowDialog(string.Format("您确定要删除病人【{0}】" + Environment.NewLine + "【{1}】的回访记录？",
                                               temp.FollowPatientInfo.PatientName,
                                               temp.FollowPatientInfo.FollowTime.ToString("yyyy-MM-dd")), "系统提示");
                    // A false or null result cancels the close, so the tab stays open and the
                    // record is kept.
                    if (messageboxresult == true)
                    {
                        _ViewModel.DeleteFollowPatientCommand.Execute(temp.FollowPatientInfo);
                    }
                    else
                        e.Cancel = true;
                }
            }
        }

        private void tabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from the list boxes inside the tabs; checking the
            // source limits this to switches of the tab control itself.
            if (e.Source is System.Windows.Controls.TabControl)
            {
                if (tabPage.SelectedIndex == 0)
                {
                    // Clearing the selection lets the same entry count as a new change when it is
                    // picked again; the HasItems guard skips empty lists.
                    if(lbFollowPatient.HasItems)lbFollowPatient.SelectedIndex = -1;
                }
                else if (tabPage.SelectedIndex == 1)
                {
                    if(lbMedicalRecord.HasItems)lbMedicalRecord.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Raises the wheel event again from the panel as a bubbling MouseWheel so that its
        /// ancestors also receive the scroll. The original event is marked handled, so it scrolls once.
        /// </summary>
        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel vsp = sender as VirtualizingStackPanel;

            MouseWheelEventArgs mwargs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            mwargs.RoutedEvent = UIElement.MouseWheelEvent;
            mwargs.Source = sender;

            e.Handled = true;
            vsp.RaiseEvent(mwargs);
        }
    }
}
