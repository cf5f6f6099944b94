using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AlneDor.Model;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// 病人有多张会员卡时选择其中一张
    /// </summary>
    public class FrmSelectVipCard : Window
    {
        private readonly DataGrid _dgVipCard;

        private FrmSelectVipCard(List<VipCard> lstVipCard)
        {
            Title = "选择会员卡";
            Width = 480;
            Height = 300;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            _dgVipCard = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, SelectionMode = DataGridSelectionMode.Single, CanUserAddRows = false, ItemsSource = lstVipCard };
            _dgVipCard.Columns.Add(new DataGridTextColumn { Header = "卡号", Binding = new Binding("CardNo"), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            _dgVipCard.Columns.Add(new DataGridTextColumn { Header = "姓名", Binding = new Binding("Name"), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            _dgVipCard.Columns.Add(new DataGridTextColumn { Header = "余额", Binding = new Binding("Balance") { StringFormat = "0.00" }, Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            _dgVipCard.MouseDoubleClick += (s, e) => Confirm();
            if (lstVipCard.Count > 0) _dgVipCard.SelectedIndex = 0;

            Button ok = new Button { Content = "确定", Width = 70, Margin = new Thickness(3), IsDefault = true };
            Button cancel = new Button { Content = "取消", Width = 70, Margin = new Thickness(3), IsCancel = true };
            ok.Click += (s, e) => Confirm();
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(5) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(_dgVipCard);
            Content = panel;
        }

        private void Confirm()
        {
            if (_dgVipCard.SelectedItem is VipCard)
                DialogResult = true;
        }

        /// <summary>
        /// 弹出选择窗体，返回选中的会员卡；取消时返回null
        /// </summary>
        /// <param name="lstVipCard">病人的会员卡</param>
        public static VipCard SelectShow(List<VipCard> lstVipCard)
        {
            FrmSelectVipCard frm = new FrmSelectVipCard(lstVipCard);
            return frm.ShowDialog() == true ? frm._dgVipCard.SelectedItem as VipCard : null;
        }
    }
}
