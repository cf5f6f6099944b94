using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 会诊建议：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmConsultations
    {
        /// <summary>
        /// 界面加载后读取当前病人的会诊记录
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 保存会诊建议（保存命令在视图模型载入完成后才有）
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (vm.ButtonSaveModifyCommand != null)
                vm.ButtonSaveModifyCommand.Execute(null);
        }

        /// <summary>
        /// 会诊建议文本变化：标记编辑的医生（Tag 为医生类别 1-5）；只算键入，载入记录时填入的文本不算
        /// </summary>
        private void Record_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.TextChangedCommand != null && (sender as FrameworkElement).IsKeyboardFocusWithin)
                vm.TextChangedCommand.Execute((sender as FrameworkElement).Tag);
        }
    }
}
