/*
 * A related-articles panel bound to the shared blog view model; clicking its back border removes
 * it from its parent panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 相关文章
    /// </summary>
    public partial class FrmBlogRelatedAticles : UserControl
    {
        #region 构造函数
         /// <summary>
        /// 构造函数
        /// </summary>
        public FrmBlogRelatedAticles()
        {
            InitializeComponent();

            // Uses the same view model instance as FrmMyBlog, which creates this panel inside its
            // own content area.
            this.DataContext = ViewModelManager.Instance.FrmMyBlogViewMode;
        }
        #endregion
        #region 事件
        

        /// <summary>
        /// 关闭Filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BorderBack_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Removal works only when the direct parent is a Panel; otherwise the panel stays
            // open.
            if (this.Parent is Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
