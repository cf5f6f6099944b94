using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AlneDor.Config.Common;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// ConsultationView.xaml 的交互逻辑
    /// </summary>
    public partial class ConsultationView : UserControl
    {
        string _AttachedPath = AppDomain.CurrentDomain.BaseDirectory + "Attached";
        public string _PatientID;
        public string _GroupID;
        public ConsultationView()
        {
            InitializeComponent();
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
            // Same unit conversion as in Consultation, e.g. 1048576 gives "1.00 M".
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
            this.pnlAttache.Children.Clear();
            List<FileInfo> fileList = AlneDor.Config.Common.FileHelper.GetFileList(_AttachedPath + "\\" + _PatientID + "\\" + _GroupID);
            // _PatientID and _GroupID are public fields and are not set in the constructor; they
            // must be assigned before Loaded, or the list is read from a path with empty parts.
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
    }
}
