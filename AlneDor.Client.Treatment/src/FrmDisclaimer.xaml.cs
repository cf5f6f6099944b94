using System.Windows;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 免责声明：1 病情分析，2 用药分析
    /// </summary>
    public partial class FrmDisclaimer : Window
    {
        /// <summary>
        /// 按类型显示声明
        /// </summary>
        public FrmDisclaimer(int type)
        {
            InitializeComponent();
            tbkTitle.Text = type == 2 ? "用药分析" : "病情分析";
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
