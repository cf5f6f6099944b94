using System.Windows;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 库存管理首页：模块框的单击转给打开模块的处理
    /// </summary>
    public partial class Inventoryindex
    {
        /// <summary>
        /// 单击模块框中的模块按钮：按按钮的模块（DisplayModule）在内容区打开
        /// </summary>
        private void ModuleBoxControl_Click(object sender, RoutedEventArgs e)
        {
            RadioButton_Click(e.OriginalSource, e);
        }
    }
}
