using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 病人文件：病人在文件服务器上的报告文件与本机已下载的文件
    /// </summary>
    public class FileUploadingViewModel : ViewModelBase
    {
        private uspHisOuPatientQry _currentPatient;
        private ObservableCollection<FileTempate> _fileList = new ObservableCollection<FileTempate>();
        private readonly string _patientFile = AppDomain.CurrentDomain.BaseDirectory + "PatientFile";

        public FileUploadingViewModel()
        {
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FileUploadingViewModel-刷新客人文件", patient => { CurrentPatient = patient; RefreshFileList(); });
            // 打开时取门诊工作首页当前的病人；没有时取门诊首页（TreatmentIndex）选中的病人
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", patient => CurrentPatient = patient);
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", patient => { if (CurrentPatient == null) CurrentPatient = patient; });
            RefreshFileList();
        }

        /// <summary>当前病人</summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { SetProperty(ref _currentPatient, value); }
        }

        /// <summary>病人的文件（新的在前）</summary>
        public ObservableCollection<FileTempate> FileList
        {
            get { return _fileList; }
            set { SetProperty(ref _fileList, value); }
        }

        /// <summary>
        /// 重取当前病人的文件：服务器上的（本机已有同名文件的按本机文件列）加上只在本机的
        /// </summary>
        public void RefreshFileList()
        {
            if (CurrentPatient == null)
            {
                FileList = new ObservableCollection<FileTempate>();
                return;
            }
            List<FileInfo> localFiles = FileHelper.GetFileList(_patientFile + @"\" + CurrentPatient.PatId + @"\ReportFile");
            List<FileTempate> list = new List<FileTempate>();
            ReturnValue response = CommonServices.GetFileInfoListByPatID(CurrentPatient.PatId);
            PMFileReturnValue files = response != null && response.ErrorCode == 0 ? response.Returns as PMFileReturnValue : null;
            if (files != null && files.FileList != null)
            {
                foreach (FileInfoEx item in files.FileList)
                {
                    FileInfo local = localFiles.Find(t => t.Name == item.Name);
                    list.Add(local != null
                        ? NewFile(local.Name, local.CreationTime, local.LastWriteTime, local.Length, FileType.Local, false, item.DirectoryName, local.DirectoryName)
                        : NewFile(item.Name, item.CreationTime, item.LastWriteTime, item.Length, FileType.Server, false, item.DirectoryName, ""));
                }
            }
            foreach (FileInfo local in localFiles.Where(t => !list.Any(f => f.Name == t.Name)))
                list.Add(NewFile(local.Name, local.CreationTime, local.LastWriteTime, local.Length, FileType.Local, true, "", local.DirectoryName));
            FileList = new ObservableCollection<FileTempate>(list.OrderByDescending(t => t.CreationTime));
        }

        private static FileTempate NewFile(string name, DateTime creationTime, DateTime lastWriteTime, long length, FileType type, bool isLocalFile, string fileLink, string filePath)
        {
            return new FileTempate
            {
                Name = name,
                CreationTime = creationTime,
                LastWriteTime = lastWriteTime,
                FileSize = length >= 1024 * 1024 ? (length / 1024.0 / 1024.0).ToString("0.00") + "MB" : (length / 1024.0).ToString("0.00") + "KB",
                Status = (int)type,
                IsLocalFile = isLocalFile,
                FileLink = fileLink,
                FilePath = filePath
            };
        }
    }
}
