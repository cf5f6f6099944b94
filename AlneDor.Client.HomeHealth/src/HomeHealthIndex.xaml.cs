/*
 * Runs a home-health workspace whose content panel holds at most one loaded view, next to an
 * expander that closes while a view is shown and reopens once the panel empties. Radio buttons
 * clear the panel and load a view found through RoleModuleTreeHelper. Buttons on patient rows
 * carry a uspHisOuPatientQry in Tag, which the handlers read to open a details window or to pass
 * to the view model's message command. Data binding goes to the HomeHealthViewModel taken from
 * ViewModelManager.Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;

using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.ViewModel.HomeHealth;
using AlneDor.Client.Base;
using AlneDor.Config;

namespace AlneDor.Client.HomeHealth
{
    public partial class HomeHealthIndex : System.Windows.Controls.UserControl
    {
        HomeHealthViewModel _viewmodel = null;
        public HomeHealthIndex()
        {
            InitializeComponent();

            // The view model is taken from ViewModelManager.Instance rather than constructed here;
            // handlers below read CurrentPatient and SendShortMessageCommand from it.
            _viewmodel = ViewModelManager.Instance.HomeHealthViewModel;
            this.DataContext = _viewmodel;
        }

        /// <summary>
        /// Latch that keeps LayoutUpdated, which fires on every layout pass, from forcing the
        /// expander each time: when a view appears the expander collapses once and the flag is set;
        /// when the panel empties the expander reopens and the flag clears, so later passes leave
        /// the user's own toggling alone.
        /// </summary>
        bool IsCanExpanded = false;
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            if (LayoutRootContent.Children.Count == 0)
            {
                // If the control is Hidden when the panel empties, the flag stays set and the
                // expander reopens on a later pass once it is no longer Hidden.
                if (this.Visibility != Visibility.Hidden)
                {
                    if (IsCanExpanded)
                        expander.IsExpanded = true;
                    IsCanExpanded = false;
                }
            }
            else
            {
                if (LayoutRootContent.Visibility == Visibility.Visible && !IsCanExpanded)
                {
                    expander.IsExpanded = false;
                    IsCanExpanded = true;
                }
            }
        }

        private void border1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void DisplayFrmaeworkElement(object sender)
        {
            if (sender is FrameworkElement)
            {
                FrameworkElement el = sender as FrameworkElement;
                // Only senders whose DataContext is a module and import-list pair are handled;
                // anything else is ignored without a message.
                if (el.DataContext is KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)
                {
                    DisplayModule module = ((KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)el.DataContext).Key;
                    // The fixed entity name is written onto the module object itself, so every
                    // such button loads the same view and that module keeps the new name
                    // afterwards.
                    module.EntityName = "FrmElectRecords";
                    FrameworkElement o = RoleModuleTreeHelper.SelectFrameworkElement(module.EntityName);
                    if (o != null)
                    {
                        // Menu id and help address are copied to the view's ViewModelBase before
                        // the view enters the panel.
                        if (o.DataContext is ViewModelBase)
                        {
                            (o.DataContext as ViewModelBase).MenuId = module.MenuId;
                            (o.DataContext as ViewModelBase).HelpAddress = module.HelpAddress;
                        }
                        LayoutRootContent.Children.Add(o);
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
                // Clearing first keeps at most one view in the panel, and exceptions thrown while
                // loading are shown through FrmShowError instead of leaving the click handler.
                LayoutRootContent.Children.Clear();
                DisplayFrmaeworkElement(sender);
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
            }
        }

        private void lsbAll_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnFrmConsultation_Click(object sender, RoutedEventArgs e)
        {
            bool isExec = false;
            // Consultation proceeds only outside debug mode and when the IsEnableConversation
            // setting is exactly "1"; any other value shows the not-enabled message.
            if (!AppSettings.Debug && Utils.GetSystemSettingEx("IsEnableConversation") == "1") isExec = true;
            if (isExec)
            {
                // A patient whose PatId prints as blank counts as no patient; with a patient
                // selected the panel is cleared, which lets the expander reopen.
                if (_viewmodel.CurrentPatient == null || _viewmodel.CurrentPatient.PatId.ToString().Trim() == string.Empty)
                    FrmMessageRemind.Show("请先选择病人！");
                else
                    LayoutRootContent.Children.Clear();
            }
            else
            {
                FrmMessageRemind.Show("没有启用视频会诊！");
            }
        }

        private void lsbAll_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunneling event handled keeps right-button presses from reaching the
            // list's items; the bubbling handler below does the same.
            e.Handled = true;
        }

        private void lsbAll_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void Sendmessages_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag, the row object, becomes the command parameter; a sender that is
            // not a Button throws here.
            _viewmodel.SendShortMessageCommand.Execute((sender as Button).Tag);
        }

        private void SendmessagesToWx_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void Phone_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            uspHisOuPatientQry qry = bt.Tag as uspHisOuPatientQry;

            // A broken phone-box connection is reported first; a busy line is only checked once
            // the box is working.
            if (!TelBox.IsWorking)
            {
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
            }
            else
            {
                if (!TelBox.IsBusy)
                {
                }
                else
                {
                    FrmMessageRemind.Show("电话机繁忙中，请稍候再拨打！", "提示");
                }
            }
        }

        private void Expander_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void Expander_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void OpenCharge_OnClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // Returns without any message when the sender is not a Button or its Tag is not a
            // patient row; a row with PatientStatus 3 gets a prompt instead.
            if (button == null) return;
            var patients = button.Tag as uspHisOuPatientQry;
            if (patients == null) return;
            if (patients.PatientStatus == 3)
            {
                FrmMessageRemind.Show("已收费的病人不能在收费！", "提示");
                return;
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Menu and button clicks both end in OpenPatientAllInfo; a Tag of another type arrives
            // there as null and is ignored.
            var menuItem = sender as MenuItem;
            OpenPatientAllInfo(menuItem.Tag as uspHisOuPatientQry);
        }

        private void Details_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            OpenPatientAllInfo(button.Tag as uspHisOuPatientQry);
        }

        /// <summary>
        /// 同门诊工作首页：打开该行病人的客人详情
        /// </summary>
        private void OpenPatientAllInfo(uspHisOuPatientQry patient)
        {
            if (patient == null) return;
            // The details window is looked up by its full type name with the patient as argument,
            // then shown modally.
            RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmPatientAllInfo_2", patient).ShowDialog();
        }

        private void TodPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Scrolls the list two lines when the pointer enters within 50 units of its MaxHeight;
            // with MaxHeight 400, entering at Y 360 scrolls, at Y 300 it does not. An unset
            // MaxHeight is infinite, so no scrolling happens.
            var childScrollViewer = AlneDor.Utilities.Common.FindVisualChild<ScrollViewer>(WaitPatientItemsControl);
            var position = e.GetPosition(WaitPatientItemsControl);
            var contentY = WaitPatientItemsControl.MaxHeight;
            if (position.Y > contentY - 50)
            {
                childScrollViewer.LineDown();
                childScrollViewer.LineDown();
            }
        }

        private void OldPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same scroll rule as TodPat_MouseEnter, applied to the second patient list.
            var childScrollViewer = AlneDor.Utilities.Common.FindVisualChild<ScrollViewer>(WaitPatientItemsControl2);
            var position = e.GetPosition(WaitPatientItemsControl2);
            var contentY = WaitPatientItemsControl2.MaxHeight;
            if (position.Y > contentY - 50)
            {
                childScrollViewer.LineDown();
                childScrollViewer.LineDown();
            }
        }

        private void SeaPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same scroll rule again, for the third patient list.
            var childScrollViewer = AlneDor.Utilities.Common.FindVisualChild<ScrollViewer>(WaitPatientItemsControl3);
            var position = e.GetPosition(WaitPatientItemsControl3);
            var contentY = WaitPatientItemsControl3.MaxHeight;
            if (position.Y > contentY - 50)
            {
                childScrollViewer.LineDown();
                childScrollViewer.LineDown();
            }
        }

    }
}
