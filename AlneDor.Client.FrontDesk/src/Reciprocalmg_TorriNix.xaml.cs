/*
 * Runs a follow-up visit screen bound to a NewReciprocalViewModel_TorriNix, created by either
 * constructor and set as DataContext. The string constructor also flattens the layout and hides
 * the list grid. The handlers here cover leaving the screen, clearing list selections when tabs
 * switch, and passing wheel scrolls up to ancestors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.ComponentModel;
using System.Drawing.Printing;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Toolkit;

namespace AlneDor.Client.FrontDesk
{
    public partial class Reciprocalmg_TorriNix : UserControl
    {
        private NewReciprocalViewModel_TorriNix _ViewModel;
        //咨询回访
        public Reciprocalmg_TorriNix()
        {
            //得到XAML控件
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            //实例化数据上下文
            _ViewModel = new NewReciprocalViewModel_TorriNix();
            this.DataContext = _ViewModel;
        }
        //未开单病人咨询回访
        public Reciprocalmg_TorriNix(string str)
        {
            // Only the exact string "OpenNewFollow" runs this body; any other value skips it,
            // InitializeComponent included.
            if (str == "OpenNewFollow")
            {
                //得到XAML控件
                InitializeComponent();
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;

                //实例化数据上下文
                _ViewModel = new NewReciprocalViewModel_TorriNix();
                this.DataContext = _ViewModel;
                // Zeroes margin and corner radii, sizes the first column to its content, stretches
                // the second over the rest, and hides the list grid.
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
            // The refresh command runs first in every case; the control removes itself only when
            // its parent is a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void tabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles from the lists inside the tabs, so only events raised
            // by the tab control are handled.
            if (e.Source is System.Windows.Controls.TabControl)
            {
                if (tabPage.SelectedIndex == 0)
                {
                    // Resets the list selection so that the same entry can be picked again as a
                    // fresh change; empty lists are skipped.
                    if (lstFollowPatient.HasItems) lstFollowPatient.SelectedIndex = -1;
                }
                else if (tabPage.SelectedIndex == 1)
                {
                    if (lstMedicalRecord.HasItems) lstMedicalRecord.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Stops the panel from consuming the wheel by marking the preview handled and raising a
        /// bubbling MouseWheel with the same delta from the panel.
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
