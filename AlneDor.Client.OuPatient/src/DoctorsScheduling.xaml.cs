using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 医生排班：周排班中打开，显示医生的挂号类别排班
    /// </summary>
    public partial class DoctorsScheduling : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isWeek">由周排班打开</param>
        public DoctorsScheduling(bool isWeek)
        {
            InitializeComponent();
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
