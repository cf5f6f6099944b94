/*
 * A personal profile panel that binds to the blog view model shared through ViewModelManager, and
 * closes itself when its back border is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 个人简介
    /// </summary>
    public partial class BlogPersonalInfo : UserControl
    {
        #region 构造函数
        
        /// <summary>
        /// 构造函数
        /// </summary>
        public BlogPersonalInfo()
        {
            InitializeComponent();

            // The same view model instance is also used by FrmMyBlog and its other sub-panels, so
            // they all see the same state.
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
            // The control removes itself only when its parent is a Panel; under any other parent
            // the click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }
        #endregion
    }
}
