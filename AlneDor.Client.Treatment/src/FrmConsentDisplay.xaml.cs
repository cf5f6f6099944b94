/*
 * Shows a consent document in an embedded EMR editor control and saves it either as a new template
 * or as a patient record. The constructor re-registers the editor's COM control before the XAML
 * loads. The FileInfo setter then starts a new document, fills in CurrentPatient and opens the
 * template file, so the patient must be set first. Saving as a template uploads the .emt file and
 * adds an EmrTemplate row under the same parent. Saving as a record uploads a time-stamped .emt
 * and then appends that time to the patient's .mem list on the server. Both paths publish true on
 * this window's own event aggregator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using ConsentFileNameWindow = AlneDor.Client.OuPatient.ConsentFileNameWindow;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmConsentDisplay.xaml 的交互逻辑
    /// </summary>
    public partial class FrmConsentDisplay : Window
    {
        #region 变量
        /// <summary>
        /// Parent ID that a template saved from this window is filed under; FileInfo sets it.
        /// </summary>
        int ParentId = 0;
        /// <summary>
        /// Set when the FileInfo setter threw; btnSave_Click then refuses to save.
        /// </summary>
        bool loadFailed = false;
        public uspHisOuPatientQry CurrentPatient = null;
        /// <summary>
        /// Base name without .emt; null until a template file loads, then replaced by the name
        /// entered on save.
        /// </summary>
        string FileName;
        //创建事件聚合器
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.Client.OuPatient.FrmConsentDisplay");
        #endregion

        #region 构造
        public FrmConsentDisplay()
        {
            #region 重新注册电子病历控件
            try
            {
                // Missing key means register only; an existing key means unregister and then
                // register; any exception, including one from opening the key, also leads to
                // unregister and register.
                using (RegistryKey regkey = Registry.ClassesRoot.OpenSubKey("CLSID\\{24629E71-0AD9-4CEA-ACAF-16AE945E2C6C}\\"))
                {
                    if (regkey == null)
                        RegEmrOcx.DllRegisterServer();
                    else
                    {
                        RegEmrOcx.DllUnregisterServer();
                        RegEmrOcx.DllRegisterServer();
                    }
                }
            }
            catch
            {
                RegEmrOcx.DllUnregisterServer();
                RegEmrOcx.DllRegisterServer();
            }
            #endregion
            // Owner is set before InitializeComponent so that CenterOwner places the window over
            // the main window.
            Owner = Application.Current.MainWindow;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            InitializeComponent();
            emrEditor.ShowToolbar(false);
            this.Loaded += new RoutedEventHandler(FrmConsentDisplay_Loaded);

            emrEditor.UniversalBoolFunction("YOUR-EMR-LICENSE-KEY", "", 98, 2010100958);
            // This status applies before any document loads; the FileInfo setter switches it to 1
            // before it starts a new document.
            emrEditor.SetDocumentStatus(2);
        }
        /// <summary>
        /// 载入模板信息
        /// </summary>
        public object FileInfo
        {
            set
            {
                // Reset on each load so that a failure on an earlier load does not block saving
                // after a later one succeeds.
                loadFailed = false;
                try
                {
                    // The setter starts a new document and loads patient data before opening the
                    // template, so CurrentPatient must be set first. Any exception is shown, and the
                    // blank document then cannot be saved as a template.
                    emrEditor.SetDocumentStatus(1);
                    this.emrEditor.FileNew();
                    byte[] fileStream;
                    emrEditor.InitData(CurrentPatient, "");

                    // A value that is not an EmrTemplate raises no error and leaves the blank
                    // document filled with patient data.
                    if (value is EmrTemplate)       //模板类型下，读取模板文件
                    {
                        fileStream = CommonServices.GetFileStream((value as EmrTemplate).FileName + ".emt");
                        // If the server returns null, the editor keeps the blank document, and
                        // FileName and ParentId keep their previous values.
                        if (fileStream != null)
                        {
                            emrEditor.FileOpen(fileStream);
                            FileName = (value as EmrTemplate).FileName;
                            // Example: top-level template ID 7 (ParentId 0) gives ParentId 7;
                            // child ID 12 with ParentId 7 also gives 7, so a copy saved from
                            // either joins the children of template 7.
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
        #endregion

        #region 事件

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            emrEditor.Print(0);
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Window)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // DragMove is called only while the left button is down, because WPF's
                    // DragMove throws otherwise.
                    this.DragMove();
                }
            }
        }
        //双击放大
        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Maximized)
                this.WindowState = System.Windows.WindowState.Normal;
            else
            {
                // MaxHeight is set before maximizing, to the work area height plus 18.
                this.MaxHeight = SystemParameters.WorkArea.Height + 18;
                this.WindowState = System.Windows.WindowState.Maximized;
            }
        }



        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Returns without any message, so a failed load makes the save button do nothing.
            if (loadFailed)
            {
                return;
            }
            KeyValuePair<bool?, string> newbtn = ConsentFileNameWindow.ShowDialog(FileName);
            // Key is a nullable bool; a cancelled or closed dialog (false or null) saves nothing.
            if (newbtn.Key == true)
            {
                // A 14-digit local timestamp stored as the new row's Code.
                string time = DateTime.Now.ToString("yyyyMMddHHmmss");
                FileName = newbtn.Value;
                // The name entered in the dialog names both the uploaded file and the row's
                // FileName, so the row and the file stay matched.
                CommonServices.SaveFileStream(FileName + ".emt", emrEditor.GetBinary());
                EmrTemplate emrem = new EmrTemplate();
                emrem.FileName = FileName;
                emrem.ParentId = ParentId;
                emrem.IsActive = true;
                emrem.Code = time;
                DBClientService.Add<EmrTemplate>(emrem);
                // The window closes before Publish runs, so subscribers are notified after it is
                // gone.
                this.Close();
                //发送事件通知 表单保存成功
                SelfEventAggregator.Publish<bool>(true);
            }
        }

        /// <summary>
        /// SaveMemFile 保存MEM文件
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="code"></param>
        private void SaveMemFile(string strPath, string code)
        {
            // Refreshes .\Emr\<PatId>.mem from the server copy (as FrmMedicalRecord's delete does),
            // appends the save time, rereads the whole file and uploads it as
            // MedicalRecord\<PatId>.mem, so the server copy lists every save time. The .\Emr
            // folder must exist, because FileMode.Append creates the file but not the folder.
            byte[] arrFile = CommonServices.GetFileStream("MedicalRecord\\" + strPath + ".mem");
            if (arrFile != null) File.WriteAllBytes(".\\Emr\\" + strPath + ".mem", arrFile);
            FileStream fs = new FileStream(".\\Emr\\" + strPath + ".mem", FileMode.Append);
            byte[] writeBuffer = Encoding.Default.GetBytes(code + "\r\n");
            fs.Write(writeBuffer, 0, writeBuffer.Length);
            fs.Flush();
            fs.Close();
            StreamReader sr = new StreamReader(".\\Emr\\" + strPath + ".mem", Encoding.Default);
            string content = "";
            string Line;
            // Rebuilt line by line with CRLF after each line, so the uploaded text always ends
            // with a line break.
            while ((Line = sr.ReadLine()) != null)
            {
                content = content + Line + "\r\n";
            }
            sr.Close();
            Thread.Sleep(650);
            // The local file name comes from strPath but the upload uses CurrentPatient.PatId; the
            // two match when strPath is that ID, as btnSaveFile_Click passes it.
            UpdateEmrMem(content, this.CurrentPatient.PatId);
        }

        /// <summary>
        /// 保存MEM文件到服务器
        /// </summary>
        /// <param name="strline"></param>
        /// <param name="nId"></param>
        public void UpdateEmrMem(string strline, int nId)
        {
            // Overwrites the server file with the text passed in, so callers must send the whole
            // list and not just the new line.
            CommonServices.SaveFileStream(@"MedicalRecord\" + nId.ToString() + ".mem", Encoding.Default.GetBytes(strline));
            //发送事件通知 表单保存成功
            SelfEventAggregator.Publish<bool>(true);
        }

        /// <summary>
        /// btnSaveFile_Click保存病历事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveFile_Click(object sender, RoutedEventArgs e)
        {
            Thread.Sleep(650);
            // The same string is reused as the .mem line, so each .mem entry matches the suffix of
            // an .emt file name saved here.
            string time = DateTime.Now.ToString("yyyy年MM月dd日_HH时mm分ss秒");
            // Requires CurrentPatient to be set, since PatId builds both this file name and the
            // .mem name.
            CommonServices.SaveFileStream(@"MedicalRecord\" + this.CurrentPatient.PatId.ToString() + "_" + time + ".emt", emrEditor.GetBinary());
            //发送事件通知 最新的表单信息
            SelfEventAggregator.Publish<bool>(true);
            // The modal box blocks until dismissed, so the .mem update runs only afterwards;
            // notification is published here and again in UpdateEmrMem.
            System.Windows.MessageBox.Show("病历已保存!");
            SaveMemFile(this.CurrentPatient.PatId.ToString(), time);
        }

        private void emrEditor_KeyDownEvent(object sender, AxEHREDITORLib._DEHREditorEvents_KeyDownEvent e)
        {
            try
            {
                // Exceptions from the editor calls are caught and shown instead of escaping the
                // ActiveX event handler.
                if (e.keyCode == 3)          //ctrl+C
                    emrEditor.EditCopy();
                if (e.keyCode == 22)         //ctrl+v
                    emrEditor.EditPaste();
                if (e.keyCode == 26)         //ctrl+Z
                    emrEditor.EditUnDo();
            }
            catch (Exception ex)
            {
                AlneDor.Toolkit.MessageBox.Show("操作出错：" + ex.Message);
            }
        }
        #endregion
    }
}
