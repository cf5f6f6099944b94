/*
 * A comment panel that shares the blog view model, closes itself from its back button, and moves
 * the caret to the end of the reply box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 评论:
    /// </summary>
    public partial class FrmBlogMessage : UserControl
    {
        #region 构造函数
        public FrmBlogMessage()
        {
            InitializeComponent();

            // Shared with the other blog panels, so comments shown here follow the same view model
            // state.
            this.DataContext = ViewModelManager.Instance.FrmMyBlogViewMode;
        }
        #endregion
        #region 事件
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #endregion

        private void btnReply_Click(object sender, RoutedEventArgs e)
        {
            // A zero-length selection at Text.Length puts the caret after the last character, so
            // focusing then lets the user keep typing after any existing text.
            ReplyTextBox.Select(ReplyTextBox.Text.Length, 0);
            ReplyTextBox.Focus();
        }
    }
}
