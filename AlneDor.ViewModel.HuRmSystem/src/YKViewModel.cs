namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库存盘点视图模型（库存盘点界面WarehouseStock用，盘点的做法同FrmInventoryViewModel）
    /// </summary>
    public class YKViewModel : FrmInventoryViewModel
    {
    }
}
