/*
 * Hosts an embedded view whose logic sits in a view model built in the constructor and bound as
 * DataContext. Search events pass to its command, and closing unbinds the view model and removes
 * the view from its panel.
 */
using System;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.OuPatient.HealthCounselor;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmHmDeng
    {
        private readonly FrmHmDengViewModel _vm;

        public FrmHmDeng()
        {
            InitializeComponent();
            _vm = new FrmHmDengViewModel();
            this.DataContext = _vm;
        }

        /// <summary>
        /// 快速检索框回车或双击：选定病人并读取其健康教育登记
        /// </summary>
        private void txtQuickSearchPatient_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            _vm.QuickSearchPatientCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (!_vm.CanCloes())
            {
            }
            // Clearing DataContext first detaches the bindings from the view model before the view
            // leaves its panel.
            this.DataContext = null;
            (this.Parent as Panel).Children.Remove(this);
        }
    }
}
