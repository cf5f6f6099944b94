using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 收银台
    /// </summary>
    public class FrmCashierViewModel : RedPacketViewModel
    {
        private int _itemsGenre;
        private bool _isShowBsPatInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="openType">打开方式（收银台为0）</param>
        public FrmCashierViewModel(int openType)
        {
        }

        /// <summary>
        /// 查询的项目类别：1项目，3药品和项目
        /// </summary>
        public int ItemsGenre
        {
            get { return _itemsGenre; }
            set { SetProperty(ref _itemsGenre, value); }
        }

        /// <summary>
        /// 是否显示顶部的客人信息
        /// </summary>
        public bool IsShowBsPatInfo
        {
            get { return _isShowBsPatInfo; }
            set { SetProperty(ref _isShowBsPatInfo, value); }
        }

        /// <summary>
        /// 卸载收费界面时处理：取消本界面的订阅
        /// </summary>
        public void FrmCashierUnLoadedExecute()
        {
            Cleanup();
        }
    }
}
