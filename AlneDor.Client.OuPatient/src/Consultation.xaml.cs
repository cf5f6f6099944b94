using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using AlneDor.Config.Common;
using AlneDor.Client.Base.ControlHelper;
using MessageBox = System.Windows.MessageBox;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// Consultation.xaml 的交互逻辑
    /// </summary>
    public partial class Consultation : UserControl
    {
        string _PatientID;
        string _GroupID;
        string _AttachedPath;
        public Consultation(string groupID,string patientID)
        {
            _AttachedPath = AppDomain.CurrentDomain.BaseDirectory + "Attached";
            InitializeComponent();
            this._GroupID = groupID;
            this._PatientID = patientID;
            // Each phrase template list is filtered by UseType, so reason and advice each show
            // only their own phrases; the filter is set once the control has loaded.
            this.Loaded += delegate{ this.ConsultAdvice.Where = "UseType = @0"; this.ConsultAdvice.WhereArgs = new object[] { "会诊意见和建议" }; this.ConsultReason.Where = "UseType = @0"; this.ConsultReason.WhereArgs = new object[] { "会诊理由和目的" }; };
        }

        /// <summary>
        /// 将long型大小转换为K,MB,GB
        /// </summary>
        /// <param name="Size">大小</param>
        /// <returns>转换后的大小字符串</returns>
        public static string CountSize(Int64 Size)
        {
            string m_strSize = "";
            Int64 FactSize = 0;
            FactSize = Size;
            // Picks the largest unit below 1024 of it, e.g. 1536 gives "1.50 K" and 500 gives
            // "500.00 Byte". Negative sizes fall into the Byte case.
            if (FactSize < 1024.00)
                m_strSize = FactSize.ToString("F2") + " Byte";
            else if (FactSize >= 1024.00 && FactSize < 1048576)
                m_strSize = (FactSize / 1024.00).ToString("F2") + " K";
            else if (FactSize >= 1048576 && FactSize < 1073741824)
                m_strSize = (FactSize / 1024.00 / 1024.00).ToString("F2") + " M";
            else if (FactSize >= 1073741824)
                m_strSize = (FactSize / 1024.00 / 1024.00 / 1024.00).ToString("F2") + " G";
            return m_strSize;
        }

        /// <summary>
        /// 获取附件列表
        /// </summary>
        public void GetAttachedFileList()
        {
            // Clears the list first so calling this again after an add does not duplicate entries.
            this.pnlAttache.Children.Clear();
            // Attachments are stored per patient and then per consultation group under the
            // Attached folder beside the program.
            List<FileInfo> fileList = AlneDor.Config.Common.FileHelper.GetFileList(_AttachedPath + "\\" + _PatientID + "\\" + _GroupID);
            if (fileList.Count > 0)
            {
                foreach (FileInfo fi in fileList)
                {
                    string strSize = CountSize(fi.Length);
                    AttachedFile uc = new AttachedFile(_PatientID, _GroupID, fi.Name, fi.LastWriteTime, strSize);
                    this.pnlAttache.Children.Add(uc);
                }
            }

        }

        //页面加载完成
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            GetAttachedFileList();
        }

        /// <summary>
        /// 添加附件
        /// </summary>
        private void btnAddAttachedFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog saveFileDialog = new Microsoft.Win32.OpenFileDialog();
            saveFileDialog.Filter = "所有文件(*.*)|*.*";
            saveFileDialog.RestoreDirectory = true;
            bool? showDialog = saveFileDialog.ShowDialog();
            if (showDialog == true)
            {
                string localFilePath = saveFileDialog.FileName;

                string folder =_AttachedPath + "\\" + _PatientID + "\\" + _GroupID;
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // Keeps only the file name from the chosen path so the copy lands directly in the
                // consultation folder.
                int index=localFilePath.LastIndexOf("\\");
                string filename = localFilePath.Substring(index + 1, localFilePath.Length - 1 - index);
                // Overwrite is on, so adding a file with the same name replaces the earlier
                // attachment.
                System.IO.File.Copy(localFilePath, folder+"\\"+filename, true);
                GetAttachedFileList();
            }
        }
    }
}
