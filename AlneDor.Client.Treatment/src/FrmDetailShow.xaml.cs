using System.Windows;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 显示说明文字
    /// </summary>
    public partial class FrmDetailShow : Window
    {
        /// <summary>
        /// 显示给定文字
        /// </summary>
        public FrmDetailShow(string detail)
        {
            InitializeComponent();
            txtDetail.Text = detail;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
