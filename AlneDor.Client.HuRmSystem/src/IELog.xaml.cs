/*
 * Shows the inventory ledger view, bound to a HuStoreLogViewModel that gets a reset callback and
 * the item selector control. Key and focus events from the selector are routed here: a selected
 * item sends focus to its text box, and losing focus passes the selector and event to the view
 * model's command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 住房系统库存借贷流水账
    /// </summary>
    public partial class IELog : UserControl
    {
        //==========view模型
        public IELog()
        {
            InitializeComponent();
            //初始化viewmodel
            HuStoreLogViewModel zViewModel = new HuStoreLogViewModel();
            zViewModel.ReSetubsItem = ReSetItem;
            zViewModel.InitItemControl(ubsItemId);
            this.DataContext = zViewModel;
        }

        /// <summary>
        /// 重置物资字典datagrid
        /// </summary>
        private void ReSetItem()
        {
            // Zero clears the selected item; the view model triggers this through ReSetubsItem.
            ubsItemId.ItemID = 0;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            if (ubsItemId.SelectBsItemInfo != null)
            {
                if (!this.ubsItemId.IsEnter)
                {
                    //将基础项目的焦点移动到文本框
                    this.ubsItemId.TextFocus();
                }
            }
        }

        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            // The cast relies on DataContext still being the HuStoreLogViewModel assigned in the
            // constructor; the command receives the selector as Sender.
            ubsItemId.TextChanged();
            (DataContext as HuStoreLogViewModel).BsItemControlLostFocusCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e });
        }

    }
}
