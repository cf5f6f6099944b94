using System.Windows;
using AlneDor.Model;
using AlneDor.ViewModel.HomeHealth;

namespace AlneDor.Client.HomeHealth
{
    /// <summary>
    /// 订单新增、修改（订单管理按名称 FrmOrderManageAdd 打开）
    /// </summary>
    public partial class FrmOrderManageAdd : Window
    {
        FrmOrderManageAddViewModel _vm;

        /// <summary>
        /// 新增：空白订单
        /// </summary>
        public FrmOrderManageAdd()
            : this(new OuOrderInfo { ServiceTime = System.DateTime.Today })
        {
        }

        /// <summary>
        /// 修改：所选订单
        /// </summary>
        public FrmOrderManageAdd(OuOrderInfo orderInfo)
        {
            InitializeComponent();
            this.DataContext = _vm = new FrmOrderManageAddViewModel(orderInfo);
        }

        /// <summary>
        /// 关闭时通知订单列表刷新
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            if (_vm.UnloadedCommand != null)
                _vm.UnloadedCommand.Execute(null);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
