using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库存警报（主界面、采购计划的导入）：即低库存警报，导入的物品按本类型发给采购计划（QSViewModel）
    /// </summary>
    public class StockAlarmViewModel : FrmOutStockAlarmViewModel
    {
        /// <summary>
        /// 警报界面是否打开
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

        /// <summary>
        /// 选中导入采购计划的物品
        /// </summary>
        public List<uspHuStoreUnderLineWarningQry> Lst
        {
            get { return UspHuStoreUnderLineWarningQryList; }
        }
    }
}
