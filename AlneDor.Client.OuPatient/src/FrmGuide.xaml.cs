using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 诊疗指南：按诊断列出指南中的项目，勾选的项目由 Tag 交给调用者
    /// </summary>
    public partial class FrmGuide : Window
    {
        private FrmGuideViewModel _vm;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="diagnose">诊断（BsDiagnose）</param>
        public FrmGuide(object diagnose)
        {
            InitializeComponent();
            this.DataContext = _vm = new FrmGuideViewModel(diagnose);
        }

        /// <summary>
        /// 确定：勾选的项目放入 Tag
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            List<BsItem> lstItem = new List<BsItem>();
            if (_vm.LstDiagDtl != null)
            {
                foreach (BsDiagnoseDtl dtl in _vm.LstDiagDtl)
                {
                    if (dtl.LstItem != null)
                        lstItem.AddRange(dtl.LstItem.Where(t => t.IsCheck && !lstItem.Contains(t)));
                }
            }
            this.Tag = lstItem;
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
    }
}
