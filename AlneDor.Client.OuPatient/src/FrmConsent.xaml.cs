/*
 * Shows consent templates as a browsable list for the selected patient and opens a chosen one in a
 * separate display window. On load, a background worker fetches the top-level templates (those
 * with ParentId 0) and binds them to the DocRecordViewSource resource. The patient comes from a
 * DcindexViewModel data context, and without one the control removes itself from its parent panel.
 * Double-clicking an item queries its children to decide whether to open a document or to drill
 * into a nested template list. The patient held in CurrentPatient is passed to every display
 * window it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using AlneDor.Config.Service;
using System.Windows.Threading;
using AlneDor.Client.Base;
using AlneDor.Model.Custom;
using AlneDor.Toolkit;
using AlneDor.Model.Common;
using AlneDor.Config.Common;
using System.IO;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model;


namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmConsent.xaml 的交互逻辑
    /// </summary>
    public partial class FrmConsent : UserControl
    {
        //当前病人信息
        public uspHisOuPatientQry CurrentPatient = null;
        //父节点ID
        private int parentId;
        /// <summary>
        /// Only wires a Loaded handler here, so the query runs each time the control is loaded, and
        /// adding it to the tree again fetches the list again.
        /// </summary>
        public FrmConsent()
        {
            InitializeComponent();

            this.Loaded += (s2, e2) =>
             {
                 BackgroundWorker bw = new BackgroundWorker()
                 {
                     WorkerReportsProgress = false,
                     WorkerSupportsCancellation = true
                 };

                 bw.DoWork += (s1, e1) =>
                 {
                     List<EmrTemplate> docList = new List<EmrTemplate>();
                     // Runs on a thread-pool thread, so the database call does not block the UI;
                     // the argument 0 selects root templates.
                     docList = DBClientService.GetList<EmrTemplate>("ParentId =@0", 0);
                     e1.Result = docList;
                 };

                 bw.RunWorkerCompleted += (s1, e1) =>
                 {

                     // On error or cancel the list stays empty; on error a message is shown to the
                     // user.
                     if ((e1.Error == null) && (!e1.Cancelled))
                     {
                         // Reading e1.Result when Error is set would throw, hence the checks
                         // above; this handler runs back on the UI thread, so the view source can
                         // be assigned directly.
                         CollectionViewSource viewSource = this.FindResource("DocRecordViewSource") as CollectionViewSource;
                         viewSource.Source = e1.Result;
                     }
                     else if (e1.Error != null)
                     {
                         FrmMessageRemind.Show("模板加载失败：" + e1.Error.Message, "系统提示");
                     }
                 };
                 bw.RunWorkerAsync();
             };
        }

        void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Closing means detaching from the hosting Panel; under any other kind of parent the
            // click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 双击文件目录执行子节点操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                object fileInfo = (sender as ListBoxItem).DataContext;
                // Assumes the item's DataContext is an EmrTemplate and keeps its ID in the
                // parentId field for the child query below.
                parentId = (fileInfo as EmrTemplate).ID;
                List<EmrTemplate> list = new List<EmrTemplate>();
                //查询有无子节点
                list = DBClientService.GetList<EmrTemplate>("ParentId =@0", parentId);
                //判断该文件是否有子节点
                if (list.Count <= 1)
                {
                    //判读该文件是否为允许签名文件
                    if (list.Count == 0)
                    {
                        // No children, so the clicked template itself is shown; CurrentPatient is
                        // listed before FileInfo so the FileInfo setter, which passes the patient
                        // into the editor, already sees it.
                        FrmConsentDisplay fcd = new FrmConsentDisplay() { CurrentPatient = this.CurrentPatient, FileInfo = fileInfo };
                        // Topmost is raised around Show and then dropped, bringing the window to
                        // the front without pinning it above other windows.
                        fcd.Topmost = true;
                        fcd.ShowInTaskbar = false;
                        fcd.Show();
                        fcd.Topmost = false;
                    }
                    else
                    {
                        // Exactly one child: it is opened directly instead of showing a one-item
                        // list.
                        FrmConsentDisplay fcd = new FrmConsentDisplay() { CurrentPatient = this.CurrentPatient, FileInfo = list[0] };
                        fcd.Topmost = true;
                        fcd.ShowInTaskbar = false;
                        fcd.Show();
                        fcd.Topmost = false;
                    }
                }
                else
                {
                    //清空模板树并加载新的文件目录
                    this.LayoutRootContent.Children.Clear();
                    // Two or more children, for example 3: the whole content is replaced by a
                    // nested list for this ID, and this control's own list is no longer shown.
                    this.LayoutRootContent.Children.Add(new FrmConsentTemplate((fileInfo as EmrTemplate).ID));
                }
            }
        }

        /// <summary>
        /// 初始化窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            DcindexViewModel dcindexSource = this.DataContext as DcindexViewModel;
            if (dcindexSource != null && dcindexSource.CurrentPatient != null)
            {
                CurrentPatient = dcindexSource.CurrentPatient;
            }
            else
            {
                // With no view model or no patient, the control removes itself and warns; if its
                // parent is not a Panel nothing happens and CurrentPatient stays null.
                if (this.Parent is Panel)
                {
                    (this.Parent as Panel).Children.Remove(this);
                    FrmMessageRemind.Show("请先选择病人！", "系统提示");
                    return;
                }
            }
        }
    }
}
