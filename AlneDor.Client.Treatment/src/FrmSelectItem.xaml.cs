using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AlneDor.Model;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 按推荐药名选择本院药品；确定时 Tag 为选中的药品
    /// </summary>
    public partial class FrmSelectItem : Window
    {
        private readonly FrmSelectItemViewModel vm;

        /// <summary>
        /// 推荐药名及其匹配的本院药品
        /// </summary>
        public FrmSelectItem(List<BsItemList> lstItemList)
        {
            InitializeComponent();
            DataContext = vm = new FrmSelectItemViewModel(lstItemList);
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Tag = vm.AllItemList.Where(t => t.LstItem != null).SelectMany(t => t.LstItem).Where(t => t.IsCheck).ToList();
            DialogResult = true;
        }
    }
}
