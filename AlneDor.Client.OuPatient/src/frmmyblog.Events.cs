using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 我的博客：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmMyBlog
    {
        /// <summary>
        /// 界面加载：读取医生资料与我的博客列表（操作员不是医生时视图模型关闭本界面）
        /// </summary>
        private void FrmMyBlog_LoadedJoin(object sender, RoutedEventArgs e)
        {
            FrmMyBlog_Loaded(sender, e);
            (DataContext as FrmMyBlogViewMode).UserControlLoadedCommand.Execute(this);
        }
    }
}
