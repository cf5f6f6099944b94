/*
 * Binds a newly created view model as the data context. On close it publishes through the view
 * model, then removes itself from its parent panel. Other handlers reset the limit grid with an
 * empty list and open a modal list of companies.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AlneDor.ViewModel.SystemMaintenance;
using AlneDor.Client.Base.BaseForm;

using AlneDor.Toolkit;


namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmVeldaLixDictionaryMaintain : UserControl
    {
        private FrmVeldaLixDictionaryMaintainViewModel _viewModel;

        public FrmVeldaLixDictionaryMaintain()
        {
            InitializeComponent();
            _viewModel = new FrmVeldaLixDictionaryMaintainViewModel();
            this.DataContext = _viewModel;
        }

        #region 检验初始化新增
        /// <summary>
        /// 检验初始化新增
        /// </summary>
        /// <param name="str"></param>
        public FrmVeldaLixDictionaryMaintain(String str)
        {
            // Only this exact string loads the XAML and creates the view model. Any other value
            // leaves _viewModel null and no content loaded.
            if (str == "OpenNewDictionaryMaintain1")
            {
                InitializeComponent();
                _viewModel = new FrmVeldaLixDictionaryMaintainViewModel();
                this.DataContext = _viewModel;
            }
        }
        #endregion

        /// <summary>
        /// 关闭界面控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // A Grid parent also sets IsSub before publishing. Grid derives from Panel, so the
            // removal below still runs for it.
            if (this.Parent is Grid)
            {
                _viewModel.IsSub = true;
            }
            // SubPublish runs for every parent type, and always before the control is detached.
            _viewModel.SubPublish();
            if (this.Parent is Panel)
                (this.Parent as Panel).Children.Remove(this);
        }


        /// <summary>
        /// 新增限制按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddClick(object sender, RoutedEventArgs e)
        {
            // Clears the grid selection first, then gives the view model a new empty limit list.
            dgbsitem.SelectedIndex = -1;
            _viewModel.LstRecipeLimit = new List<Model.BsRecipeLimit>();
        }

        #region 检验新增属性
        /// <summary>
        /// 加工厂事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // @0 in the filter is bound to the first array element, so this lists active BsCompany
            // rows with CompType equal to 1.
            FrmBasicList fc = new FrmBasicList("BsCompany", "IsActive && CompType=@0", new object[] { 1 }, "加工厂");
            fc.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog blocks until the list window closes, and its result is not read here.
            fc.ShowDialog();
        }
        #endregion
    }
}
