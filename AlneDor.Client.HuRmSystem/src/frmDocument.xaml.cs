/*
 * Shows a document list. The constructor creates FrmDocumentViewModel, gives it a callback that
 * selects the first row of dataGrid1, and binds it as DataContext. The close button removes the
 * control from a Panel parent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// FrmDocument.xaml 的交互逻辑
    /// </summary>
    public partial class FrmDocument : UserControl
    {

        FrmDocumentViewModel frmDocumentViewModel;

        public FrmDocument()
        {
            InitializeComponent();
            this.frmDocumentViewModel = new FrmDocumentViewModel();
            frmDocumentViewModel.SelectFirstItem = SelectFirstItem;
            this.DataContext = frmDocumentViewModel;

            // Loaded fires again whenever the control is re-added to the tree, so the data is
            // reloaded each time.
            Loaded += (sender, e) => { frmDocumentViewModel.LoadDataExcute(); };
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);

            }
        }

        private void SelectFirstItem()
        {
            // The view model calls this through its SelectFirstItem delegate; index 0 is the first
            // row.
            dataGrid1.SelectedIndex = 0;
        }

    }
}
