using System;
using System.Collections.Generic;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 诊疗界面ViewModel：命令等属性的存储字段
    /// </summary>
    public partial class FrmTreatmentViewModelNew
    {
        private ICommand _getDiagnoseCommand, _addDiagnoseCommand, _deleteDiagnoseCommand, _countBMICommand, _saveClinicCommand, _printWesternHerbCommand, _getAddMemoListCommand, _usageItemSelectionChangedCommand, _addMedicalHistoryCommand, _bsItemIdTextChangedCommand, _buttonSaveVCommand, _seachPatientInfoCommand, _verifyCommand, _cancelVerifyCommand, _tjLocationSelectionChangedCommand, _saveOrPrintModifyCommand, _refreshFileListCommand, _downloadFileCommand, _reDownloadFileCommand, _openFileCommand,
            _openRootDirectoryCommand, _deleteFileCommand, _upLoadFileCommand, _deleteServerFileCommand, _inputCommand, _determineFileHandleCommand, _listBoxDropCommand, _imageMouseDoubleClickCommand, _deleteImageCommand, _pictureOpenFileDialogClickCommand, _buttonSaveHealthCheckCommand;
        /// <summary>检查项目类型改变时的回调</summary>
        private Action _itemsGenreChange;
        /// <summary>发药记账退款列表</summary>
        private List<OuInvoiceDtl> _lstOuInvoiceDtl;
        /// <summary>已收费处方明细</summary>
        private List<UspOuRecipeDtl> _lstChargedOuRecipeDtl;
        /// <summary>图片所有</summary>
        private List<ToothImage> _lstToothImageAll;
        /// <summary>查询字符串</summary>
        private string _searchString;
    }
}
