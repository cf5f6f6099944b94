/*
 * Code-behind for a patient query panel that takes its view model from ViewModelManager and makes
 * it the binding context. A by-time checkbox and the selected tab decide which filter controls are
 * shown: time range, sex, age group, visit status and visit type. Clearing the checkbox also
 * resets the age, sex and time filters. Export hands the active tab's grid to the view model, and
 * a wheel handler passes scrolling from a virtualizing panel up to its ancestors.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config.Service;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// FrmPatientQuery.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPatientQuery : UserControl
    {
        public FrmPatientQuery()
        {
            InitializeComponent();
            // The view model is fetched after InitializeComponent so the named controls exist, and
            // bindings resolve against it once DataContext is set.
            vm = ViewModelManager.Instance.FrmPatientQueryViewModel;
            this.DataContext = vm;
       
        }

        FrmPatientQueryViewModel vm;

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The control closes by removing itself from its parent. If the parent is not a Panel,
            // nothing happens.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void tabSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as the combo boxes, so only
            // events whose source is a TabControl are handled.
            if (e.Source is TabControl)
            {
                TabControl tabc = sender as TabControl;
                // Setting IsChecked in code does not raise Click, so the handler is called
                // directly. Because the box was just unchecked, every tab switch collapses the
                // filters and resets the age, sex and time values.
                chkByTime.IsChecked=false;
                if (tabc.SelectedIndex == 0)
                {
                    chkByTime_Click(null, null);
                }
                else if (tabc.SelectedIndex == 1)
                {
                    this.chkByTime_Click(null, null);
                    // The second tab keeps the visit status and visit type filters hidden.
                    this.tbkVisitStatus.Visibility = Visibility.Collapsed;
                    this.tbkVisitType.Visibility = Visibility.Collapsed;
                    this.cbxVisitStatus.Visibility = Visibility.Collapsed;
                    this.lstTbkVisitType.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.chkByTime_Click(null, null);
                }
            }
        }

        private void chkByTime_Click(object sender, RoutedEventArgs e)
        {
            if (this.chkByTime.IsChecked == true)
            {
                // Only the first and third tabs show visit status and visit type.
                // CheckStateVisible leaves those controls to this check.
                if (tabSearch.SelectedIndex == 0 || tabSearch.SelectedIndex == 2)
                {
                    this.tbkVisitStatus.Visibility = Visibility.Visible;
                    this.tbkVisitType.Visibility = Visibility.Visible;
                    this.cbxVisitStatus.Visibility = Visibility.Visible;
                    this.lstTbkVisitType.Visibility = Visibility.Visible;
                }
                CheckStateVisible();
                // The end of the range starts at the server's current time.
                vm.SearchEndSendTime = DBClientService.GetServerTime();
                if (vm.SearchSendTime == DBClientService.GetServerTime()) { vm.SearchSendTime = DBClientService.GetServerTime(); }
             
            }
            else
            {
                CheckStateCollapsed();
                // An age range of 0 to 0, the first sex item and both times set to server time
                // restore the filter defaults.
                vm.SearchStartAge = 0;
                vm.SearchEndAge = 0;
                cbxSex.SelectedIndex = 0;
                vm.SearchEndSendTime = DBClientService.GetServerTime();
                vm.SearchSendTime = DBClientService.GetServerTime();
              
            }

        }
        /// <summary>
        /// This hides all twelve filter controls, including the visit status and visit type
        /// controls that CheckStateVisible never shows.
        /// </summary>
        private void CheckStateCollapsed()
        {
            this.tbkSendTime.Visibility = Visibility.Collapsed;
            this.dpStartTime.Visibility = Visibility.Collapsed;
            this.tbkEndSendTime.Visibility = Visibility.Collapsed;
            this.dpEndTime.Visibility = Visibility.Collapsed;
            this.tbkVisitStatus.Visibility = Visibility.Collapsed;
            this.cbxVisitStatus.Visibility = Visibility.Collapsed;
            this.tbkSex.Visibility = Visibility.Collapsed;
            this.cbxSex.Visibility = Visibility.Collapsed;
            this.tbkAgeGroup.Visibility = Visibility.Collapsed;
            this.spAgeGroup.Visibility = Visibility.Collapsed;
            this.tbkVisitType.Visibility = Visibility.Collapsed;
            this.lstTbkVisitType.Visibility = Visibility.Collapsed;
            
        }
        private void CheckStateVisible()
        {
            this.tbkSendTime.Visibility = Visibility.Visible;
            this.dpStartTime.Visibility = Visibility.Visible;
            this.tbkEndSendTime.Visibility = Visibility.Visible;
            this.dpEndTime.Visibility = Visibility.Visible;
            this.tbkSex.Visibility = Visibility.Visible;
            this.cbxSex.Visibility = Visibility.Visible;
            this.tbkAgeGroup.Visibility = Visibility.Visible;
            this.spAgeGroup.Visibility = Visibility.Visible;
            
        }
        /// <summary>
        /// 导出excel按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // Only the first two tabs have a grid to export. On any other tab the button does
            // nothing.
            if (this.tabSearch.SelectedIndex == 0)
            {
                vm.ExportCommand.Execute(drgQueryVisit);
            }
            else if (this.tabSearch.SelectedIndex == 1)
            {
                vm.ExportCommand.Execute(drgQueryBasic);
            }
        }
        /// <summary>
        /// 使列表可以滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel vStackPanel = sender as VirtualizingStackPanel;
            // The wheel input is re-raised from the panel as a bubbling MouseWheel event so its
            // ancestors receive it. Marking the preview event handled stops the original event's
            // routing.
            MouseWheelEventArgs args = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            args.RoutedEvent = UIElement.MouseWheelEvent;
            args.Source = sender;
            vStackPanel.RaiseEvent(args);
            e.Handled = true;
        }
    }
}
