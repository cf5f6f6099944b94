using System.Windows.Input;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 病人全部信息ViewModel：命令属性的存储字段
    /// </summary>
    public partial class FrmPatientAllInfoViewModel
    {
        private ICommand _upLoadFileCommand, _deleteServerFileCommand, _refreshFileListCommand, _inputCommand, _listBoxDropCommand, _getPurchaseOrderDtlCommand, _saveOrderStatusCommand, _ouIsShowCommand;
    }
}
