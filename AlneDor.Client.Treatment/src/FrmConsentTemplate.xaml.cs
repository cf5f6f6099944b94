/*
 * Lists the active child templates whose ParentId matches the id given to the constructor,
 * numbered from 1. From the list the user can open a template in FrmConsentDisplay or deactivate
 * it. The query runs on a BackgroundWorker whose handlers are attached on the first Loaded. Later
 * Loaded events, and any message on the FrmConsentDisplay event channel, start the same query
 * again, and the completion handler fills dginvoicedtl. Deleting runs the query again
 * synchronously on the UI thread, using PatId.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Toolkit;
using AlneDor.ViewModel.Treatment;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using AlneDor.MvvmFrame.Auxiliary;
using MessageBox = AlneDor.Toolkit.MessageBox;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmConsentTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class FrmConsentTemplate : UserControl
    {
        /// <summary>
        /// Handed in by FrmConsent, or set by the Loaded handler when the data context carries a
        /// current patient.
        /// </summary>
        public uspHisOuPatientQry CurrentPatient = null;
        /// <summary>
        /// One worker serves every reload. RunWorkerAsync throws InvalidOperationException if it is
        /// called while the worker is still busy, so the repeat-Loaded path checks IsBusy first.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        private int _PatId;
        private bool _handlersAttached;

        public FrmConsentTemplate(int parentId)
        {
            SubscribeInit();
            InitializeComponent();
            PatId = parentId;
            // The work and completion handlers are attached on the first Loaded only; loading the
            // control again just runs the query again when the worker is idle.
            this.Loaded += (s, e) =>
                {
                    if (_handlersAttached)
                    {
                        if (!bw.IsBusy) bw.RunWorkerAsync();
                        return;
                    }
                    _handlersAttached = true;
                    bw.DoWork += (s1, e1) =>
                    {
                        List<EmrTemplate> iEmrTemplateList = new List<EmrTemplate>();
                        // ParentId here is the captured constructor argument, not PatId. Only rows
                        // with IsActive true are kept, so deactivated templates drop out of the
                        // list.
                        iEmrTemplateList = DBClientService.GetList<EmrTemplate>("ParentId =@0", parentId).FindAll(t => t.IsActive == true);

                        List<EmrTemplate> iEmrTemplateList1 = new List<EmrTemplate>();
                        for (int i = 0; i < iEmrTemplateList.Count; i++)
                        {
                            // Number is set in place on each entity as a 1-based row number for
                            // display; three active rows get 1, 2 and 3 in the order GetList
                            // returns them.
                            iEmrTemplateList[i].Number = i + 1;
                            iEmrTemplateList1.Add(iEmrTemplateList[i]);
                        }

                        e1.Result = iEmrTemplateList;
                    };
                    bw.RunWorkerCompleted += (s1, e1) =>
                    {
                        // A failed or cancelled query leaves the grid showing its previous rows.
                        if (e1.Error == null && !e1.Cancelled)
                        {
                            this.dginvoicedtl.ItemsSource = e1.Result as System.Collections.IEnumerable;
                        }
                    };
                    bw.RunWorkerAsync();
                };  
        }

        private void SubscribeInit()
        {
            IEventAggregator iEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.Client.OuPatient.FrmConsentDisplay");
            // The boolean payload is ignored: any message published on this channel reloads the
            // list.
            iEventAggregator.Subscribe<bool>(this,
                  close =>
                  {
                      bw.RunWorkerAsync();
                  }
            );
        }

        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The chosen child template opens in the editor, as FrmConsent opens a single child.
            if (dginvoicedtl.SelectedItem == null)
                return;
            FrmConsentDisplay win = new FrmConsentDisplay();
            win.CurrentPatient = CurrentPatient;
            win.FileInfo = dginvoicedtl.SelectedItem;
            // Setting Topmost before Show and clearing it afterwards brings the new window to the
            // front without keeping it above other windows.
            win.Topmost = true;
            win.ShowInTaskbar = false;
            win.Show();
            win.Topmost = false;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // The control closes by removing itself from its host Panel; if it is hosted by
            // anything else, the button does nothing.
            if (!(this.Parent is Panel)) return;
            (this.Parent as Panel).Children.Remove(this);
        }

        /// <summary>
        /// Without a view model that has a current patient and without a patient handed in, the
        /// control takes itself out of its parent panel.
        /// </summary>
        private void UControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A patient taken from the view model replaces one handed in beforehand.
            TreatmentIndexViewModel model = this.DataContext as TreatmentIndexViewModel;
            if (model != null && model.CurrentPatient != null)
            {
                CurrentPatient = model.CurrentPatient;
            }
            else if (CurrentPatient == null)
            {
                if (this.Parent is Panel)
                {
                    (this.Parent as Panel).Children.Remove(this);
                }
            }
        }

        private void BtnDelect_Click(object sender, RoutedEventArgs e)
        {
            if (this.dginvoicedtl.SelectedItem == null)
            {
                FrmMessageRemind.Show("请选择删除的文件！");
                return;
            }
            var iResult = FrmMessageBox.ShowDialog("您确定要删除当前文件？", "系统提示");
            if (iResult == true)
            {
                //获取病历的IsActive属性
                EmrTemplate iIsActive = this.dginvoicedtl.SelectedItem as EmrTemplate; 
                // Deletion only flags the row. IsActive false hides it from the active-only
                // queries here, and IsModify is set before Update is called.
                iIsActive.IsModify = true;
                //设置为false
                iIsActive.IsActive = false;
                 DBClientService.Update(iIsActive);
                //消息提示
                FrmMessageRemind.Show("删除成功！");
                //重新刷新界面
                 List<EmrTemplate> iEmrTemplateList = DBClientService.GetList<EmrTemplate>("ParentId =@0", PatId).FindAll(t => t.IsActive == true);

                 // This reload mirrors the worker's query but uses PatId. After the second of
                 // three templates is deleted, the remaining two are renumbered 1 and 2.
                 List<EmrTemplate> iEmrTemplateList1 = new List<EmrTemplate>();
                 for (int i = 0; i < iEmrTemplateList.Count; i++)
                 {
                     iEmrTemplateList[i].Number = i + 1;
                     iEmrTemplateList1.Add(iEmrTemplateList[i]);
                 }

                 this.dginvoicedtl.ItemsSource = iEmrTemplateList1;
            }  
        }

        /// <summary>
        /// Set from the constructor argument and read only by the reload after a delete.
        /// </summary>
        public int PatId
        {
            get
            {
                return _PatId;
            }
            set
            {
                _PatId = value;
            }
        }
    }
}
