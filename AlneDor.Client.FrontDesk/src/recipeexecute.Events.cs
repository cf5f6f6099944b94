using System.Windows;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 检查执行单：界面事件转给视图模型的命令
    /// </summary>
    public partial class RecipeExecute
    {
        /// <summary>
        /// 界面加载：没有当前病人时关闭界面，否则加载医嘱执行单
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            recipeExecuteViewModel.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 界面卸载：清空列表并取消订阅；被宿主移走（切换模块）时还解锁病人，与返回相同
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Parent == null)
                recipeExecuteViewModel.IsOpened = false;
            recipeExecuteViewModel.UserControlUnLoadedCommand.Execute(null);
        }
    }
}
