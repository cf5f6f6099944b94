/*
 * Code-behind for the patient registration panel, which switches the age entry on a Canvas between
 * two layouts: years with months, and months with days for a baby. Leaving the birth date picker
 * reads Age from the view model and sets the baby box to match. Clicking the box switches the
 * layout directly. Pressing Return in the card number field moves focus to the name field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmRegPatient.xaml 的交互逻辑
    /// </summary>
    public partial class FrmRegPatient : UserControl
    {
        #region 变量申明
        /// <summary>
        /// vm
        /// </summary>
        private NewRegViewModel _viewmodel = null;
        #endregion

        #region 构造函数声明
        /// <summary>
        /// 构造函数声明
        /// </summary>
        public FrmRegPatient()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// 设置年月
        /// </summary>
        private void SetAgeMonths()
        {
            // In this layout the year box and label sit at x 244 and 291. The month pair moves to
            // 315 and 362, and the day pair is hidden.
            this.txtAge.Visibility = Visibility.Visible;
            this.txbAge.Visibility = Visibility.Visible;
            Canvas.SetLeft(this.txtAge, 244);
            Canvas.SetLeft(this.txbAge, 291);
            this.txtDay.Visibility = Visibility.Hidden;
            this.txbDay.Visibility = Visibility.Hidden;
            Canvas.SetLeft(this.txtMonth, 315);
            Canvas.SetLeft(this.txbMonth, 362);
        }

        /// <summary>
        /// 设置月日
        /// </summary>
        private void SetMonthsDays()
        {
            // This mirrors SetAgeMonths. The month pair shifts into the year slots at 244 and 291,
            // and the day pair takes 315 and 362, so the two visible pairs always fill the same
            // two positions.
            this.txtAge.Visibility = Visibility.Hidden;
            this.txbAge.Visibility = Visibility.Hidden;
            Canvas.SetLeft(this.txtMonth, 244);
            Canvas.SetLeft(this.txbMonth, 291);
            this.txtDay.Visibility = Visibility.Visible;
            this.txbDay.Visibility = Visibility.Visible;
            Canvas.SetLeft(this.txtDay, 315);
            Canvas.SetLeft(this.txbDay, 362);
        }

        /// <summary>
        /// 通过就诊卡号查询病人信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) txtName.Focus();
        }

        /// <summary>
        /// 自动换算年龄和月份
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dpkBirthdate_LostFocus(object sender, RoutedEventArgs e)
        {
            // An Age of 0 counts as a baby: the box is ticked and months and days are shown. Any
            // other Age unticks the box and shows years and months.
            if (_viewmodel.Age == 0)
            {
                this.ckBaby.IsChecked = true;
                this.SetMonthsDays();
            }
            else
            {
                this.ckBaby.IsChecked = false;
                this.SetAgeMonths();
            }
        }

        private void dpkBirthdate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
          
        }

        /// <summary>
        /// 检查选择是不是婴儿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ckBaby_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true treats null the same as
            // unchecked.
            if (ckBaby.IsChecked == true)
            {
                this.SetMonthsDays();
            }
            else
            {
                this.SetAgeMonths();
            }
        }
    }
}
