/*
 * The side navigation host. Module buttons place one page in LayoutRootContent, and fixed tool
 * buttons swap a freshly built page into LayoutRootContent2. A layout-update handler collapses the
 * expander when content appears and reopens it when that content empties, with IsCanExpanded
 * carrying state between the two branches. Patient actions read either the current patient of the
 * view model shared through ViewModelManager or the patient record stored in the clicked control's
 * Tag, then open modal dialogs. Hover handlers on three waiting-patient lists scroll them when the
 * pointer enters near the bottom.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.Config;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Framework.Services;
using System.Data.SqlClient;
using AlneDor.Client.FrontDesk;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 侧边菜单区域
    /// </summary>
    public partial class PEindex : UserControl
    {
        /// <summary>
        /// Shared view model also used as DataContext. CurrentPatient on it drives the consultation
        /// and patient-info buttons.
        /// </summary>
        private PEindexViewModel _viewmodel = null;

        /// <summary>
        /// Becomes true when the menu was collapsed because content appeared. It is cleared after
        /// the next pass that sees empty content, so each collapse is matched by at most one
        /// automatic expand.
        /// </summary>
        private bool IsCanExpanded = false; //默认不允许展开

        /// <summary>
        /// 建构函数
        /// </summary>
        public PEindex()
        {
            InitializeComponent();
            _viewmodel = ViewModelManager.Instance.PEindexViewModel;
            this.DataContext = _viewmodel;
        }
        /// <summary>
        /// 当内容区域被赋值时间，响应左边导航菜单自动折叠
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires on every layout pass, so the flag checks below turn each change
            // of content into a single toggle rather than forcing the expander on every pass.
            if (LayoutRootContent.Children.Count == 0)// 当打开多个功能时不折叠
            {
                // Only Hidden is excluded; a Collapsed control still goes through this branch.
                if (this.Visibility != Visibility.Hidden)    //当界面被切换到其他界面时不展开
                {
                    if (IsCanExpanded)
                        this.expander.IsExpanded = true;    //自动展开为真
                    // Reset even when no expand happened, so the next content added can collapse
                    // the menu again.
                    IsCanExpanded = false;
                }
            }
            else
            {
                // Folds once while the content grid is visible; the flag keeps later layout passes
                // from forcing the menu closed again.
                if (LayoutRootContent.Visibility == Visibility.Visible && !IsCanExpanded)
                {
                    this.expander.IsExpanded = false; //自动展开为假
                    IsCanExpanded = true;             //赋允许展开标志
                }
            }
        }

        private void border1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// 显示功能
        /// </summary>
        /// <param name="sender"></param>
        private void DisplayFrmaeworkElement(object sender)
        {
            if (sender is FrameworkElement)
            {
                FrameworkElement fe = sender as FrameworkElement;
                // Only senders whose DataContext is a module/import-list pair are handled; any
                // other DataContext leaves the area empty without a message.
                if (fe.DataContext is KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)
                {
                    DisplayModule dm = ((KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)fe.DataContext).Key;
                    // The page is looked up by the module's EntityName; a null result is reported
                    // to the user instead of being added.
                    FrameworkElement frameEle = RoleModuleTreeHelper.SelectFrameworkElement(dm.EntityName);
                    if (frameEle != null)
                    {
                        // Menu id and help address are copied into the page's view model before it
                        // is shown, and only when that view model derives from ViewModelBase.
                        if ((frameEle.DataContext is ViewModelBase))
                        {
                            (frameEle.DataContext as ViewModelBase).MenuId = dm.MenuId;
                            (frameEle.DataContext as ViewModelBase).HelpAddress = dm.HelpAddress;
                        }
                        // Adding a child makes the next layout pass collapse the side menu through
                        // LayoutRootContent_LayoutUpdated.
                        LayoutRootContent.Children.Add(frameEle);
                    }
                    else
                    {
                        FrmMessageRemind.Show("对不起,此页面不存在！", @"系统提示");
                    }
                }
            }
        }
        /// <summary>
        /// 点击模块按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared before the lookup, so a missing page or an exception leaves the area
                // empty rather than showing the previous module.
                LayoutRootContent.Children.Clear();//清空选项    

                DisplayFrmaeworkElement(sender);
            }
            catch (Exception ex)
            {
                AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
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
            // Every tool button follows this clear-then-add pattern. A new page instance is built
            // on each click, so any state held by the previous page is dropped.
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmMyBlog());
        }

        private void btnMyAffairs_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmMyAffairs());
        }

        private void btnMyPatients_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmMyPatients());
        }

        private void btnFrmAppointment_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmAppointment());
        }

        /// <summary>
        /// 信息提示（2013.04.28）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFrmEducationInform_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmEducationInform());
        }

        /// <summary>
        /// 随访提示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFollowPrompt_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmFollowPrompt());
        }

        private void btnFrmConsultation_Click(object sender, RoutedEventArgs e)
        {
            bool isStart = false;
            // Consultation is on only outside debug mode and when the system setting is exactly
            // "1"; any other value disables it.
            if ((!AppSettings.Debug) && (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsEnableConversation") == "1")) isStart = true;
            if (isStart)
            {
                // A patient counts as selected only when PatId renders to non-blank text.
                if ((this._viewmodel.CurrentPatient == null) || (this._viewmodel.CurrentPatient.PatId.ToString().Trim() == string.Empty))
                {
                    FrmMessageRemind.Show("请先选择病人！");
                    return;
                }
                else
                {
                    // The chat engine must be active and its outgoing channel present before the
                    // consultation page can be opened.
                    if (!AlneDor.Config.ChatEngine.IsActive || AlneDor.Config.ChatEngine.RapidPassiveEngine.BasicOutter == null)
                    {
                        FrmMessageRemind.Show("系统与远程会诊服务器连接异常！请稍候再试，如不能解决请退出重新登陆！");
                        return;
                    }
                    // This page goes into LayoutRootContent rather than LayoutRootContent2, so it
                    // replaces any open module and triggers the menu collapse.
                    this.LayoutRootContent.Children.Clear();
                    this.LayoutRootContent.Children.Add(new FrmConsultation(this._viewmodel.CurrentPatient.PatId.ToString(), ""));
                }
            }
            else
            {
                FrmMessageRemind.Show("没有启用视频会诊！");
            }
        }

        private void btnFrmPatientQuery_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmPatientQuery());
        }

        /// <summary>
        /// 处方查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFrmPrescriptionQuery_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmPrescriptionQuery());
        }


        /// <summary>
        /// 门诊日志查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFrmOutpatientJournal_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmOutpatientJournal());
        }

        /// <summary>
        /// 病人登记查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFrmWorkSheetQuery_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmWorkSheetQuery());

        }

        /// <summary>
        /// PreviewMouseRightButtonDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lsbAll_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling preview event handled keeps right-button presses from
            // reaching the list box and its items.
            e.Handled = true;
        }

        private void lsbAll_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void rbtnPayReport_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmPayReport());
        }
        /// <summary>
        /// 公卫
        /// </summary>
        private void btnPatInfo_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the consultation check, this accepts any ID of zero or more.
            if ((this._viewmodel.CurrentPatient != null) && this._viewmodel.CurrentPatient.ID >= 0)
            {
                FrmPatientAllInfo_2 item = new FrmPatientAllInfo_2(_viewmodel.CurrentPatient);
                item.ShowDialog();
            }
            else
            {
                FrmMessageRemind.Show(@"请先选择病人！", @"系统提示");
            }
        }

        //当前登录人的本周工作总结（2013.04.28）
        private void btnSummary_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent2.Children.Clear();
            LayoutRootContent2.Children.Add(new FrmMyWeekSummary());
        }


        #region menuItem 单击


        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

            var t = sender as MenuItem;


            // The patient record travels in the menu item's Tag, and the dialog receives whatever
            // the as-cast yields.
            var v = new FrmPatientAllInfo_2(t.Tag as uspHisOuPatientQry);
            v.ShowDialog();
        }



        private void Details_Click(object sender, RoutedEventArgs e)
        {
            var t = sender as Button;
            var v = new FrmPatientAllInfo_2(t.Tag as uspHisOuPatientQry);
            v.ShowDialog();
        }

        //短信
        private void Sendmessages_Click(object sender, RoutedEventArgs e)
        {

        }


        private void SendmessagesToWx_OnClick(object sender, RoutedEventArgs e)
        {

        }

        //电话
        private void Phone_Click(object sender, RoutedEventArgs e)
        {
            var t = sender as Button;
            var o = t.Tag as uspHisOuPatientQry;

            // Both telephone-box checks run before the dialog, so a missing connection is reported
            // ahead of a busy line.
            if (!TelBox.IsWorking)
            {
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", @"提示");
                return;
            }
            if (TelBox.IsBusy)
            {
                FrmMessageRemind.Show("电话机繁忙中，请稍候再拨打！", @"提示");
                return;
            }
            var v = new FrmPhoneAllInfo(o, false);
            v.ShowDialog();
        }





        #endregion

        #region MouseMove 2015-11-26

        private void Expander_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void Expander_MouseMove(object sender, MouseEventArgs e)
        {
        }


        // 返回视觉树
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first search that checks each child before descending into it. If child 0
            // holds a ScrollViewer as a grandchild and child 1 is itself one, the grandchild is
            // returned. The result is null when no descendant matches.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                    return (T)child;
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }


        //鼠标滚动
        private void TodPat_MouseEnter(object sender, MouseEventArgs e)
        {
            var sv = FindVisualChild<ScrollViewer>(WaitPatientItemsControl);
            // The pointer position is taken relative to the list, so Y is measured from the list's
            // top edge.
            var pos = e.GetPosition(WaitPatientItemsControl).Y;
            var height = WaitPatientItemsControl.MaxHeight;
            // The comparison uses MaxHeight, not the rendered height. With MaxHeight 400, entering
            // at Y 360 (above 350) scrolls two lines, while Y 300 does nothing. MouseEnter fires
            // once per entry, so the pointer must leave and re-enter to scroll further.
            if (pos > height - 50)
            {
                sv.LineDown();
                sv.LineDown();
            }


        }
        private void OldPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same bottom-edge scrolling as TodPat_MouseEnter, applied to the second waiting list.
            var sv = FindVisualChild<ScrollViewer>(WaitPatientItemsControl2);
            var pos = e.GetPosition(WaitPatientItemsControl2).Y;
            var height = WaitPatientItemsControl2.MaxHeight;
            if (pos > height - 50)
            {
                sv.LineDown();
                sv.LineDown();
            }
        }

        private void SeaPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same bottom-edge scrolling, applied to the third waiting list.
            var sv = FindVisualChild<ScrollViewer>(WaitPatientItemsControl3);
            var pos = e.GetPosition(WaitPatientItemsControl3).Y;
            var height = WaitPatientItemsControl3.MaxHeight;
            if (pos > height - 50)
            {
                sv.LineDown();
                sv.LineDown();
            }
        }




        #endregion



        /// <summary>
        /// 打开收费弹框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenCharge_OnClick(object sender, RoutedEventArgs e)
        {
            // A sender that is not a Button, or a Tag that holds no patient record, ends the
            // handler silently.
            var b = sender as Button;
            if (b == null) return;

            var entity = b.Tag as uspHisOuPatientQry;
            if (entity == null) return;

            // Status 3 stops the handler with a message before anything else happens.
            if (entity.PatientStatus == 3)//已收费
            {

                //已收费无法打开收费弹窗

                FrmMessageRemind.Show("已收费的病人不能在收费！", @"提示");
                return;
            }


        }
    }
}
