using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 评论：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmBlogMessage
    {
        /// <summary>
        /// 界面加载：读取所选博文的评论（未选博文时没有评论可读）
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            FrmMyBlogViewMode vm = DataContext as FrmMyBlogViewMode;
            if (vm.CurrentBlogContentInfo != null)
                vm.UserControlLoadedCommentCommand.Execute(this);
        }
    }
}
