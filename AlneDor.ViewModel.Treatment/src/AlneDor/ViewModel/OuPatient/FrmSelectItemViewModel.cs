/*
 * A view model for picking concrete catalog entries for a list of requested items. Given a list of
 * requested entries, it loads the active items for the current location and attaches to each entry
 * its candidate matches, sorted by PriceDiag. The check-box command then unchecks every candidate
 * except the clicked one within SelectItemList and reassigns AllItemList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows;
using AlneDor.Config.Service;
using System.Windows.Input;
using AlneDor.Config;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmSelectItemViewModel : ViewModelBase
    {
        private BsItemList _selectItemList;
        private List<BsItemList> _allItemList;
        private List<BsItem> _chooseBsItem;
        private List<BsItem> _allBsItem;

        public ICommand CheckBobCheckCommand { get; private set; }
        /// <summary>
        /// Only wires the command; all lists stay null.
        /// </summary>
        public FrmSelectItemViewModel()
        {
            Init();
        }
        public FrmSelectItemViewModel(object info)
        {
            // Any other argument type skips loading, leaving the lists null.
            if (info is List<BsItemList>)
            {
                AllItemList = info as List<BsItemList>;
                AllBsItem = DBClientService.GetList<BsItem>("LocationId=@0 and IsActive", UserProfiles.LocationID);
                foreach (var item in AllItemList)
                {
                    if (item.ItemName != null)
                    {
                        // A candidate either has a name containing ItemName with its parenthesised
                        // parts removed (e.g. "Aspirin(100mg)" becomes "Aspirin"), or has a
                        // CommonName equal to the full ItemName.
                        item.LstItem= AllBsItem.FindAll(t =>
                        t.Name.Contains(System.Text.RegularExpressions.Regex.Replace(item.ItemName, @"\(.*?\)", "")) || t.CommonName == item.ItemName && item.ItemName != null
                        )
                        .OrderBy(t => t.PriceDiag).ToList();
                    }
                }
                // Assigns a new list instance rather than the same reference, so bindings on
                // AllItemList receive a fresh object after the LstItem changes.
                AllItemList = AllItemList.ToList();
            }
            Init();
        }

        private void Init()
        {
            CheckBobCheckCommand = new ViewModelCommand(parameter =>
            {
                CheckBobCheckExcute(parameter);
            });
        }

        /// <summary>
        /// 点击选定药品以外的全不选
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckBobCheckExcute(object parameter)
        {
            // SelectItemList must be set before the command runs, or this throws; the clicked
            // item's own check state is left untouched.
            foreach (var item in SelectItemList.LstItem)
            {
                if (!item.Equals(parameter))
                {
                    item.IsCheck = false;
                }
            }
            AllItemList = AllItemList.ToList();
        }

        /// <summary>
        /// 所有已经选择的药品
        /// </summary>
        public BsItemList SelectItemList
        {
            get { return _selectItemList; }
            set { SetProperty(ref _selectItemList, value); }
        }
        /// <summary>
        /// 所有药品
        /// </summary>
        public List<BsItemList> AllItemList
        {
            get { return _allItemList; }
            set { SetProperty(ref _allItemList, value); }
        }
        /// <summary>
        /// 选择的药品
        /// </summary>
        public List<BsItem> ChooseBsItem
        {
            get { return _chooseBsItem; }
            set { SetProperty(ref _chooseBsItem, value); }
        }
        /// <summary>
        /// 全部药品
        /// </summary>
        public List<BsItem> AllBsItem
        {
            get { return _allBsItem; }
            set { SetProperty(ref _allBsItem, value); }
        }
    }
}
