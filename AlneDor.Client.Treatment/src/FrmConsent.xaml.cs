/*
 * Lets the user pick a consent template and open it in the editor window. On load a background
 * worker reads the top-level templates (ParentId 0) and binds them to the DocRecordViewSource
 * resource. Double-clicking one looks up its active children to choose between a child-template
 * picker and opening the editor directly. The current patient comes from the host's view model or
 * from a callback passed through the event aggregator, and it is handed to whichever screen opens.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmConsent.xaml 的交互逻辑
    /// </summary>
    public partial class FrmConsent : UserControl
    {
        #region 属性

        /// <summary>
        /// Holds the ID of the last double-clicked template; it is only written in this class.
        /// </summary>
        int parentId;       //父模板Id
        
        /// <summary>
        /// 当前患者
        /// </summary>
        public uspHisOuPatientQry CurrentPatient = null;
       #endregion

        #region 构造
        public FrmConsent()
        {
            InitializeComponent();

            //加载模板信息
            Loaded += (s2, e2) =>
                {
                    // The query runs off the UI thread; the resource lookup and binding wait for
                    // RunWorkerCompleted, which BackgroundWorker raises on the thread that started
                    // it, here the UI thread.
                    BackgroundWorker worker = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };   //创建后台线程
                    worker.DoWork += (s1, e1) =>
                    {
                        List<EmrTemplate> froms = new List<EmrTemplate>();
                        //加载所有为父模板的模板                                                
                        froms = DBClientService.GetList<EmrTemplate>("ParentId =@0", 0);
                        e1.Result = froms;
                    };
                    worker.RunWorkerCompleted += (s1, e1) =>
                    {
                        // On error or cancel the list keeps its previous content (empty on first
                        // load); on error a message is shown to the user.
                        if (e1.Error == null && !e1.Cancelled)
                        {
                            //获取资源绑定数据
                            System.Windows.Data.CollectionViewSource ConsentViewSource = this.FindResource("DocRecordViewSource") as System.Windows.Data.CollectionViewSource;
                            // Result is the List<EmrTemplate> built in DoWork, and assigning it
                            // replaces the view source's data wholesale.
                            ConsentViewSource.Source = e1.Result;
                        }
                        else if (e1.Error != null)
                        {
                            FrmMessageRemind.Show("模板加载失败：" + e1.Error.Message, "系统提示");
                        }
                    };
                    worker.RunWorkerAsync();
                };
        }
        #endregion

        #region 页面事件

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            //删除自身
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ListBoxItem)
            {
                // The item's DataContext is the EmrTemplate bound through the view source.
                object file = (sender as ListBoxItem).DataContext;       //获取选择的模板
                parentId = (file as EmrTemplate).ID;
                //判断是否存在子模板
                List<EmrTemplate> froms = new List<EmrTemplate>();
                //加载该模板的子模板
                froms = DBClientService.GetList<EmrTemplate>("ParentId =@0", parentId).FindAll(t => t.IsActive);
                // Example: a parent with three active children shows the picker, one active child
                // opens that child in the editor, and none opens the parent template itself.
                if (froms.Count > 1)        //子模板多于1个，弹出模板查询页面
                {
                    LayoutRootContent.Children.Clear();
                    // The picker replaces the current content area and receives the parent ID so
                    // it can list that parent's children.
                    LayoutRootContent.Children.Add(new FrmConsentTemplate((file as EmrTemplate).ID) { CurrentPatient = CurrentPatient });
                }
                else if (froms.Count == 0)  //不存在子模板
                {
                    //直接打开编辑
                    FrmConsentDisplay win = new FrmConsentDisplay();
                    // CurrentPatient must be assigned before FileInfo, because the FileInfo setter
                    // fills patient data into the editor as it loads.
                    win.CurrentPatient = CurrentPatient;
                    win.FileInfo = file;
                    win.Topmost = true;
                    win.ShowInTaskbar = false;
                    win.Show();
                    // Setting Topmost before Show and clearing it after brings the window in front
                    // without keeping it above other windows.
                    win.Topmost = false;
                }
                else
                {
                    //直接打开编辑
                    FrmConsentDisplay win = new FrmConsentDisplay();
                    win.CurrentPatient = CurrentPatient;
                    // With exactly one active child, that child is opened instead of the parent.
                    win.FileInfo = froms[0];
                    win.Topmost = true;
                    win.ShowInTaskbar = false;
                    win.Show();
                    win.Topmost = false;
                }
            }
        }
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            //门诊首页中打开时，取首页选中的病人
            AlneDor.ViewModel.Treatment.TreatmentIndexViewModel model = this.DataContext as AlneDor.ViewModel.Treatment.TreatmentIndexViewModel;
            // In the other branch CurrentPatient is set only when the callback runs; until then it
            // stays null and null is passed on.
            if (model != null)
                CurrentPatient = model.CurrentPatient;
            else    //门诊工作首页中打开时，取其当前病人
                EventAggregator.Default.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", patient => CurrentPatient = patient);
        }
        #endregion
    }
}
