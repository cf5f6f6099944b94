/*
 * Shows the in/out detail query view, bound to an InOutDtlViewModel that receives the item
 * selector plus callbacks to close the view and clear the selector. Once loaded, the company combo
 * is limited by a parameterized filter. After a selection, a key event moves focus to the
 * selector's text box, and losing focus calls TextChanged and then runs the view model's command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 住房系统入出明细
    /// </summary>
    public partial class InOutDtl : UserControl
    {
        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public InOutDtl()
        {
            InitializeComponent();

            //初始化viewmodel
            InOutDtlViewModel zViewModel = new InOutDtlViewModel();
            zViewModel.ReturnPrewWindow = ReturnParentWindow;
            // InitItemControl is called before RefreshBsItem is assigned, so that callback is not
            // yet set while the control is being initialized.
            zViewModel.InitItemControl(ubsItemId);
            zViewModel.RefreshBsItem = RefreshItemControl;
            this.DataContext = zViewModel;
            this.Loaded += InOutDtl_Loaded;
        }

        /// <summary>
        /// 加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void InOutDtl_Loaded(object sender, RoutedEventArgs e)
        {
            // The placeholder @0 in the expression takes the first entry of WhereArgs, here 2;
            // because this runs on Loaded, a view loaded again resets the same values.
            this.cboCompany.Where = "IsActive && CompType=@0";
            this.cboCompany.WhereArgs = new object[] { 2 };
        }

        /// <summary>
        /// 切换焦点到BsItemControl.ItemControl[0].TextFocus();
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            if (ubsItemId.SelectBsItemInfo != null)
            {
                // With no selection, or with IsEnter set, focus is left where it is.
                if (!this.ubsItemId.IsEnter)
                {
                    //将基础项目的焦点移动到文本框
                    this.ubsItemId.TextFocus();
                }
            }
        }

        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            ubsItemId.TextChanged();
            (DataContext as InOutDtlViewModel).BsItemControlLostFocusCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e });
        }

        /// <summary>
        /// 刷新基础控件中的文本和选中对象项
        /// </summary>
        private void RefreshItemControl()
        {
            // Called by the view model through RefreshBsItem to drop the current selection.
            ubsItemId.DeleteSelectItem();
        }

        /// <summary>
        /// 返回按钮单击行为(关闭弹出窗口)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }


        private void ReturnParentWindow()
        {
            // Same removal as the back button, exposed to the view model as ReturnPrewWindow so it
            // can close the view itself.
            if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }


    }
}
