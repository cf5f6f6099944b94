/*
 * Hosts an outpatient booking screen bound to the shared booking view model, and swaps module
 * screens into LayoutRootContent when a key matches a displayed module's shortcut. The view model
 * gets two callbacks from this control, for opening the follow-up control and for the baby click.
 * While LayoutRootContent holds content, shortcuts are off and the expander is collapsed; when it
 * empties, shortcuts return with focus and the expander reopens. Patient buttons and menu items
 * open detail or phone dialogs, or pass BsPatient and FollowPatient tags to a view model command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Utilities;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;

namespace AlneDor.Client.OuPatient
{
    public partial class Nurseindex : UserControl
    {
        /// <summary>
        /// The singleton booking view model, used both as DataContext and as the target of the
        /// callbacks and commands below.
        /// </summary>
        BookingViewModel _ViewModel;
        /// <summary>
        /// True while LayoutRootContent holds content and the expander has already been collapsed
        /// once, so later layout passes do not collapse it again.
        /// </summary>
        private bool IsCanExpanded = false;
        /// <summary>
        /// Gates uControl_KeyUp; LayoutRootContent_LayoutUpdated turns it off while a module screen
        /// is shown.
        /// </summary>
        private bool IsShortcutKeyEnabled = true;
        

        public Nurseindex()
        {
            InitializeComponent();

            // Returning here keeps the designer from reaching the view model singleton, so
            // _ViewModel stays null in design mode.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }            
            _ViewModel = AlneDor.ViewModel.OuPatient.ViewModelManager.Instance.BkViewModel;
            this.DataContext = _ViewModel;
            // With new booking enabled, the module box is widened to 800 and pushed down 58 units
            // from the top.
            if (_ViewModel.IsEnableNewBooking)
            {
                this.ModuleBoxControl.Width = 800;
                this.ModuleBoxControl.Margin = new Thickness(0, 58, 0, 0);
            }
            // The callbacks are assigned again on every Loaded, so the view model points at this
            // instance after it is reloaded.
            this.Loaded += (sender, e) => 
            {
                _ViewModel.SetBabyClick = new Action(SetBabyClick);
                _ViewModel.OpenFollowPatientControl = new Action(OpenFollowPatientControl);
            };
        }

        /// <summary>
        /// 用户随访监控管理
        /// </summary>
        private void OpenFollowPatientControl()
        {
            // Adds a Reciprocalmg only when the area is empty; if any child is present the method
            // returns without adding, whether or not one of them is a Reciprocalmg.
            if (this.LayoutRootContent.Children.Count == 0)
            {
                this.LayoutRootContent.Children.Clear();
                this.LayoutRootContent.Children.Add(new Reciprocalmg());
            }
            else
		    {
                foreach (var obj in LayoutRootContent.Children)
                {
                    if (obj is Reciprocalmg)
                        return;
                    continue;
                }
		    }
        }
        /// <summary>
        /// Compares the key's enum name, for example "F2", with each displayed module's
        /// ShortcutKeyName, and opens only the first match because of the break.
        /// </summary>
        private void uControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (IsShortcutKeyEnabled == false)           
                return;
            string KeyName = e.Key.ToString();
            foreach (var module in ModuleBoxControl.ObserDisplayModuleInfo)
            {
                if (module.ShortcutKeyName == KeyName)
                {
                    // The area is cleared before the checks, so a refused Scheduling request
                    // leaves it empty rather than keeping the previous screen.
                    LayoutRootContent.Children.Clear();
                    if (module.EntityName == "Scheduling" && AlneDor.Config.Common.Utils.GetSystemSettingEx("IsEnableSchedule") != "1")
                    {
                        FrmMessageRemind.Show("门诊排班没有启用。请进入【系统维护】的【本地参数配置】进行设置！");
                        return;
                    }
                    // If no element is returned, the area stays empty; otherwise a ViewModelBase
                    // DataContext receives the module's MenuId and HelpAddress before the element
                    // is shown.
                    FrameworkElement fe = RoleModuleTreeHelper.SelectFrameworkElement(module.EntityName, new object[0]);
                    if (fe != null)
                    {
                        if (fe.DataContext is ViewModelBase)
                        {
                            ViewModelBase viewModel = fe.DataContext as ViewModelBase;
                            viewModel.MenuId = module.MenuId;
                            viewModel.HelpAddress = module.HelpAddress;
                        }
                        LayoutRootContent.Children.Add(fe);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Searches depth-first, testing each child before descending into it, and returns the
        /// first descendant of type T or null if there is none.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null) return childOfChild;
                }
            }
            return null;
        }

    
      

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Enter moves focus to the next element, as Tab would; marking it handled stops
            // parents from acting on it, but base.OnKeyUp still runs.
            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                var focusedElement = Keyboard.FocusedElement as UIElement;
                if (focusedElement != null)
                {
                    focusedElement.MoveFocus(request);
                }
                //标记该键已被处理
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }
        private void SetBabyClick()
        {
        }


        /// <summary>
        /// 病人列表区域内容更新时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires on every layout pass, so the two flags make the focus and
            // expander changes happen only on the switch between empty and filled.
            if (LayoutRootContent.Children.Count == 0)
            {
                //将焦点置于当前区域。使得快捷键有效
                if (IsShortcutKeyEnabled == false)
                {
                    // Focus is taken only on the switch back to empty, so that keys reach
                    // uControl_KeyUp again.
                    this.Focus();
                }
                IsShortcutKeyEnabled = true;
                // The expander is reopened only if it was collapsed for shown content, and the
                // flag is then reset.
                if (IsCanExpanded)
                    this.expander.IsExpanded = true;
                IsCanExpanded = false;

            }
            else
            {
                IsShortcutKeyEnabled = false;
                // Collapses the expander on the first pass after content appears; setting the flag
                // afterwards leaves the user free to expand it again.
                if(!IsCanExpanded)
                    this.expander.IsExpanded = false;
                IsCanExpanded = true;

            }


        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            // Expects the menu item's Tag to be a uspHisOuPatientQry; any other tag type reaches
            // the dialog as null through the as cast.
            FrmPatientAllInfo_2 w = new FrmPatientAllInfo_2(menu.Tag as uspHisOuPatientQry);
            w.ShowDialog();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            _ViewModel.NewAddListAndFollowPatientListMenuClickCommand.Execute(menu.Tag);
        }

        /// <summary>
        /// 详细信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Details_Click(object sender, RoutedEventArgs e)
        {
            Button menu = sender as Button;
            // BsPatient and FollowPatient tags go to the same view model command as
            // MenuItem_Click_1; any other tag is treated as a uspHisOuPatientQry and shown in a
            // modal detail dialog.
            if (menu.Tag is BsPatient || menu.Tag is FollowPatient)
            {
                _ViewModel.NewAddListAndFollowPatientListMenuClickCommand.Execute(menu.Tag);
            }
            else
            {
                FrmPatientAllInfo_2 w = new FrmPatientAllInfo_2(menu.Tag as uspHisOuPatientQry);
                w.ShowDialog();
            }
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Sendmessages_Click(object sender, RoutedEventArgs e)
        {

        }
        private void SendmessagesToWx_OnClick(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 打电话
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Phone_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Stays null if the Tag is none of the three handled types.
            uspHisOuPatientQry m = null;
            if (button.Tag is uspHisOuPatientQry)
            {
                m = button.Tag as uspHisOuPatientQry;
            }
            else if (button.Tag is BsPatient)
            {
                BsPatient patient = button.Tag as BsPatient;
                // Age is the year difference, less one when the birthday has not yet come this year.
                // Someone born in December 2000 shows as 23 in January 2024.
                Int32 nowYear = DateTime.Now.Year - patient.BirthDate.Year;
                if (DateTime.Now.Date < patient.BirthDate.Date.AddYears(nowYear))
                    nowYear--;

                // A BsPatient is turned into a query record with the computed age, a fixed patient
                // type and empty comment fields, and Phone is used when Mobile is an empty string.
                m = new uspHisOuPatientQry
                { PatId = patient.ID, CardNo = patient.CardNo, Sex = patient.Sex, PatientName = patient.Name, Age = nowYear, AgeString = nowYear.ToString() + "岁", PatTypeName = "自费病人", Comments = "", CnBookingPurpose = "", Mobile = patient.Mobile == "" ? patient.Phone:patient.Mobile };
            }
            else if (button.Tag is FollowPatient)
            {
                // A followed patient's record is loaded by its registration id instead of being
                // built here.
                m = AlneDor.Config.Service.OuClinicDiagnosis.GetOuPatientQry((button.Tag as FollowPatient).MzRegID);
            }


            // The phone box must be working and idle before the dialog opens; each failed check
            // shows a message instead.
            if (!TelBox.IsWorking)
            {
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
                return;
            }
            else if (!TelBox.IsBusy)
            {
                FrmPhoneAllInfo w = new FrmPhoneAllInfo(m, false);
                w.ShowDialog();
            }
            else
            {
                FrmMessageRemind.Show("电话机繁忙中，请稍候再拨打！", "提示");
            }
        }



        /// <summary>
        /// 鼠标进入“今日候诊”区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TodPat_MouseEnter(object sender, MouseEventArgs e)
        {
            //获取滚动条
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(WaitPatientItemsControl);
            // The position is taken relative to the list, so entering within 50 units of its
            // MaxHeight scrolls two lines; with MaxHeight 400, entering at y 360 scrolls, while y
            // 340 does not.
            var p3 = e.GetPosition(WaitPatientItemsControl);
            double y3 = p3.Y;
            double maxheight3 = WaitPatientItemsControl.MaxHeight;
            if (y3 > maxheight3 - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }

        /// <summary>
        /// 鼠标进入“复诊病人”区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OldPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same bottom-edge rule as TodPat_MouseEnter, applied to the second waiting list.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(WaitPatientItemsControl2);
            var p = e.GetPosition(WaitPatientItemsControl2);
            double y = p.Y;
            double maxheight = WaitPatientItemsControl2.MaxHeight;
            if (y > maxheight - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }
        /// <summary>
        /// 鼠标进入“关注病人”区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolPat_MouseEnter(object sender, MouseEventArgs e)
        {
             
        }

        /// <summary>
        /// 鼠标进入“新加病人”区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewPat_MouseEnter(object sender, MouseEventArgs e)
        {
            //获取滚动条
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(NewAddPatientItemsControl);

            // Same bottom-edge rule, applied to the newly added patients list.
            var p = e.GetPosition(NewAddPatientItemsControl);
            double y = p.Y;
            double maxheight = NewAddPatientItemsControl.MaxHeight;
            if (y > maxheight - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
                
            }
        }

        /// <summary>
        /// 鼠标进入“病人查询列表”
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SeaPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same bottom-edge rule, applied to the patient search list.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(WaitPatientItemsControl3);
            var p3 = e.GetPosition(WaitPatientItemsControl3);
            double y3 = p3.Y;
            double maxheight3 = WaitPatientItemsControl3.MaxHeight;
            if (y3 > maxheight3 - 50)
            {
                scrollViewer.LineDown();
                scrollViewer.LineDown();
            }
        }



        /// <summary>
        /// Assigns the same two callbacks as the Loaded handler set in the constructor.
        /// </summary>
        private void BindViewModelActions(object sender, RoutedEventArgs e)
        {
            _ViewModel.SetBabyClick = new Action(SetBabyClick);
            _ViewModel.OpenFollowPatientControl = new Action(OpenFollowPatientControl);
        }
    }
}
