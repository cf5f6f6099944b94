/*
 * Lets the user add a salary item by name, marked as an earning or a deduction by a checkbox, and
 * saves it as a BSWageDetailType record. The trimmed name is rejected if empty, if it contains
 * path characters, if it matches a fixed grid header, or if a lookup by Name returns any record.
 * Close, cancel and a successful save each detach the control from its parent Panel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.ViewModel.AssistFunction;

namespace AlneDor.Client.AssistFunction
{
    public partial class SalaryItemName : UserControl
    {
        public SalaryItemName()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close and cancel both remove this control from its parent Panel. If hosted
            // elsewhere, nothing happens.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 确定：新增工资项目（收入项或扣除项），工资管理重新打开后按它建列
        /// </summary>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            string name = txtName.Text.Trim();
            if (name == "")
            {
                FrmMessageRemind.Show("请填写工资项目！", "系统提示");
                return;
            }
            // 工资表按项目名建列（也是表格列的绑定路径，不能含路径符号），不能与已有项目或固定列同名
            if (name.IndexOfAny(new[] { '.', '/', '[', ']', '(', ')' }) >= 0)
            {
                FrmMessageRemind.Show("工资项目不能含有 . / [ ] ( ) ！", "系统提示");
                return;
            }
            // The fixed header names are compared with OrdinalIgnoreCase, so a name differing from
            // one of them only in letter case is still refused.
            if (new[] { WageManageViewModel.GRID_HEARER_EMID, WageManageViewModel.GRID_HEARER_NAME, WageManageViewModel.GRID_HEARER_WAGEAMOUNT, WageManageViewModel.GRID_HEARER_WAGEFACT }.Contains(name, System.StringComparer.OrdinalIgnoreCase) || DBClientService.GetList<BSWageDetailType>("Name=@0", name).Count > 0)
            {
                FrmMessageRemind.Show("该工资项目已存在！", "系统提示");
                return;
            }
            // IsDeduct is true only when the checkbox is checked; a null (indeterminate) state
            // saves as an earning. New items start active.
            DBClientService.Add(new BSWageDetailType { Name = name, IsDeduct = chkIsDeduct.IsChecked == true, IsActive = true });
            FrmMessageRemind.Show("保存成功！重新打开工资管理后列出该项目。", "系统提示");
            // Each earlier rejection returns and keeps the form open, so the panel is closed only
            // after a successful add.
            BtnCancel_Click(sender, e);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
