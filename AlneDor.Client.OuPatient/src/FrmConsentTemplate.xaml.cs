/*
 * Lists the active consent templates under one parent id in a grid, numbered from one, and lets
 * the user open the selected template in a reused display window or mark it inactive. The list
 * loads on a BackgroundWorker whose handlers are wired on the first Loaded event; later Loaded
 * events and any message on the display window's event aggregator run the same query again.
 * uControl_Loaded takes the current patient from a DcindexViewModel data context, or removes the
 * control from its panel when there is none. Deleting reloads and renumbers the list on the UI
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using System.ComponentModel;
using AlneDor.Config.Service;

using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmConsentTemplate : UserControl
    {
        /// <summary>
        /// Passed to the display window on double-click; stays null until uControl_Loaded finds a
        /// patient on the data context.
        /// </summary>
        public uspHisOuPatientQry CurrentPatient;
        BackgroundWorker bw;
        private int _patId;
        private int _temp;
        private bool _handlersAttached;
        public FrmConsentTemplate(int parentId)
        {
            CurrentPatient = null;
            // Created before SubscribeInit so the subscription handler never sees a null worker;
            // RunWorkerAsync throws while the worker is busy, which is why the repeat-Loaded path
            // checks IsBusy.
            bw = new System.ComponentModel.BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };

            SubscribeInit();
            InitializeComponent();
            // DoWork captures the parentId argument, while the delete reload reads PatId, so
            // changing PatId later affects only the reload after a delete.
            PatId = parentId;//就诊id
            this.Loaded += (s2, e2) =>
            {
                // Handlers are attached on the first Loaded event only; a further Loaded event (for
                // example, re-adding the control to a panel) just runs the query again when idle.
                if (_handlersAttached)
                {
                    if (!bw.IsBusy) bw.RunWorkerAsync();
                    return;
                }
                // Without this flag each Loaded event would add another DoWork and
                // RunWorkerCompleted pair, running the query and setting the grid once per pair.
                _handlersAttached = true;
                bw.DoWork += (s1, e1) =>
                {
                    List<EmrTemplate> lstFileInfo = new List<EmrTemplate>();
                    List<EmrTemplate> lstB = DBClientService.GetList<EmrTemplate>("ParentId =@0", parentId);
                    // Inactive rows are filtered here, after the query, not by the ParentId
                    // condition.
                    lstFileInfo = lstB.FindAll(delegate(EmrTemplate t) { return t.IsActive; });
                    //设置序号
                    List<EmrTemplate> lstInfo = new List<EmrTemplate>();
                    // Numbers follow the order the query returns: three active templates get 1, 2
                    // and 3.
                    for (int i = 0; i < lstFileInfo.Count; i++)
                    {
                        lstFileInfo[i].Number = i + 1;
                        lstInfo.Add(lstFileInfo[i]);
                    }
                    e1.Result = lstFileInfo;
                };
                bw.RunWorkerCompleted += (s1, e1) =>
                {
                    // On an error or cancellation the grid keeps its previous items.
                    if (e1.Error == null && !e1.Cancelled)
                    { //成功

                        dginvoicedtl.ItemsSource = e1.Result as IEnumerable;
                    }
                };
                bw.RunWorkerAsync();
            };
        }
        public int PatId
        {
            get{return _patId;}
            set { _patId = value; }
        }
        public int Temp
        {
            get { return _temp; }
            set { _temp = value; }
        }

        private void SubscribeInit()
        {
            IEventAggregator eventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.Client.OuPatient.FrmConsentDisplay");
            // The bool payload is ignored; any message published on this aggregator starts a
            // reload.
            eventAggregator.Subscribe<bool>(this, (x) =>
            {
                bw.RunWorkerAsync();
            });
        }


        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dginvoicedtl.SelectedItem != null)
            {
                object fInfo = dginvoicedtl.SelectedItem;
                bool isNew = true;
                // Only the first open display window found is reused; switching Topmost on and off
                // brings it to the front without keeping it above other windows.
                foreach (Window w in Application.Current.Windows)
                {
                    if (w is FrmConsentDisplay)
                    {
                        (w as FrmConsentDisplay).CurrentPatient = CurrentPatient;
                        (w as FrmConsentDisplay).FileInfo = fInfo;
                        w.Topmost = true;
                        w.Activate();
                        w.Topmost = false;
                        isNew = false;
                        break;
                    }
                }

                if (isNew)
                {
                    var win = new FrmConsentDisplay() { CurrentPatient = CurrentPatient, FileInfo = fInfo };
                    win.Topmost = true;
                    win.ShowInTaskbar = false;
                    win.Show();
                    win.Topmost = false;
                }
            }
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Removing the control from its parent panel closes this view; nothing happens if the
            // parent is not a Panel.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
          
        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            AlneDor.ViewModel.OuPatient.DcindexViewModel dataContext2 = this.DataContext as AlneDor.ViewModel.OuPatient.DcindexViewModel;
            if (dataContext2 != null && dataContext2.CurrentPatient != null)
            {
                CurrentPatient = dataContext2.CurrentPatient;
            }
            else
            {
                // Without a patient the view cannot be used, so the control takes itself off its
                // panel.
                if (this.Parent is Panel)
                {
                    (this.Parent as Panel).Children.Remove(this);
                }
            }
        }

        private void btnDelect_Click(object sender, RoutedEventArgs e)
        {
            if (dginvoicedtl.SelectedItem != null)
            {
                bool? yesOrNo = FrmMessageBox.ShowDialog("您确定要删除当前文件？", "系统提示");
                if (yesOrNo.HasValue && yesOrNo.Value)
                {
                    EmrTemplate bFileInfo = dginvoicedtl.SelectedItem as EmrTemplate;
                    // The record is only flagged inactive, not removed, so the reload below drops
                    // it through the IsActive filter.
                    bFileInfo.IsModify = true;
                    bFileInfo.IsActive = false;
                    DBClientService.Update(bFileInfo);
                    FrmMessageRemind.Show("删除成功！");
                    //重新查询设置序号
                    List<EmrTemplate> lstFileInfo = new List<EmrTemplate>();
                    // Unlike the initial load, this query runs synchronously on the UI thread.
                    List<EmrTemplate> lstB = DBClientService.GetList<EmrTemplate>("ParentId =@0", PatId);
                    lstFileInfo = lstB.FindAll(delegate(EmrTemplate t) { return t.IsActive; });
                    //设置序号
                    List<EmrTemplate> lstInfo = new List<EmrTemplate>();
                    for (int i = 0; i < lstFileInfo.Count; i++)
                    {
                        // Renumbering closes the gap: deleting row 2 of 3 leaves rows numbered 1
                        // and 2.
                        lstFileInfo[i].Number = i + 1;
                        lstInfo.Add(lstFileInfo[i]);
                    }
                    dginvoicedtl.ItemsSource = lstInfo;
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择删除的文件！");
            }
        }



    }
}
