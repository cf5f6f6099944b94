using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 挂号：界面事件转给视图模型的命令
    /// </summary>
    public partial class Register
    {
        /// <summary>
        /// 卡号回车：按卡号调出病人（在焦点移走、按编辑状态设置界面之前）
        /// </summary>
        private void txtCardNo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                _regViewModel.SearchPatientCommand.Execute(null);
        }

        /// <summary>
        /// 时段改变：重取限号类别与医生（界面初次选中时不处理，下同）
        /// </summary>
        private void cobTimeQuantum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0) _regViewModel.BsRegTimeSpanChangeCommand.Execute(null);
        }

        /// <summary>
        /// 诊所改变：重取医生
        /// </summary>
        private void cobRegdept_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0) _regViewModel.BsLocationgSelectionChangedCommand.Execute(null);
        }

        /// <summary>
        /// 医生改变：带出挂号类别与费用
        /// </summary>
        private void cobRegDoc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0) _regViewModel.BsDoctorSelectionChangedCommand.Execute(null);
        }
    }
}
