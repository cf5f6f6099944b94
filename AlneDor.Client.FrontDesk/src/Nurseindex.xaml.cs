/*
 * Hosts the nurse front-desk workspace: a module box lists display modules, and a content panel
 * shows one opened module at a time. A module opens either by a click in the module box or by a
 * key-up whose key name matches the module's shortcut name, and both routes go through OpenModule.
 * OpenModule empties the panel, resolves the module's element by entity name and copies its menu
 * ID and help address onto that element's view model. Layout updates of the panel turn shortcut
 * keys off while a module is shown. When the panel is empty again, they turn the keys back on and
 * return focus here. The data context is the booking view model held by the shared
 * ViewModelManager.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.FrontDesk;
using System.Windows;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;

namespace AlneDor.Client.FrontDesk
{
    public partial class Nurseindex : UserControl
    {
        private AlneDor.ViewModel.OuPatient.BookingViewModel _ViewModel;
        public Nurseindex()
        {
            InitializeComponent();
            
            // In the designer the constructor stops right after InitializeComponent, so no view
            // model is fetched and no commands or handlers are wired.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            // The view model is taken from the shared manager instead of being created here, so
            // its state is shared with any other view that reads the same instance.
            this._ViewModel = ViewModelManager.Instance.BkViewModel;
            this.DataContext = this._ViewModel;

            if (_ViewModel.IsEnableNewBooking)
            {
                // The fixed width applies only when new booking is enabled; otherwise the width
                // from the markup stands.
                this.ModuleBoxControl.Width = 940;
            }
            // The assignment runs on every Loaded, so unloading and reloading the control simply
            // reassigns the same callback.
            Loaded += delegate { _ViewModel.SetBabyClick = new Action(SetBabyClick); };
            // 单击模块框中的模块与快捷键一样在内容区打开
            this.ModuleBoxControl.PerformOperationCommand = new ViewModelCommand(p => OpenModule(p as DisplayModule));

        }

        #region 快捷键功能

        /// <summary>
        /// Set true whenever the content panel holds a child and false when it is empty, in
        /// LayoutRootContent_LayoutUpdated.
        /// </summary>
        private bool IsCanExpanded = false;
        /// <summary>
        /// While a module is shown this is false, so key-ups are ignored and a shortcut cannot
        /// replace the open module.
        /// </summary>
        private bool IsShortcutKeyEnabled = true;

        /// <summary>
        /// 快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (!IsShortcutKeyEnabled)
                return;

            // The Key enum name is compared as an exact, case-sensitive string; pressing F2, for
            // example, gives "F2" and matches only a module whose ShortcutKeyName is "F2".
            string vKeyName = e.Key.ToString();

            //当快捷菜单有值时，按下键盘的任意一个键去遍历 column(ModuleBox的列表)
            foreach (DisplayModule item in this.ModuleBoxControl.ObserDisplayModuleInfo)
            {
                if (item.ShortcutKeyName == vKeyName)
                {
                    OpenModule(item);
                    // The first matching module wins; any later module with the same shortcut name
                    // is never opened by key.
                    break;
                }
            }
           
        }

        /// <summary>
        /// 在内容区打开模块（快捷键或单击模块框）
        /// </summary>
        private void OpenModule(DisplayModule item)
        {
            // Null arrives when the command parameter is not a DisplayModule, because of the `as`
            // cast in the constructor.
            if (item == null) return;
            // Cleared before the settings check, so a blocked scheduling module still
            // closes the module that was open.
            this.LayoutRootContent.Children.Clear();
            //处理如果是打开预约排班，又没有启用排班功能，则提示
            if(item.EntityName == "Scheduling" && Utils.GetSystemSettingEx("IsEnableSchedule") != "1")
            {
                // The panel was already cleared above, so the user sees an empty content area
                // together with this message.
                FrmMessageRemind.Show("门诊排班没有启用。请进入【系统维护】的【本地参数配置】进行设置！");
                return;
            }
            // If no element is resolved for the entity name, the panel stays empty.
            FrameworkElement content = AlneDor.Config.RoleModuleTreeHelper.SelectFrameworkElement(item.EntityName);
            if (content != null)
            {
                // Only a ViewModelBase data context receives MenuId and HelpAddress; an element
                // with any other data context is still added, without them.
                if (content.DataContext is ViewModelBase)
                {
                    var vm = content.DataContext as ViewModelBase;
                    vm.MenuId = item.MenuId;
                    vm.HelpAddress = item.HelpAddress;
                }
                this.LayoutRootContent.Children.Add(content);
            }
        }

        /// <summary>
        /// 找到我们的监听源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {

            // The search is depth-first in child order and returns the first match. The starting
            // object itself is never tested, and the result is null when nothing matches.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                    return (T)child;
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        ///  键盘事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Enter moves focus to the next element and is marked handled, except in a multi-line
            // box, where it has just started a new line. base.OnKeyUp still runs afterwards.
            TextBox multiLine = Keyboard.FocusedElement as TextBox;
            // Return in a focused multi-line TextBox (AcceptsReturn true) is left alone so it
            // keeps its new line.
            if (e.Key == Key.Return && (multiLine == null || !multiLine.AcceptsReturn))
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tRequest);
                }
                // The key is marked handled even when no element has keyboard focus and nothing
                // moves.
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }


        #endregion 快捷键功能

        void SetBabyClick()
        {
        }

        /// <summary>
        /// LayoutUpdated fires after layout passes, so this runs often. Each branch only sets flags
        /// to fixed values, so repeated runs change nothing further.
        /// </summary>
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            if (this.LayoutRootContent.Children.Count == 0)
            {
                // Focus is taken only on the change from a shown module to an empty panel, while
                // the flag is still false. This lets key-ups reach uControl_KeyUp again.
                if (!IsShortcutKeyEnabled)
                {
                    this.Focus();     
                }              
                    IsShortcutKeyEnabled = true;
                    if (IsCanExpanded) IsCanExpanded = false;
            }
            else
            {
                IsShortcutKeyEnabled = false;
                if (!IsCanExpanded) IsCanExpanded = true;
            }
        }
    }
}
