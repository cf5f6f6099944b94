/*
 * Assistant decision window that lets the user pick check items, recommended Western medicines,
 * herbal items or alternatives, and returns the choice through DialogResult and Tag. Ok_OnClick
 * returns the checked check items, ClickOKExcute returns BsItem entries built from medicines and
 * herbal lists, and Repice_Click returns the alternative list. ClickOKExcute may insert or update
 * BsItem and BsUnitRatio rows through DBClientService before returning. The view model's IsWestern
 * flag marks which kind of result was produced. Other handlers show detail text, disclaimers or an
 * external differential page, or refresh bindings after selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.ViewModel.Treatment;
using FrmAssistViewModel = AlneDor.ViewModel.OuPatient.FrmAssistViewModel;
using Antidiastole = AlneDor.ViewModel.OuPatient.Antidiastole;
using FrmBP = AlneDor.Client.OuPatient.FrmBP;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmAssist.xaml 的交互逻辑
    /// </summary>
    public partial class FrmAssist : Window
    {

        #region 属性
        private FrmAssistViewModel vm;
        /// <summary>
        /// Set true only by Ok_OnClick, marking that the check-item path closed the window.
        /// </summary>
        public bool CheckButton = false;
        #endregion

        #region 构造方法
        public FrmAssist()
        {
            InitializeComponent();
            DataContext = vm = new FrmAssistViewModel();
        }

        /// <summary>
        /// The size is the main window size less 180 wide and 130 high, with 1024×768 used when the
        /// result is not positive. For example, a main width of 1200 gives 1020, while a width of
        /// 150 gives 1024.
        /// </summary>
        public FrmAssist(object info)
        {
            InitializeComponent();
            DataContext = vm = new FrmAssistViewModel(info);

            // 获取主窗体的宽度和高度： 
            Width = (Application.Current.MainWindow.ActualWidth - 180) > 0
                ? Application.Current.MainWindow.ActualWidth - 180
                : 1024;

            Height = (Application.Current.MainWindow.ActualHeight - 130) > 0
                ? Application.Current.MainWindow.ActualHeight - 130
                : 768;
            Owner = Application.Current.MainWindow;
            tabcontrol.SelectedIndex = 3; //默认定位到辅助决策
        }
        #endregion

        #region 方法
        #region 关闭事件处理
        /// <summary>
        /// 处理在返回按钮的处理事件
        /// </summary>
        /// <param name="sender">产生事件对象</param>
        /// <param name="e">数据信息</param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void FrmAssist_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only on a left-button press.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            // IsWestern is false here, while the medicine paths in ClickOKExcute set it true.
            // Checked items are collected from the main lists first, then from the minor lists, in
            // list order.
            DialogResult = true;
            vm.IsWestern = false;
            CheckButton = true;
            //收集所有选中的物理检查项目并返回
            var selectItems = new List<BsItem>();
            foreach (var testList in vm.AllMainLstCheck)
                foreach (var item in testList.LstItem)
                    if (item.IsCheck)
                        selectItems.Add(item);


            foreach (var testList in vm.AllMinorLstCheck)
                foreach (var item in testList.LstItem)
                    if (item.IsCheck)
                        selectItems.Add(item);

            Tag = selectItems;

            Close();
        }

        private void detail_Click(object sender, RoutedEventArgs e)
        {
            BsIll bsIll = (sender as Button).DataContext as BsIll;
            // The stored detail holds literal backslash-r-backslash-n sequences, which are turned
            // into real line breaks. A null detail shows an empty text.
            FrmDetailShow frmDetailShow = new FrmDetailShow(bsIll.Detail == null ? "" : bsIll.Detail.Replace("\\r\\n", "\r\n"));
            frmDetailShow.ShowDialog();
        }

        /// <summary>
        /// 药品选择，只能有一个是选中的
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var itemList = (sender as CheckBox).DataContext as BsItemList;
            // This makes selection exclusive per TypeCode. Checking an item unselects every other
            // item with the same TypeCode, while unchecking leaves the others as they are.
            if (itemList.IsSelect)
            {
                foreach (var itemListSelect in vm.SelectLstItemList)
                {
                    if (!itemList.Equals(itemListSelect) && itemList.TypeCode == itemListSelect.TypeCode)
                    {
                        itemListSelect.IsSelect = false;
                    }
                }
            }


            // The same items are copied out, cleared and re-added so that bound views redraw with
            // the changed IsSelect values.
            var lstItemListCopy = vm.SelectLstItemList.ToObservableCollection();
            vm.SelectLstItemList.Clear();
            vm.SelectLstItemList.AddRange(lstItemListCopy);
           
        }

        private void ItemDesc_Click(object sender, RoutedEventArgs e)
        {
            var bsCheckTestList = (sender as Button).DataContext as BsCheckTestList;

            string strShowMsg = bsCheckTestList.ItemDesc;

            // As in detail_Click, a null ItemDesc shows an empty text.
            FrmDetailShow frmDetailShow = new FrmDetailShow(bsCheckTestList.ItemDesc == null ? "" : (bsCheckTestList.ItemDesc).Replace("\\r\\n", "\r\n"));
          
            frmDetailShow.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's data item, as a string, becomes the selected method group.
            vm.SelectMethodGroup = (sender as Button).DataContext.ToString();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Antidiastole antidiastole = (sender as Hyperlink).DataContext as Antidiastole;
            // A link whose DataContext is not an Antidiastole is ignored. Otherwise the BpWeb
            // system setting plus the Differential path with the item's XmlId is opened.
            if (antidiastole != null)
            {
                string url = Utils.GetSystemSettingEx("BpWeb");
                var frmBp = new FrmBP(string.Format(url + "/Differential?id={0}&lang=ZH_CN", antidiastole.XmlId));
                frmBp.ShowDialog();
            }
        }

        /// <summary>
        /// 病情分析
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            FrmDisclaimer formDisclaimer;
            if (!vm.IsExpanded)
            {
                //病情分析
                formDisclaimer = new FrmDisclaimer(1);
            }
            else
            {
                //用药分析
                formDisclaimer = new FrmDisclaimer(2);
            }
            formDisclaimer.ShowDialog();
        }

        /// <summary>
        /// 解决展开无法随窗口大小改变的bug
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // The expanded content is sized to JALBEREX, leaving 30 for the header height.
            ChineseMedicine.Width = JALBEREX.ActualWidth;
            ChineseMedicine.Height = JALBEREX.ActualHeight - 30;
        }

        /// <summary>
        /// Builds the result from selected recommended medicines and selected herbal item lists.
        /// The window closes with DialogResult true and Tag set to the combined BsItem list only
        /// when that list is not empty.
        /// </summary>
        public void ClickOKExcute(object sender, RoutedEventArgs e)
        {
            var listItems = new List<BsItem>();

            var choosedMedicines = vm.LstChineseMedicine.FindAll(t => t.IsSelect);
            if (choosedMedicines.Count() > 0)                    //添加药品处方
            {
                var strBuilder = new StringBuilder();
                foreach (BsMedicineRecommend medicine in choosedMedicines)
                {
                    if (!medicine.IsMaintain)
                    {
                        strBuilder.AppendFormat("[{0}] ", medicine.ItemName);
                    }
                }
                // An empty builder means every chosen medicine is maintained, so their items are
                // added directly. Unmaintained names are listed as "[A] [B] " in the confirmation
                // text.
                if (string.IsNullOrWhiteSpace(strBuilder.ToString()))
                {
                    //添加药品处方
                    vm.IsWestern = true;
                    listItems.AddRange(choosedMedicines.Select(t => t.Item).ToList());
                }
                else
                {
                    // Declining adds no Western medicines, but the herbal step below still runs.
                    bool? result = FrmMessageBox.ShowDialog(strBuilder + "尚未维护，仍要添加至处方吗？", "提示");

                    if (result == true)
                    //处方维护
                    {
                        foreach (BsMedicineRecommend medicine in choosedMedicines)
                        {
                            if (medicine.Item == null)
                            {
                                // A medicine without an Item takes a matching BsItem by name, spec
                                // and manufacturer from location 5037. When no match exists, the
                                // medicine is skipped, and the filter below then leaves it out.
                                var item = DBClientService.Get<BsItem>("Name = @0 and Spec = @1 and ManuId = @2 and locationid = @3", medicine.ItemName, medicine.Spec, medicine.BsManufacturerID, 5037);
                                if (item == null)
                                    continue;
                                var unitRatio = DBClientService.Get<BsUnitRatio>("ItemID = @0", item.ID);
                             
                                // Zeroing the IDs lets Add insert new rows. The item must be added
                                // first so that its new ID can link the copied unit ratio.
                                unitRatio.ID = 0;
                                item.ID = 0;
                                item.LocationId = UserProfiles.LocationID;
                                item.IsFirstRecommend = true;


                                item.ID = DBClientService.Add(item);
                                unitRatio.ItemId = item.ID;
                                medicine.Item = item;
                                unitRatio.ID = DBClientService.Add<BsUnitRatio>(unitRatio);
                            }
                            else
                            {
                                // A medicine that already has an Item is only flagged as first
                                // recommended and saved.
                                medicine.Item.IsFirstRecommend=true;
                                DBClientService.Update(medicine.Item);
                            }
                        }
                        vm.IsWestern = true;
                        listItems.AddRange(choosedMedicines.Where(t => t.Item != null).Select(t => t.Item).ToList());
                    }
                }
               
            }

            #region 处理中药
            //处理中药
            var lstSelectItems = new List<BsItemList>();
            var names = new List<string>();
            // Herbal items are deduplicated by ItemName across all prescriptions, so when two
            // prescriptions both select "X", only the first is kept.
            foreach (var hp in vm.LstBsill)
                foreach (var item in hp.LstItemList)
                {
                    if (item.IsSelect)
                    {
                        if (names.Contains(item.ItemName))
                            continue;

                        names.Add(item.ItemName);
                        lstSelectItems.Add(item);
                    }
                }

            // With nothing selected from either source, a reminder is shown and the window stays
            // open.
            if (lstSelectItems.Count == 0 && choosedMedicines.Count() == 0)
            {
                FrmMessageRemind.Show("请选择药品！");
                return;
            }


            if (lstSelectItems.Count > 0)
            {
                // On a confirmed dialog, FrmSelectItem's Tag is read as the List<BsItem> to add.
                var selectFrm = new FrmSelectItem(lstSelectItems);
                bool? result = selectFrm.ShowDialog();
                if (result == true)
                {
                    vm.IsWestern = true;
                    listItems.AddRange(selectFrm.Tag as List<BsItem>);
                }
            }

            // Nothing was confirmed, for example when both dialogs were declined, so the window
            // stays open with no result.
            if (listItems.Count() == 0)
            {
                return;
            }
            DialogResult = true;
            Tag = listItems;
            Close();
            return;
            #endregion
        }
        //一键全选
        private void cbbSelALL_Click(object sender, RoutedEventArgs e)
        {

            foreach (var item in vm.SelectItemBZ.LstBase) item.IsSelect = true;
            // The deep clone replaces SelectItemBZ with a new object, so its bindings show every
            // item as selected.
            vm.SelectItemBZ = vm.SelectItemBZ.DeepClone() as BsHerbalPrescription;
        }

        private void Repice_Click(object sender, RoutedEventArgs e)
        {
            // A null or empty alternative list closes the window with DialogResult false.
            // Otherwise a copy of the list is returned in Tag.
            if (vm.LstAlternative == null || vm.LstAlternative.Count == 0)
            {
                DialogResult = false;
                Close();
            }
            else
            {
                DialogResult = true;
                this.Tag = vm.LstAlternative.ToList();
                Close();
            }
        }

        #endregion


        #endregion
    }
}
