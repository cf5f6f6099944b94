/*
 * Search screen whose data context is a new PitViewModel. Its back button removes it from the
 * parent Panel, and key-ups in the search box stay with that box.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
    public partial class pit : UserControl
    {
        #region 属性
        private PitViewModel _vw = null;
        #endregion

        #region 构造函数
        public pit()
        {
            InitializeComponent();
            this._vw = new PitViewModel();
            this.DataContext = _vw;
        }
        #endregion

        #region 绑定事件返回按钮
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #endregion

        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
             // The box keeps focus, and the routed KeyUp is marked handled, so bubbling handlers
             // on ancestors that skip handled events never see it.
             this.txtSearch.Focus();
            e.Handled = true;
        }
    }
}
