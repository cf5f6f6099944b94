using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 排队叫号：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQueueSystemY
    {
        /// <summary>
        /// 选择楼层：重新读取候诊与叫号列表
        /// </summary>
        private void cobDoctor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.LocationSelectionChangedCommand.Execute(cobDoctor.SelectedItem);
        }

        /// <summary>
        /// 双击候诊病人：叫号
        /// </summary>
        private void dgPaymentWay_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _vm.DrgMouseDoubleClickCommand.Execute(dgPaymentWay.SelectedItem);
        }
    }
}
