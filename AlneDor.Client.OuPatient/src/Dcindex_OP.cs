/*
 * Code-behind for the outpatient work home page: it swaps child pages into two panel hosts in
 * response to button and radio-button clicks, and opens patient dialogs from list items.
 * LayoutRootContent holds module pages, and its child count drives whether the patient expander is
 * open or closed through LayoutUpdated. LayoutRootContent2 holds the 我的/查询 pages, and each click
 * clears it before adding a new page instance, so only one page shows there at a time. Patient
 * context comes from the shared view model's CurrentPatient or from the Tag of the clicked list
 * button. The telephone, consultation and charge actions check external state before acting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.FrontDesk;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 门诊工作首页
    /// </summary>
    public partial class Dcindex : UserControl
    {

        #region 元素
        // 当前类中实例化当前DcindexViewModel类
        DcindexViewModel _viewmodel = null;

        /// <summary>
        /// 是否展开
        /// </summary>
        private bool IsCanExpanded = false;

        #endregion

        /// <summary>
        /// 构造方法
        /// </summary>
        public Dcindex()
        {
            // The markup must be loaded before DataContext is set, so the bindings in it resolve
            // against the view model.
            InitializeComponent();
            // The view model is taken from ViewModelManager.Instance rather than created here, and
            // every CurrentPatient read in the handlers below goes through it.
            _viewmodel = AlneDor.ViewModel.FrontDesk.ViewModelManager.Instance.DcindexViewModel;
            this.DataContext = _viewmodel;

        }

        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            // 菜单展开收缩
            if (this.LayoutRootContent.Children.Count == 0)
            {
                // With no page hosted, the expander is reopened only if this handler collapsed it
                // earlier, which is what the flag records. Collapsed passes this test as well as
                // Visible; only Hidden skips it.
                if(this.Visibility != Visibility.Hidden)
                { 
                    if(IsCanExpanded)
                        expander.IsExpanded = true;
                    // Resetting the flag lets the next page that is added collapse the expander
                    // again.
                    IsCanExpanded = false;
                }
            }
            else
            {
                // LayoutUpdated fires on every layout pass. With this guard and the flag, the
                // expander is collapsed once, while content is present and the area is Visible.
                // Otherwise the user could never reopen it by hand.
                if (this.LayoutRootContent.Visibility == Visibility.Visible && !IsCanExpanded)
                {
                    expander.IsExpanded = false;
                    IsCanExpanded = true;
                }
            }
        }

        // 元素--门诊操作 begin
        private void border1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        // 元素--门诊操作 end

        // 方法--门诊操作
        private void DisplayFrmaeworkElement(Object sender)
        {
            // 门诊操作
            if (sender is FrameworkElement)
            {
                FrameworkElement control = sender as FrameworkElement;
                // The radio button's DataContext is expected to be one entry of a
                // module-to-import-list dictionary. Any other context does nothing.
                if (control.DataContext is KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)
                {
                    KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>> displayEntity = (KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)control.DataContext;
                    DisplayModule module = displayEntity.Key;
                    // EntityName is overwritten with a fixed name before the lookup, so every
                    // module entry requests the same page from RoleModuleTreeHelper.
                    module.EntityName = "FrmElectRecords";
                    FrameworkElement frameworkElement = RoleModuleTreeHelper.SelectFrameworkElement(module.EntityName);
                    if (frameworkElement != null)
                    {
                        // Menu id and help address are copied only when the page's DataContext
                        // derives from ViewModelBase. Other pages are hosted without them.
                        if (frameworkElement.DataContext is ViewModelBase)
                        {
                            (frameworkElement.DataContext as ViewModelBase).MenuId = module.MenuId;
                            (frameworkElement.DataContext as ViewModelBase).HelpAddress = module.HelpAddress;
                        }
                        this.LayoutRootContent.Children.Add(frameworkElement);
                    }
                    else
                    {
                        // LayoutRootContent was already cleared by the caller, so it stays empty
                        // here and the next layout pass can reopen the expander.
                        FrmMessageRemind.Show("对不起,此页面不存在！", "系统提示");
                    }
                }
            }
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing first keeps at most one module page hosted. The lookup result then
                // decides whether anything replaces it.
                this.LayoutRootContent.Children.Clear();
                this.DisplayFrmaeworkElement(sender);
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or hosting is shown in the error dialog rather
                // than propagated to WPF.
                FrmShowError.Show(ex);
            }
            finally
            {
            }
        }

        private void lsbAll_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnMyBlog_Click(object sender, RoutedEventArgs e)
        {
            // Each 我的/查询 button follows this pattern: clear the secondary host, then add a freshly
            // constructed page. A page's state is therefore not kept between clicks.
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmMyBlog());
        }

        private void btnMyAffairs_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmMyAffairs());
        }

        private void btnMyPatients_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmMyPatients());
        }

        private void btnFrmAppointment_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmAppointment());
        }

        private void btnFrmEducationInform_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmEducationInform());
        }

        private void btnFollowPrompt_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmFollowPrompt());
        }

        private void btnFrmConsultation_Click(object sender, RoutedEventArgs e)
        {
            // 会诊服务器激活标记
            bool IsEnableTelemedicine = false;
            // In Debug mode the setting is never read, so the flag stays false and the "not
            // enabled" message is shown.
            if (!AlneDor.Framework.Services.AppSettings.Debug)
            {
                // Only the exact string "1" enables consultation. Any other value, including an
                // empty one, leaves the flag false.
                if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsEnableConversation") == "1")//1 可启用会话、0禁用
                {
                    IsEnableTelemedicine = true;
                }
            }
            if (IsEnableTelemedicine)
            {
                // PatId is turned into a string and trimmed, so a patient whose id text is blank
                // is treated the same as no patient.
                if (_viewmodel.CurrentPatient == null || _viewmodel.CurrentPatient.PatId.ToString().Trim() == string.Empty)
                {
                    FrmMessageRemind.Show("请先选择病人！");
                    return;
                }
                // 会诊服务器可用判断
                else if (!ChatEngine.IsActive || ChatEngine.RapidPassiveEngine.BasicOutter == null)
                {
                    FrmMessageRemind.Show("系统与远程会诊服务器连接异常！请稍候再试，如不能解决请退出重新登陆！");
                    return;
                }

                // The consultation page goes into LayoutRootContent, not LayoutRootContent2. This
                // makes LayoutRootContent_LayoutUpdated collapse the patient expander. A 我的/查询
                // page over it (LayoutRootContent2, on white) is taken away so the page shows.
                this.LayoutRootContent2.Children.Clear();
                this.LayoutRootContent.Children.Clear();
                // 执行会诊数据
                this.LayoutRootContent.Children.Add(new FrmConsultation(_viewmodel.CurrentPatient.PatId.ToString(), ""));

            }
            else
            {
                // Reached both when the setting is off and when running in Debug.
                FrmMessageRemind.Show("没有启用视频会诊！");
            }
        }

        private void btnFrmPatientQuery_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmPatientQuery());
        }

        private void btnFrmPrescriptionQuery_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmPrescriptionQuery());
        }

        private void btnFrmOutpatientJournal_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmOutpatientJournal());
        }

        private void btnFrmWorkSheetQuery_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmPhysicalQuery());
        }
        private void lsbAll_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void lsbAll_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void rbtnPayReport_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmPayReport());
        }


        private void btnPatInfo_Click(object sender, RoutedEventArgs e)
        {
            // An ID of 0 passes this test. Only a missing patient or a negative ID is refused.
            if (_viewmodel.CurrentPatient != null && _viewmodel.CurrentPatient.ID >= 0)
            {
                FrmPatientAllInfo_2 fm = new FrmPatientAllInfo_2(_viewmodel.CurrentPatient);
                // ShowDialog blocks this handler until the patient info window closes.
                fm.ShowDialog();
            }
            else
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
            }
        }

        private void btnSummary_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmMyWeekSummary());
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            // The MenuItem's Tag carries the patient row. If it is not a uspHisOuPatientQry, the
            // `as` cast yields null and that null is what the dialog receives.
            FrmPatientAllInfo_2 fm = new FrmPatientAllInfo_2(menu.Tag as uspHisOuPatientQry);
            fm.ShowDialog();
        }

        private void Details_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // Same pattern as the context menu, with the patient row taken from the button's Tag.
            FrmPatientAllInfo_2 fm = new FrmPatientAllInfo_2(bt.Tag as uspHisOuPatientQry);
            fm.ShowDialog();
        }

        private void Sendmessages_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void SendmessagesToWx_OnClick(object sender, RoutedEventArgs e)
        {
           
        }

        private void Phone_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            // The patient row is read from Tag before the device checks, but it is only used when
            // a dialog is opened.
            uspHisOuPatientQry patient = bt.Tag as uspHisOuPatientQry;
            //此时弹出电话机界面窗口
            if (!TelBox.IsWorking)
            {
                // The device must be working and not busy. Each failed check shows its own message
                // and opens no dialog.
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
            }
            else
            {
                if (!TelBox.IsBusy)
                {
                    FrmPhoneAllInfo fm = new FrmPhoneAllInfo(patient, false);
                    fm.ShowDialog();
                }
                else
                    FrmMessageRemind.Show("电话机繁忙中，请稍候再拨打！", "提示");
            }
            
        }

        private void Expander_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void Expander_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree. Each child is tested before its own
        /// subtree, so the first match in that order is returned, and null if the subtree holds
        /// none.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(obj);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                    return (T)child;
                else
                {
                    T grandChild = FindVisualChild<T>(child);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }

        private void TodPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering an item near the bottom of the list scrolls it down two lines. For example,
            // with MaxHeight 300, any pointer Y above 250 relative to the items control triggers
            // it.
            var scrollViewer = FindVisualChild<ScrollViewer>(this.WaitPatientItemsControl);
            var p = e.GetPosition(this.WaitPatientItemsControl);
            // MaxHeight is used instead of ActualHeight. If it is left at its default of positive
            // infinity, the comparison is never true and no scrolling happens.
            var height = this.WaitPatientItemsControl.MaxHeight;
            if (p.Y > height-50)
            {               
                // Two LineDown calls per entry move the view by two lines each time the pointer
                // enters an item in the bottom band.
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }
        private void OldPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same hover-to-scroll behaviour for the second waiting list.
            var scrollViewer = FindVisualChild<ScrollViewer>(this.WaitPatientItemsControl2);
            var p = e.GetPosition(this.WaitPatientItemsControl2);
            var height = this.WaitPatientItemsControl2.MaxHeight;
            if (p.Y > height - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }
        private void SeaPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same hover-to-scroll behaviour for the third waiting list.
            var scrollViewer = FindVisualChild<ScrollViewer>(this.WaitPatientItemsControl3);
            var p = e.GetPosition(this.WaitPatientItemsControl3);
            var height = this.WaitPatientItemsControl3.MaxHeight;
            if (p.Y > height - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }

        /// <summary>
        /// 收费
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenCharge_OnClick(object sender, RoutedEventArgs e)
        {
            // The handler returns silently when the sender is not a Button or its Tag holds no
            // patient row.
            var btn = sender as Button;
            if(btn==null)return;
            var patient = btn.Tag as uspHisOuPatientQry;
            if (patient == null) return;
            //判断病人是否已经收费
            if (patient.PatientStatus == 3)
            {
                FrmMessageRemind.Show("已收费的病人不能在收费！","提示");
                return;
            }
        }

        private void btnFrmPhysicalTestQuery_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same clear-then-add pattern as the other secondary-host buttons.
            this.LayoutRootContent2.Children.Clear();
            this.LayoutRootContent2.Children.Add(new FrmPhysiTestQuery());
        }
    }
}
