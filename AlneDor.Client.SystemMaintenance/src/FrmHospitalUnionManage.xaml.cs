/*
 * Code-behind for a view bound to a fresh HospitalUnionManageViewModel per instance. Its only
 * behavior is the back button, which detaches the control from its host.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Model.Parameter;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 业务系统查询界面
    /// </summary>
    public partial class FrmHospitalUnionManage : UserControl
    {
        HospitalUnionManageViewModel _vm;

        /// <summary>
        /// 初始化 <see cref="FrmHospitalUnionManage"/> 类的新实例.
        /// </summary>
        public FrmHospitalUnionManage()
        {
            InitializeComponent();
            _vm = new HospitalUnionManageViewModel();
            this.DataContext = _vm;
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Removal happens only when the direct parent is a Panel. Under any other kind of
            // parent the click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
