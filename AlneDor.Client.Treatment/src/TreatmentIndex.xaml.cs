/*
 * Runs the outpatient home page. It binds to the shared TreatmentIndexViewModel from
 * ViewModelManager and loads module pages into LayoutRootContent, looking them up through
 * RoleModuleTreeHelper. A LayoutUpdated handler collapses the patient expander while a page is
 * shown and reopens it once the area empties. Patient detail windows are built by reflection from
 * a cached menu entry's Code. Three waiting lists scroll when the pointer nears their bottom edge,
 * and video consultation first checks a system setting and the chat engine's connection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.FrontDesk;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 门诊病人首页
    /// </summary>
    public partial class TreatmentIndex : UserControl
    {        
        /// <summary>
        /// Shared instance, so CurrentPatient read by the button handlers is whatever the view
        /// model currently holds.
        /// </summary>
        TreatmentIndexViewModel _viewmodel = null;

        /// <summary>
        /// 是否能扩展
        /// </summary>
        private bool IsCanExpanded = false;

        public TreatmentIndex()
        {
            InitializeComponent();

            _viewmodel = ViewModelManager.Instance.FrmTreatmentIndexViewModel;

            this.DataContext = _viewmodel;
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so IsCanExpanded limits each expander
        /// change to one per transition; without it every pass would force IsExpanded to false and
        /// the user could never reopen the list.
        /// </summary>
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            if (this.LayoutRootContent.Children.Count == 0)
            {
                // While the control is hidden the flag is left set, so the reopen happens on the
                // first pass after it is shown again.
                if (this.Visibility != Visibility.Hidden)
                {
                    if (IsCanExpanded)
                        this.expander.IsExpanded = true;
                    IsCanExpanded = false;
                }
            }
            else if (this.LayoutRootContent.Visibility == Visibility.Visible && !IsCanExpanded)
            {
                // A page is showing, so the patient list collapses once and remembers to reopen once
                // the content area empties again.
                this.expander.IsExpanded = false;
                IsCanExpanded = true;
            }
        }

        private void border1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Does nothing unless the sender's DataContext is a KeyValuePair of DisplayModule and its
        /// import list, as the module buttons bind.
        /// </summary>
        private void DisplayFrmaeworkElement(object sender)
        {
            if (sender is FrameworkElement)
            {
                FrameworkElement ee = sender as FrameworkElement;
                if (ee.DataContext is KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)
                {
                    DisplayModule dm = ((KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)ee.DataContext).Key;
                    // The key's EntityName is overwritten before lookup, so whichever module was
                    // clicked, the page resolved is the one registered as "FrmElectRecords"; the
                    // change stays on the bound DisplayModule object.
                    dm.EntityName = "FrmElectRecords";
                    
                    FrameworkElement frame = RoleModuleTreeHelper.SelectFrameworkElement(dm.EntityName);
                    if (frame != null)
                    {
                        // Passes the clicking module's menu id and help address to the page's view
                        // model.
                        if (frame.DataContext is ViewModelBase)
                        {
                            (frame.DataContext as ViewModelBase).MenuId = dm.MenuId;
                            (frame.DataContext as ViewModelBase).HelpAddress = dm.HelpAddress;
                        }
                        this.LayoutRootContent.Children.Add(frame);
                    }
                    else
                    {
                        FrmMessageRemind.Show("对不起,此页面不存在！", "系统提示");
                    }
                }
            }
        }
   
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing first keeps at most one page in the content area; any exception from
                // lookup or page creation is shown through FrmShowError rather than leaving the
                // handler.
                this.LayoutRootContent.Children.Clear();
                DisplayFrmaeworkElement(sender);
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
            }            
        }

        #region 视频会诊

        private void btnFrmConsultation_Click(object sender, RoutedEventArgs e)
        {
            // Debug mode always disables consultation; otherwise the setting must be exactly "1".
            Boolean IsEnableConversation = false;
            if (!AppSettings.Debug && Utils.GetSystemSettingEx("IsEnableConversation") == "1")
                IsEnableConversation = true;
            if (!IsEnableConversation)
            {
                FrmMessageRemind.Show("没有启用视频会诊！");
                return;
            }

            // PatId is turned into text and trimmed, so a blank id counts as no patient selected.
            if (_viewmodel.CurrentPatient == null || _viewmodel.CurrentPatient.PatId.ToString().Trim() == string.Empty)
            {
                FrmMessageRemind.Show("请先选择病人！");
            }
            else
            {
                // Both an active engine and a present BasicOutter are required before going on.
                if (ChatEngine.IsActive == false || ChatEngine.RapidPassiveEngine.BasicOutter == null)
                {
                    FrmMessageRemind.Show("系统与远程会诊服务器连接异常！请稍候再试，如不能解决请退出重新登陆！");                    
                    return;
                }
                else
                {
                    // When every check passes, this handler only empties the content area.
                    this.LayoutRootContent.Children.Clear();
                }                   
            }           
        }

        #endregion

        /// <summary>
        /// 病人查询
        /// </summary>
        private void btnFrmPatientQuery_Click(object sender, RoutedEventArgs e)
        {
            // Each click replaces whatever is in the second content area with a fresh
            // FrmPatientQuery.
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmPatientQuery());
        }       

        /// <summary>
        /// Handling the tunneling right-button press stops it from reaching the items inside the
        /// list.
        /// </summary>
        private void lsbAll_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void lsbAll_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void btnPatInfo_Click(object sender, RoutedEventArgs e)
        {
            // A negative ID counts as no patient; zero is accepted.
            if (_viewmodel.CurrentPatient != null && !(_viewmodel.CurrentPatient.ID < 0))
            {
                // The detail window type is found from the cached active menu named "客人详情": its
                // Code is the class name inside the AlneDor.Client.OuPatient assembly. If no such
                // menu exists, FirstOrDefault gives null and the Code access throws.
                GblSystemMenu gblSystemMenu = UtilsLocCache.GetCache<GblSystemMenu>(t => t.Name == "客人详情" && t.IsActive).FirstOrDefault();
                // The assembly is loaded by name and the window is built through a constructor
                // taking the patient, then shown modally.
                Window wd = (Window)Activator.CreateInstance(AppDomain.CurrentDomain.Load("AlneDor.Client.OuPatient").GetType("AlneDor.Client.OuPatient." + gblSystemMenu.Code), _viewmodel.CurrentPatient);
                wd.ShowDialog();
            }
            else
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem curMenu = sender as MenuItem;
            GblSystemMenu gblSystemMenu = UtilsLocCache.GetCache<GblSystemMenu>(t => t.Name == "客人详情" && t.IsActive).FirstOrDefault();
            // Same reflective lookup as the patient-info button, but the patient comes from the
            // menu item's Tag with no selection check; a Tag of another type is passed on as null.
            Window wd = (Window)Activator.CreateInstance(AppDomain.CurrentDomain.Load("AlneDor.Client.OuPatient").GetType("AlneDor.Client.OuPatient." + gblSystemMenu.Code), curMenu.Tag as uspHisOuPatientQry);
            wd.ShowDialog();
        }

        /// <summary>
        /// 患者详情按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Details_Click(object sender, RoutedEventArgs e)
        {
            Button buttonobj = sender as Button;
            GblSystemMenu gblSystemMenu = UtilsLocCache.GetCache<GblSystemMenu>(t => t.Name == "客人详情" && t.IsActive).FirstOrDefault();
            // The button's Tag carries the patient row handed to the detail window's constructor.
            Window wd = (Window)Activator.CreateInstance(AppDomain.CurrentDomain.Load("AlneDor.Client.OuPatient").GetType("AlneDor.Client.OuPatient." + gblSystemMenu.Code), buttonobj.Tag as uspHisOuPatientQry);
                wd.ShowDialog();
        }

        private void Expander_MouseUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it and returns the first
        /// descendant of type T, or null if none is found.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject obj)
          where T : DependencyObject
        {
            int numVisuals = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < numVisuals; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        private void TodPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Position is measured against the list's top; items near the bottom edge scroll the
            // list two lines so hidden rows come into view.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(this.WaitPatientItemsControl);
            Double itemsY = e.GetPosition(this.WaitPatientItemsControl).Y;
            Double containerHeight = this.WaitPatientItemsControl.MaxHeight;
            // For example, with MaxHeight 400 an item entered at Y 360 exceeds 350 and scrolls,
            // while Y 340 does not; with an unset (infinite) MaxHeight the test is never true.
            if (itemsY > containerHeight - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }

        private void OldPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same edge scrolling for the second waiting list.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(this.WaitPatientItemsControl2);
            Double itemsY = e.GetPosition(this.WaitPatientItemsControl2).Y;
            Double containerHeight = this.WaitPatientItemsControl2.MaxHeight;
            if (itemsY > containerHeight - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }

        private void SeaPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same edge scrolling for the third waiting list.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(this.WaitPatientItemsControl3);
            Double itemsY = e.GetPosition(this.WaitPatientItemsControl3).Y;
            Double containerHeight = this.WaitPatientItemsControl3.MaxHeight;
            if (itemsY > containerHeight - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();

            }
        }

        /// <summary>
        /// Returns silently unless the sender is a Button whose Tag is a patient row.
        /// </summary>
        private void OpenCharge_OnClick(object sender, RoutedEventArgs e)
        {
            Button obj = sender as Button;
            if (obj == null)
            {
                return;
            }
            uspHisOuPatientQry pat = obj.Tag as uspHisOuPatientQry;
            if (pat == null)
            {
                return;
            }
            // Status 3 is the case this check stops with a message; for any other status the
            // handler takes no further action.
            if (pat.PatientStatus == 3)
            { 
                FrmMessageRemind.Show("已收费的病人不能在收费！", "提示");
                return;
            }
        }        
    }
}
