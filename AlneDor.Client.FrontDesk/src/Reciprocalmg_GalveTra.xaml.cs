/*
 * Runs the same follow-up visit screen on a FollowPatientBaseViewModel. The default constructor
 * takes its view model from ViewModelManager.Instance, while the "OpenNewFollow" constructor
 * builds a new one and flattens the layout. Closing the tab of a saved record deletes it after a
 * permission check and a confirmation. Leaving runs a refresh command before the control removes
 * itself from its parent Panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;
using System.ComponentModel;
using System.Drawing.Printing;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Toolkit;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.FrontDesk
{
    public partial class Reciprocalmg_GalveTra : UserControl
    {
        private FollowPatientBaseViewModel _ViewModel;
        //咨询回访
        public Reciprocalmg_GalveTra()
        {
            //得到XAML控件
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            //实例化数据上下文
            _ViewModel = ViewModelManager.Instance.FollowPatientBaseViewModel;
            this.DataContext = _ViewModel;
        }
        //未开单病人咨询回访
        public Reciprocalmg_GalveTra(string str)
        {
            // Any value other than the exact string "OpenNewFollow" skips the whole body,
            // InitializeComponent included.
            if (str == "OpenNewFollow")
            {
                //得到XAML控件
                InitializeComponent();
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;

                //实例化数据上下文
                _ViewModel = new FollowPatientBaseViewModel();
                this.DataContext = _ViewModel;
                // Removes the margin and corner rounding, lets the first column shrink to its
                // content, gives the rest of the width to the second column, and hides the list
                // grid.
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
            // The refresh command has already run by this point; removal happens only when the
            // parent is a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// As on the other screens, without delete rights no tab can be closed, saved or not.
        /// </summary>
        private void tabControl_TabItemClosing(object sender, TabItemCancelEventArgs e)
        {
            if (!ViewModelBase.IsCanAccessThisModule("前台咨询", "回访管理", "删除/作废"))
            {
                e.Cancel = true;
                return;
            }
            if (e.TabItem.Content is FollowPatientEx)
            {
                //获取回访记录实体
                FollowPatientEx temp = e.TabItem.Content as FollowPatientEx;

                // Only records with an ID above zero are asked about and deleted; unsaved tabs,
                // for example ID 0, close without a prompt.
                if (temp.FollowPatientInfo.ID > 0)
                {

                    bool? messageboxresult = FrmMessageBox.ShowDialog(string.Format("您确定要删除客人【{0}】" + Environment.NewLine + "【{1}】的回访记录？",
                                               temp.FollowPatientInfo.PatientName,
                                               temp.FollowPatientInfo.FollowTime.ToString("yyyy-MM-dd")), "系统提示");
                    // The dialog returns bool?, so both false and null keep the tab and the
                    // record.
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
            // Filters out SelectionChanged events that bubble up from the inner list boxes.
            if (e.Source is System.Windows.Controls.TabControl)
            {
                if (tabPage.SelectedIndex == 0)
                {
                    // Clears the list selection on tab switch so that picking the same item again
                    // raises a change; empty lists are left alone.
                    if(lbFollowPatient.HasItems)lbFollowPatient.SelectedIndex = -1;
                }
                else if (tabPage.SelectedIndex == 1)
                {
                    if(lbMedicalRecord.HasItems)lbMedicalRecord.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Marks the preview event handled and raises a bubbling MouseWheel from the panel with the
        /// same device, timestamp and delta, so ancestors receive the scroll too.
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
