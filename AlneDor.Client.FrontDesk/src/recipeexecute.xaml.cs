/*
 * Inspection execution list screen. The view model is created and set as data context before
 * InitializeComponent. The back button clears IsOpened and removes the screen from its parent
 * Panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 检查执行单
    /// </summary>
    public partial class RecipeExecute : UserControl
    {
        RecipeExecuteViewModel recipeExecuteViewModel;

        public RecipeExecute()
        {
            recipeExecuteViewModel = new RecipeExecuteViewModel();
            this.DataContext = recipeExecuteViewModel;
            InitializeComponent();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                // Both steps happen only when the parent is a Panel; otherwise IsOpened stays true
                // and the screen remains.
                recipeExecuteViewModel.IsOpened = false;
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
