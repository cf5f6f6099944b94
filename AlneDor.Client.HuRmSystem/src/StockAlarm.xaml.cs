/*
 * Shows the stock alarm list through one StockAlarmViewModel shared via ViewModelManager, so each
 * time the control loads it points the view model's close, export and reset callbacks at itself
 * and reruns the search. The shared IsOpen flag is raised on construction and lowered on the close
 * paths that actually detach the control. The view closes from a Panel host by removing itself, or
 * from a Window host, where the exit button refreshes the search before closing the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    public partial class StockAlarm : UserControl
    {
        private StockAlarmViewModel _stockAlarm;

        #region 构造函数
        public StockAlarm()
        {
            InitializeComponent();
            // Wiring runs on every load, so the shared view model's callbacks target the most
            // recently loaded instance.
            this.Loaded += (sender, e) =>
             {
                 //获取viewmodel
                _stockAlarm = ViewModelManager.Instance.StockAlarmViewModel;
                 _stockAlarm.ReturnPrewWindow = this.ReturnParentWindow;
                 _stockAlarm.ExportAndClose = this.ExportAndClose;
                 _stockAlarm.ReSetubsItem = this.ReSetItem;

                 this.DataContext = this._stockAlarm;
                 // 共用的视图模型只在创建时读过一次：每次打开按当前库存重读（也清掉上次的勾选）
                 _stockAlarm.SearchCommand.Execute(null);
             };

            // The flag is set at construction, before Loaded assigns the field, so it goes through
            // the singleton directly.
            ViewModelManager.Instance.StockAlarmViewModel.IsOpen = true;
        }
        #endregion
        #region 事件
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is neither a Panel nor a Window, nothing happens and IsOpen stays
            // true.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.StockAlarmViewModel.IsOpen = false;
            }
            else if (this.Parent is Window)
            {
                _stockAlarm.SearchCommand.Execute(null);
                (this.Parent as Window).Close();
                ViewModelManager.Instance.StockAlarmViewModel.IsOpen = false;
            }
        }

        /// <summary>
        /// 返回窗体
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.StockAlarmViewModel.IsOpen = false;
            }
        }

        private void ExportAndClose()
        {
            // With nothing selected the user must confirm; only an explicit false answer keeps the
            // view open, and any other result falls through to closing.
            if (_stockAlarm.Lst == null || _stockAlarm.Lst.Count == 0)
            {
                var result = FrmMessageBox.ShowDialog(string.Format("没有选中任何项目，是否退出导入？"), "系统提示");
                if (result == false)
                    return;
            }
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.StockAlarmViewModel.IsOpen = false;
            }
        }

        private void ReSetItem()
        {
            // Setting ItemID to 0 clears the item chosen in the input control.
            ubsItemId.ItemID = 0;
        }

        private void UControl_Loaded(object sender, RoutedEventArgs e)
        {
            _stockAlarm = ViewModelManager.Instance.StockAlarmViewModel;
            _stockAlarm.ReturnPrewWindow = this.ReturnParentWindow;
            _stockAlarm.ExportAndClose = this.ExportAndClose;
            _stockAlarm.ReSetubsItem = this.ReSetItem;
            this.DataContext = this._stockAlarm;
        }

        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            // Processes the text typed into the item input when it loses focus.
            ubsItemId.TextChanged();
        }
        #endregion

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Same confirmation and close steps as ExportAndClose.
            if (_stockAlarm.Lst == null || _stockAlarm.Lst.Count == 0)
            {
                var result = FrmMessageBox.ShowDialog(string.Format("没有选中任何项目，是否退出导入？"), "系统提示");
                if (result == false)
                    return;
            }
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.StockAlarmViewModel.IsOpen = false;
            }
        }


    }
}
