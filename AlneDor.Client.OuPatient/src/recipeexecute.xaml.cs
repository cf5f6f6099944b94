/*
 * Code-behind that gives the recipe execution screen its own RecipeExecuteViewModel. On back, it
 * marks the view model closed through IsOpened before removing the control from its parent Panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// recipeExecute.xaml 的交互逻辑
    /// </summary>
    public partial class RecipeExecute : UserControl
    {
        #region --字段--

        private RecipeExecuteViewModel vm;

        #endregion

        #region --构造函数--

        public RecipeExecute()
        {
            vm = new RecipeExecuteViewModel();
            // DataContext is set before InitializeComponent, so bindings created while loading the
            // XAML already see the view model.
            DataContext = vm;
            InitializeComponent();
        }

        #endregion

        #region--事件--

        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)  //是Panel表示该控件已经打开，则关闭
            {
                vm.IsOpened = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void txtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        #endregion

    }
}
