/*
 * Hosts an embedded EHR editor control in a window that loads a template document for a patient,
 * lets the user print it, and saves it back as a new template record. The constructor makes sure
 * the editor's COM class is registered, then licenses the editor and puts it in view mode.
 * Assigning FileInfo creates a new document filled with CurrentPatient's data and opens the
 * template's .emt bytes from the server, recording the name and the parent ID that a save will
 * use. Saving asks for a name, uploads the editor's binary, adds an EmrTemplate row, closes the
 * window and publishes true on this window's event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AxEHREDITORLib;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows;
namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmConsentDisplay.xaml 的交互逻辑
    /// </summary>
    public partial class FrmConsentDisplay
    {
        /// <summary>
        /// Name without the .emt extension; set by FileInfo and replaced by the name chosen when
        /// saving.
        /// </summary>
        private string FileName;
        /// <summary>
        /// ID that a saved copy receives as its ParentId.
        /// </summary>
        private int ParentId = 0;
        /// <summary>
        /// Set when the FileInfo setter throws; btnSave_Click then does nothing.
        /// </summary>
        private bool loadFailed = false;
        public AlneDor.Model.Custom.uspHisOuPatientQry CurrentPatient = null;
        /// <summary>
        /// Aggregator keyed by this class's full name; listeners on the same key learn of a
        /// successful save.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.Client.OuPatient.FrmConsentDisplay");
        public FrmConsentDisplay()
        {
            try
            {
                // If the editor's class ID is absent from HKEY_CLASSES_ROOT the control is
                // registered; any exception during the check or registration leads to an
                // unregister followed by a fresh register.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\{24629E71-0AD9-4CEA-ACAF-16AE945E2C6C}\\");
                if (key == null)
                {
                    RegEmrOcx.DllRegisterServer();
                }
            }
            catch
            {
                RegEmrOcx.DllUnregisterServer();
                RegEmrOcx.DllRegisterServer();
            }
            // Owner is set before the window is shown so CenterOwner can centre it on the main
            // window.
            this.Owner = System.Windows.Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            InitializeComponent();
            this.emrEditor.ShowToolbar(false);
            this.Loaded += new RoutedEventHandler(FrmConsentDisplay_Loaded);
            //授权
            this.emrEditor.UniversalBoolFunction("YOUR-EDITOR-LICENSE-KEY", "", 98, 2010100958);

            //设置文书编辑器为只读
            this.emrEditor.SetDocumentStatus((int)DocumentStatus.DS_VIEW);
        }

        /// <summary>
        /// 文件信息
        /// </summary>
        public object FileInfo
        {
            set
            {
                // Any failure while loading shows the error, and the document cannot then be saved.
                loadFailed = false;
                try
                {
                    //设置文书编辑器为可编辑状态
                    this.emrEditor.SetDocumentStatus((int)DocumentStatus.DS_EDIT);
                    //生成一份新的病历
                    this.emrEditor.FileNew();
                    // CurrentPatient is read here, so it must be assigned before FileInfo.
                    this.emrEditor.InitData(CurrentPatient, "");
                    if (value is EmrTemplate)
                    {
                        byte[] fileByte = CommonServices.GetFileStream((value as EmrTemplate).FileName + ".emt");
                        // When no bytes come back, or the value is not an EmrTemplate, the blank
                        // new document stays open and FileName and ParentId keep their earlier
                        // values.
                        if (fileByte != null)
                        {
                            this.emrEditor.FileOpen(fileByte);
                            FileName = (value as EmrTemplate).FileName;
                            // Example: a top-level template with ID 7 gives ParentId 7, so a saved
                            // copy sits beneath it; a template with ID 12 under parent 7 also
                            // gives 7, so its copy sits beside it.
                            if ((value as EmrTemplate).ParentId == 0)
                            {
                                ParentId = (value as EmrTemplate).ID;
                            }
                            else
                            {
                                ParentId = (value as EmrTemplate).ParentId;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    loadFailed = true;
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }
        
        void FrmConsentDisplay_Loaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            this.emrEditor.Print((short)0);
        }
        
        /// <summary>
        /// 窗体移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is System.Windows.Window)
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    // DragMove throws unless the left button is down, hence the check.
                    this.DragMove();
                }
            }
        }
        private void ContentControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Maximized)
            {
                //把窗口的状态设置为正常大小
                this.WindowState = System.Windows.WindowState.Normal;
            }
            else
            {
                //限制最大高度，避免最大化时遮挡任务栏
                this.MaxHeight = System.Windows.SystemParameters.WorkArea.Height + 18;
                //把窗口的状态设置为最大化（这时就相当于用户在窗口上点最大化按钮）
                this.WindowState = System.Windows.WindowState.Maximized;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (loadFailed)
            {
                return;
            }
            // Key true means the user confirmed; Value is the chosen name, offered starting from
            // the current FileName.
            KeyValuePair<bool?, string> reg = ConsentFileNameWindow.ShowDialog(FileName);
            if (reg.Key == true)
            {
                // Local time to the second as 14 digits, so two saves within the same second get
                // the same code.
                string code = DateTime.Now.ToString("yyyyMMddHHmmss");
                FileName = reg.Value;
                //保存病历至服务器
                CommonServices.SaveFileStream(FileName + ".emt", this.emrEditor.GetBinary());
                EmrTemplate doc = new EmrTemplate();
                doc.FileName = FileName;
                doc.ParentId = ParentId;
                doc.IsActive = true;
                //以日期为编码
                doc.Code = code;
                DBClientService.Add<EmrTemplate>(doc);

                //窗体关闭
                this.Close();

                // Published after Close, so subscribers are notified once the window has already
                // closed.
                SelfEventAggregator.Publish<bool>(true);

            }
        }
    }
}
