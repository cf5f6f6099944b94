/*
 * Backs a screen for maintaining treatment packages: a tree of packages grouped by main and sub
 * group, a searchable list of charge items, and a grid of the detail rows of the package being
 * edited. On load, three delegates run through BeginInvoke to fill the free-level list, the charge
 * items and the tree, and callbacks collect their results and show errors. Picking a leaf in the
 * tree assigns a copy of that package to CurrentXdrp, whose setter sets the group selections and
 * reloads the grid; the grid setter in turn recomputes Count and Amount. Double-clicking charge
 * items adds or increments rows, and saving checks groups and name, then inserts through AddNew or
 * updates through Save depending on whether the package ID is positive. lstXdrpAll, filled by
 * LoadTreeView, is the shared source for selection, group lists, cancel and tree search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Service;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Utilities;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.Base.BaseForm.ViewModel;
using AlneDor.Model.Custom;
using System.Collections.ObjectModel;
using AlneDor.Model.Parameter;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmGroupPackageViewModel : ViewModelBase
    {
        /// <summary>
        /// Init must run first, because it creates every command and the loader delegates that
        /// UserControlLoadedExecute starts; SubscribeInit has an empty body.
        /// </summary>
        public FrmGroupPackageViewModel()
        {
            Init();
            SubscribeInit();
        }
        #region Command

        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand RadioButtonClickCommand { get; private set; }
        public ICommand DataGridDoubleClickCommand { get; private set; }
        public ICommand ButtonSaveModifyCommand { get; private set; }
        public ICommand ModifyClickCommand { get; private set; }
        public ICommand ButtonDeleteClickCommand { get; private set; }
        public ICommand DataGridCellEditEndingCommand { get; private set; }
        public ICommand TreeItmeDoubleCheckCommand { get; private set; }
        public ICommand GroupMainChangedCommand { get; private set; }
        public ICommand SaveClickCommand { get; private set; }
        public ICommand NewClickCommand { get; private set; }
        public ICommand DeleteItemClickCommand { get; private set; }
        public ICommand DeleteXdRpDtlItemCommand { get; private set; }
        public ICommand DeleteAllXdRpDtlItemCommand { get; private set; }
        public ICommand TreeSearchCommand { get; private set; }
        public ICommand ItemSearchCommand { get; private set; }

        #endregion

        #region Method

       

        /// <summary>
        /// Starts the three loads with BeginInvoke and returns at once. Each call passes the
        /// delegate itself as the state object, which the callback reads back from AsyncState to
        /// call EndInvoke. The charge item load starts with an empty fee type, which
        /// BindingChargeItem maps to type 0. The free-level load passes no callback.
        /// </summary>
        private void UserControlLoadedExecute()
        {
            LstMzFeetyLoader.BeginInvoke(null, null);
            chargeItemLoader.BeginInvoke("", chargeItemLoaderCallBack, chargeItemLoader);
            treeViewLoader.BeginInvoke(XdrpLoaderCallBack, treeViewLoader);
        }
        /// <summary>
        /// The parameter's text is passed on as the fee type; BindingChargeItem converts it to a
        /// number, and text that does not convert throws there, which chargeItemLoaderCallBack then
        /// shows.
        /// </summary>
        private void RadioButtonClickExecute(object parameter)
        {
            if (parameter != null) 
                chargeItemLoader.BeginInvoke(parameter.ToString(), chargeItemLoaderCallBack, chargeItemLoader);
        }
        /// <summary>
        /// Adds the double-clicked charge item to the package grid. An item already present by
        /// ItemID gets its Amount raised by one instead of a second row; otherwise a new row starts
        /// at Amount 1 and DiscDiag 100. Both paths end in DataGridSum so Count and Amount match
        /// the grid.
        /// </summary>
        private void DataGridDoubleClickExecute(object parameter)
        {
            if (parameter != null)
            {
                if (LstOuRecipeDtl == null) LstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>();
                var info = parameter as BsItem;
                var lsts = LstOuRecipeDtl.Where(t => t.ItemID == info.ID).ToList();
                if (lsts.Count() > 0)
                {
                    lsts.ForEach(t =>
                    {
                        t.Amount += 1;
                        t.IsModify = true;
                    });
                    // The same collection goes through the setter twice, first as null, so the
                    // bound grid is handed a changed value and redraws the edited Amount; each
                    // pass also reruns DataGridSum.
                    var tmp = LstOuRecipeDtl;
                    LstOuRecipeDtl = null;
                    LstOuRecipeDtl = tmp;
                }
                else
                {
                    var fs = new UspToothChargeRecipeDtl();
                    fs.Name = info.Name;
                    fs.ItemID = info.ID;
                    fs.PriceDiag = info.PriceDiag;
                    fs.UnitDiag = DBClientService.GetModelByID<BsUnit>(info.UnitDiagId).Name;
                    fs.UnitDiagID = info.UnitDiagId;
                    fs.Amount = 1;
                    fs.DiscDiag = 100;
                    // With DiscDiag 100 the factor (1 - 100/100) is 0, so for a price of 80 the
                    // new row gets AmountDiscount 0, AmountPay 80 and Totality 80.
                    fs.AmountDiscount = fs.Amount * fs.PriceDiag * (1 - fs.DiscDiag / 100);
                    fs.AmountPay = fs.Amount *fs.PriceDiag * (fs.DiscDiag / 100);
                    fs.Totality = fs.Amount * fs.PriceDiag;
                    fs.IsModify = true;
                    fs.Usage = info.Memo;
                    LstOuRecipeDtl.Add(fs);
                }
                DataGridSum();
            }
        }
        /// <summary>
        /// A cell edit may change a row's Amount or price, so the totals are recomputed from the
        /// whole grid.
        /// </summary>
        private void DataGridCellEditEndingExecute(object parameter)
        {
            DataGridSum();
        }
        /// <summary>
        /// Handles a double-click on a tree node. The grid is cleared first, so a group node leaves
        /// no rows; for a package leaf the CurrentXdrp setter loads that package's groups and
        /// details again.
        /// </summary>
        private void TreeItmeDoubleCheckExecute(object parameter)
        {
            if (parameter != null)
            {
                LstOuRecipeDtl = null;
                TreeNodeItem<BsXdRp> tmp;
                if (parameter is TreeNodeItem<BsXdRp>) tmp = parameter as TreeNodeItem<BsXdRp>;
                else return;
                // Leaf nodes use the package ID as their node ID. Group nodes use "Y…" or "E…"
                // IDs, so no package matches them and CurrentXdrp becomes null. The form edits a
                // copy, so 取消 can take the stored package back.
                CurrentXdrp = lstXdrpAll.Find(t => t.ID.ToString() == tmp.ID).DeepClone() as BsXdRp;
                // Main group nodes have parent "0" and sub-group nodes have a "Y" parent, so only
                // leaves, whose parent starts with "E", allow deletion; a group click also clears
                // both group selections.
                if (tmp.ParentId == "0" || tmp.ParentId.Substring(0,1) == "Y")
                {
                    SelectedGroupMain = null;
                    SelectedGroupSub = null;
                    CanDelete = false;
                }
                else
                {
                    CanDelete = true;
                }
            }
        }
        /// <summary>
        /// Rebuilds the sub-group choices from lstXdrpAll for the chosen main group, without
        /// duplicates; a blank selection leaves the previous list in place.
        /// </summary>
        private void GroupMainChangedExecute()
        {
            if (!string.IsNullOrWhiteSpace(SelectedGroupMain))
            {
                var lst = lstXdrpAll.Where(emr => emr.GroupMain == SelectedGroupMain).Select(emr => emr.GroupSub);
                LstGroupSub = lst.Distinct().ToList();
            }
        }
        /// <summary>
        /// Holds the ID of the last package with a positive ID set through CurrentXdrp, or the ID
        /// read right after AddNew's save; a package with ID 0 or less keeps the earlier value.
        /// </summary>
        private int tempXdrpID = 0;
        /// <summary>
        /// Copies the combo selections into the package, then checks main group, sub group and name
        /// in that order, stopping with a message at the first blank one, where whitespace counts
        /// as blank. A positive ID means a stored package and goes to Save; 0 or less goes to
        /// AddNew. With no package chosen nothing happens.
        /// </summary>
        private void SaveClickExecute()
        {
            if (CurrentXdrp != null )
            {
                CurrentXdrp.GroupMain = SelectedGroupMain;
                CurrentXdrp.GroupSub = SelectedGroupSub;
                if (CurrentXdrp.GroupMain == null || CurrentXdrp.GroupMain.Trim() == "")
                {
                    FrmMessageRemind.Show("一级分组没有选择，套餐不能保存。");
                    return;
                }
                if (CurrentXdrp.GroupSub == null || CurrentXdrp.GroupSub.Trim() == "")
                {
                    FrmMessageRemind.Show("二级分组没有选择，套餐不能保存。");
                    return;
                }
                if (CurrentXdrp.Name == null || CurrentXdrp.Name.Trim() == "")
                {
                    FrmMessageRemind.Show("套餐名称没有输入，套餐不能保存。");
                    return;
                }
                if (CurrentXdrp.ID > 0)
                {
                    Save();
                }
                else
                {
                    AddNew();
                }
            }
        }
        /// <summary>
        /// Starts an unsaved package visible only to its own user, with an empty grid. The
        /// CurrentXdrp setter loads nothing for ID 0, so the group selections keep their previous
        /// values; CanChange true turns IsEnable off.
        /// </summary>
        private void NewClickExecute()
        {
            CurrentXdrp = new BsXdRp();
            CurrentXdrp.LsOpenType = (int)LsOpenType.Self;
            CurrentXdrp.IsActive = true;
            LstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>();
            CanChange = true;
        }
        /// <summary>
        /// Asks for confirmation, then removes the row from the existing collection and assigns it
        /// back, which reruns DataGridSum through the setter.
        /// </summary>
        private void DeleteXdRpDtlItemExecute(object parameter)
        {
            if (parameter != null && parameter is UspToothChargeRecipeDtl)
            {
                
                UspToothChargeRecipeDtl UspToothChargeRecipeDtl = parameter as UspToothChargeRecipeDtl;
                if (UspToothChargeRecipeDtl != null)
                {
                    bool? resut = FrmMessageBox.ShowDialog(string.Format("是否删除单项【{0}】？", UspToothChargeRecipeDtl.Name), "系统提示");
                    if (resut == true)
                    {
                        var tmp = LstOuRecipeDtl;
                        tmp.Remove(parameter as UspToothChargeRecipeDtl);
                        LstOuRecipeDtl = tmp;
                    }
                }
            }
        }
        private void DeleteAllXdRpDtlItemExecute(object parameter)
        {
            // The grid is replaced only when it has rows. A group node leaves it null, with no
            // rows to delete.
            if (LstOuRecipeDtl != null && LstOuRecipeDtl.Count > 0)
            {
                LstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>();
            }
        }
        /// <summary>
        /// Filters the package tree by text. An empty string restores the cached full tree; other
        /// text keeps packages whose main group, sub group or name contains it, compared
        /// case-sensitively, and rebuilds the tree from them. Rebuilding also replaces LstGroupMain
        /// and LstGroupSub with the filtered groups.
        /// </summary>
        private void TreeSearchExecute(object parameter)
        {
            if (parameter != null)
            {
                var strSearch = parameter.ToString();
                if (strSearch == "") PropertyNodeItems = NodeItemsAll;
                else PropertyNodeItems = LoadTreeView(lstXdrpAll.Where(t => t.GroupMain.Contains(strSearch) || t.GroupSub.Contains(strSearch) || t.Name.Contains(strSearch)).ToList());
            }
        }
        /// <summary>
        /// Filters charge items without regard to case: the search text and each item's Name,
        /// PyCode and WbCode are lower-cased before Contains, so "ab" matches a PyCode of "ABC". An
        /// empty string restores ChargeItemAll.
        /// </summary>
        private void ItemSearchExecute(object parameter)
        {
            if (parameter != null)
            {
                var strSearch = parameter.ToString().ToLower();
                if (strSearch == "") ChargeItem = ChargeItemAll;
                else ChargeItem = ChargeItemAll.FindAll(t => t.Name.ToLower().Contains(strSearch) || t.PyCode.ToLower().Contains(strSearch) || t.WbCode.ToLower().Contains(strSearch));
            }
        }
        #endregion

        #region 子方法执行

        /// <summary>
        /// Creates every command and binds the three loader delegates. The Func signature of
        /// treeViewLoader selects the parameterless LoadTreeView overload, the one that reads from
        /// the database.
        /// </summary>
        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand(parameter => { UserControlLoadedExecute(); });
            RadioButtonClickCommand = new ViewModelCommand(parameter => { RadioButtonClickExecute(parameter); });
            DataGridDoubleClickCommand = new ViewModelCommand(parameter => { DataGridDoubleClickExecute(parameter); });
            DataGridCellEditEndingCommand = new ViewModelCommand(parameter => { DataGridCellEditEndingExecute(parameter); });
            TreeItmeDoubleCheckCommand = new ViewModelCommand(parameter => { TreeItmeDoubleCheckExecute(parameter); });
            GroupMainChangedCommand = new ViewModelCommand(parameter => { GroupMainChangedExecute(); });
            SaveClickCommand = new ViewModelCommand(parameter => { SaveClickExecute(); });
            NewClickCommand = new ViewModelCommand(parameter => { NewClickExecute(); });
            DeleteItemClickCommand = new ViewModelCommand(parameter => { Delete(); });
            CancelCommand = new ViewModelCommand(parameter => { Cancel(); });
            DeleteXdRpDtlItemCommand = new ViewModelCommand(parameter => { DeleteXdRpDtlItemExecute(parameter); });
            DeleteAllXdRpDtlItemCommand = new ViewModelCommand(parameter => { DeleteAllXdRpDtlItemExecute(parameter); });
            TreeSearchCommand = new ViewModelCommand(parameter => { TreeSearchExecute(parameter); });
            treeViewLoader = LoadTreeView;
            chargeItemLoader = BindingChargeItem;
            ItemSearchCommand = new ViewModelCommand(parameter => { ItemSearchExecute(parameter); });
            LstMzFeetyLoader = LoadLstMzFeety;
        }

        private void SubscribeInit()
        {

        }

        /// <summary>
        /// 加载免费特殊级别
        /// </summary>
        private void LoadLstMzFeety()
        {
            // Adds an entry with ID 0 to the active free levels and sorts by OrderBy, so with
            // OrderBy 0 it comes before any level with a larger OrderBy.
            var lstMzFeety = DBClientService.GetList<BsMzFeety>("IsActive");
            lstMzFeety.Add(new BsMzFeety() { ID = 0, Name = "全部", IsActive = true, OrderBy = 0 });
            LstMzFeety = lstMzFeety.OrderBy(t => t.OrderBy).ToList();
        }

        /// <summary>
        /// Runs when the tree load finishes. EndInvoke returns the built tree or rethrows what
        /// LoadTreeView threw, which FrmShowError shows. The tree is stored both as the shown tree
        /// and as NodeItemsAll, the copy an empty tree search returns to, and editing is turned
        /// off.
        /// </summary>
        private void XdrpLoaderCallBack(IAsyncResult ar)
        {
            Func<List<TreeNodeItem<BsXdRp>>> invokedMethod = ar.AsyncState as Func<List<TreeNodeItem<BsXdRp>>>;
            if (ar.IsCompleted)
            {
                try
                {
                    PropertyNodeItems = NodeItemsAll = invokedMethod.EndInvoke(ar);
                    CanChange = false;
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            }
        }
        /// <summary>
        /// The charge item loader returns nothing; EndInvoke is called so that any exception from
        /// BindingChargeItem, such as a fee type that does not convert, reaches FrmShowError.
        /// </summary>
        private void chargeItemLoaderCallBack(IAsyncResult ar)
        {
            Action<string> invokedMethod = ar.AsyncState as Action<string>;
            if (ar.IsCompleted)
            {
                try
                {
                    invokedMethod.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    FrmShowError.Show(ex);
                }
            }
        }

        /// <summary>
        /// Reads every package ordered by OrderBy and keeps those the current user may see:
        /// project-wide ones, clinic ones of the user's location, and the user's own Self ones. The
        /// result replaces lstXdrpAll, so later selection, cancel and search see only these
        /// packages, in that group order with each part still sorted by OrderBy.
        /// </summary>
        public List<TreeNodeItem<BsXdRp>> LoadTreeView()
        {
            lstXdrpAll = DBClientService.GetAllList<BsXdRp>().OrderBy(t=>t.OrderBy).ToList();
            var lstProject = lstXdrpAll.Where(t => t.LsOpenType == (long)LsOpenType.ProjectADMIN).ToList();
            var lstClinic = lstXdrpAll.Where(t => t.LsOpenType == (long)LsOpenType.ClinicalADMIN && t.LocationId == UserProfiles.LocationID).ToList();
            var lstSelf = lstXdrpAll.Where(t => t.LsOpenType == (long)LsOpenType.Self && t.OperId == UserProfiles.UserID).ToList();
            lstXdrpAll = lstProject.Union(lstClinic).Union(lstSelf).ToList();
            return LoadTreeView(lstXdrpAll);
        }
        /// <summary>
        /// Builds a three-level tree from the given packages and replaces LstGroupMain and
        /// LstGroupSub with their distinct groups. Main group i gets ID "Y"+(i+1) under parent "0";
        /// its sub-group nodes get "E"+(number of main groups + i + 1); leaves carry the package ID
        /// as text and the package in ItemInfo. With 3 main groups, the first is Y1 and its
        /// sub-groups are E4.
        /// </summary>
        public List<TreeNodeItem<BsXdRp>> LoadTreeView(List<BsXdRp> lstAll)
        {
            List<TreeNodeItem<BsXdRp>> result = new List<TreeNodeItem<BsXdRp>>();
            TreeNodeItem<BsXdRp> tnodeMaster;
            TreeNodeItem<BsXdRp> tnodeSon;
            var arrGroupMain = lstAll.Select(t => t.GroupMain).Distinct().ToArray();
            LstGroupMain = arrGroupMain.ToList();
            LstGroupSub = lstAll.Select(t => t.GroupSub).Distinct().ToList();
            List<TreeNodeItem<BsXdRp>> lstAllYellow;
            List<TreeNodeItem<BsXdRp>> lstAllLightBlue;
            List<BsXdRp> lstTmp;
            for (int i = 0; i < arrGroupMain.Length; i++)
            {
                tnodeMaster = new TreeNodeItem<BsXdRp>();
                lstAllYellow = new List<TreeNodeItem<BsXdRp>>();
                tnodeMaster.ID = "Y" + (i + 1);
                tnodeMaster.ParentId = "0";
                tnodeMaster.Name = arrGroupMain[i];
                var lst = lstAll.FindAll(t => t.GroupMain == arrGroupMain[i]);
                var arrGroupSub = lst.Select(t => t.GroupSub).Distinct().ToArray();
                for (int j = 0; j < arrGroupSub.Length; j++)
                {
                    lstAllLightBlue = new List<TreeNodeItem<BsXdRp>>();
                    // A package with an empty GroupSub gets no sub-group node, and so no leaf in
                    // the tree.
                    if (arrGroupSub[j].Length > 0)
                    {
                        tnodeSon = new TreeNodeItem<BsXdRp>();
                        tnodeSon.ID = "E" + (arrGroupMain.Length + i + 1);
                        tnodeSon.ParentId = "Y" + (i + 1);
                        tnodeSon.Name = arrGroupSub[j];
                        lstTmp = lst.FindAll(t => t.GroupSub == arrGroupSub[j]);
                        for (int k = 0; k < lstTmp.Count; k++)
                        {
                            TreeNodeItem<BsXdRp> pmson = new TreeNodeItem<BsXdRp>();
                            pmson.ID = lstTmp[k].ID.ToString();
                            pmson.ParentId = string.IsNullOrEmpty(arrGroupSub[j]) ? "Y" + (i + 1) : "E" + (arrGroupMain.Length + i + 1);
                            pmson.Name = lstTmp[k].Name;
                            pmson.ItemInfo = lstTmp[k];
                            // Expansion flags are set only inside this loop, so a main group opens
                            // only when at least one of its sub-groups has a package.
                            tnodeMaster.IsExpanded = true;
                            tnodeSon.IsExpanded = true;
                            pmson.IsExpanded = true;
                            lstAllLightBlue.Add(pmson);
                        }
                        tnodeSon.Children = lstAllLightBlue;
                        lstAllYellow.Add(tnodeSon);
                    }
                }
                tnodeMaster.Children = lstAllYellow;
                result.Add(tnodeMaster);
            }
            return result;
        }
        /// <summary>
        /// Maps an empty string or "0" to fee type 0 and converts any other text to a number, then
        /// loads the location's charge items for that type sorted by OrderBy. The shown list and
        /// the full list used by ItemSearchExecute get the same result.
        /// </summary>
        private void BindingChargeItem(string feeId)
        {
            var feeTypeId = 0;
            if (feeId == "" || feeId == "0") feeTypeId = 0;
            else {
                feeTypeId = Convert.ToInt32(feeId);
            }
            ChargeItemAll = ChargeItem = OuCharge.GetChargeItems(feeTypeId, UserProfiles.LocationID).OrderBy(t=>t.OrderBy).ToList();
        }

        /// <summary>
        /// Recomputes a row's money fields with the same formulas used for new rows; with DiscDiag
        /// 100, Amount 2 and price 30 it gives AmountDiscount 0, AmountPay 60 and Totality 60.
        /// </summary>
        private UspToothChargeRecipeDtl MeterItem(UspToothChargeRecipeDtl item)
        {
            item.AmountDiscount = item.Amount * item.PriceDiag * (1 - item.DiscDiag / 100);
            item.AmountPay = item.Amount * item.PriceDiag * (item.DiscDiag / 100);
            item.Totality = item.Amount * item.PriceDiag;
            return item;
        }

        /// <summary>
        /// Inserts a new package with its detail rows. It needs a package and a visibility choice;
        /// with an empty grid nothing is written and no message appears. A zero price on any row
        /// stops the save before anything is written. All timestamps use one server time. On
        /// success the form resets to an empty package and the tree reloads; an exception is shown
        /// with its message.
        /// </summary>
        protected override void AddNew()
        {
            try
            {
                if (CurrentXdrp == null)
                {
                    return;
                }
                if (CurrentXdrp.LsOpenType == (long)LsOpenType.None)
                {
                    FrmMessageRemind.Show("请选择套餐是对个人、诊所还是公共可见！");
                    return;
                }
                if (LstOuRecipeDtl.Count > 0)
                {
                    DateTime sysDateTime = DBClientService.GetServerTime();
                    var list = new List<BsXdRpDtl>();
                    foreach (var item in LstOuRecipeDtl)
                    {
                        //估价单收费项目单价为0，不可保存
                        if (item.PriceDiag == 0){
                            FrmMessageRemind.Show(item.Name + "单价为0！");
                            return;
                        }
                        var t = new BsXdRpDtl();
                        t.ItemId = item.ItemID;
                        t.GroupNum = 1;
                        // Each row's Amount is stored as Dosage and its unit as both UnitId and
                        // UnitTakeId; an empty Usage is stored as a single space.
                        t.Dosage = item.Amount;
                        t.UnitTakeId = item.UnitDiagID;
                        t.Memo = string.IsNullOrEmpty(item.Usage) ? " " : item.Usage;
                        t.UnitId = item.UnitDiagID;
                        t.UnitTakeId = item.UnitDiagID;
                        t.ModiTime = sysDateTime;
                        list.Add(t);
                    }
                    CurrentXdrp.LocationId = UserProfiles.LocationID;
                    // Amount is the grid total from DataGridSum, the sum of Amount times PriceDiag
                    // with no discount applied.
                    CurrentXdrp.Amount = Amount;
                    CurrentXdrp.OperId = UserProfiles.UserID;
                    CurrentXdrp.OperTime = CurrentXdrp.ModiTime = sysDateTime;
                    CurrentXdrp.PyCode = SpellCodeHelper.GetFirstPYLetter(CurrentXdrp.Name);
                    // Pinyin and Wubi codes are cut to six characters, so an eight-character code
                    // keeps its first six. An empty Wubi code stops the save.
                    CurrentXdrp.PyCode = CurrentXdrp.PyCode.Length > 6 ? CurrentXdrp.PyCode.Substring(0, 6) : CurrentXdrp.PyCode;
                    CurrentXdrp.WbCode = PyWbHelper.SixBitWBCode(CurrentXdrp.Name);
                    CurrentXdrp.WbCode = CurrentXdrp.WbCode.Length > 6 ? CurrentXdrp.WbCode.Substring(0, 6) : CurrentXdrp.WbCode;
                    if (CurrentXdrp.WbCode == "")
                        {
                            FrmMessageRemind.Show("填写的名称不规范！");
                            return;
                        }
                    // The package code comes from a sequence number. SaveChild stores the package
                    // and its rows, linked through the XdRpId column, and a result above 0 counts
                    // as success.
                    CurrentXdrp.Code = CommonServices.GetSequenceNum(EnumSequenceNumType.BsXdRp_Code) + "";
                    CurrentXdrp.OrderBy = 1;
                    CurrentXdrp.IconIndex = 0;
                    if (DBClientService.SaveChild<BsXdRp, BsXdRpDtl>(CurrentXdrp,list,"XdRpId",true) > 0)
                    {
                        FrmMessageRemind.Show("新增成功！");
                        // The ID is read from the saved package before the form is reset to a
                        // blank one.
                        tempXdrpID = CurrentXdrp.ID;
                        CurrentXdrp = new BsXdRp();
                        LstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>();
                        treeViewLoader.BeginInvoke(XdrpLoaderCallBack, treeViewLoader); 
                    }
                    else
                    {
                        FrmMessageRemind.Show("新增失败！");
                    }
                    
                }   
            }
            catch(Exception ex)
            {
                FrmMessageRemind.Show("新增失败！" + ex.Message);
            }
           
        }
        /// <summary>
        /// Updates a stored package by sending it and rebuilt detail rows to ModifyBsXdrp. Unlike
        /// AddNew, each row carries the package ID, the modifying user and IsModify, OperTime is
        /// left unchanged, and an empty grid gets a message. ErrorCode 0 means success and reloads
        /// the tree while the package stays on the form; other codes show ErrorMsg.
        /// </summary>
        private void Save()
        {
            if (LstOuRecipeDtl.Count > 0)
            {
                DateTime sysDateTime = DBClientService.GetServerTime();
                var list = new List<BsXdRpDtl>();
                foreach (var item in LstOuRecipeDtl)
                {
                    //估价单收费项目单价为0，不可保存
                    if (item.PriceDiag == 0)
                    {
                        FrmMessageRemind.Show(item.Name + "单价为0！");
                        return;
                    }
                    var t = new BsXdRpDtl();
                    t.XdRpId = CurrentXdrp.ID;
                    t.ItemId = item.ItemID;
                    t.GroupNum = 1;
                    t.Dosage = item.Amount;
                    t.UnitTakeId = item.UnitDiagID;
                    t.Memo = string.IsNullOrEmpty(item.Usage) ? " " : item.Usage;
                    t.ModiTime = sysDateTime;
                    t.ModiOperId = UserProfiles.UserID;
                    t.UnitId = item.UnitDiagID;
                    t.UnitTakeId = item.UnitDiagID;
                    t.IsModify = true;
                    list.Add(t);
                }
                CurrentXdrp.LocationId = UserProfiles.LocationID;
                CurrentXdrp.Amount = Amount;
                CurrentXdrp.OperId = UserProfiles.UserID;
                CurrentXdrp.ModiTime = sysDateTime;
                CurrentXdrp.PyCode = SpellCodeHelper.GetFirstPYLetter(CurrentXdrp.Name);
                CurrentXdrp.PyCode = CurrentXdrp.PyCode.Length > 6 ? CurrentXdrp.PyCode.Substring(0, 6) : CurrentXdrp.PyCode;
                CurrentXdrp.WbCode = PyWbHelper.SixBitWBCode(CurrentXdrp.Name);
                CurrentXdrp.WbCode = CurrentXdrp.WbCode.Length > 6 ? CurrentXdrp.WbCode.Substring(0, 6) : CurrentXdrp.WbCode;
                if (CurrentXdrp.WbCode == "")
                {
                    FrmMessageRemind.Show("填写的名称不规范！");
                    return;
                }
                ReturnValue result = Config.Service.SystemMaintenance.ModifyBsXdrp(CurrentXdrp,list);
                if (result.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("修改成功！");
                    treeViewLoader.BeginInvoke(XdrpLoaderCallBack, treeViewLoader);
                }
                else
                {
                    FrmMessageRemind.Show(result.ErrorMsg);
                }
            }
            else
            {
                FrmMessageRemind.Show("保存失败！该套餐没有项目，请先选择项目，再进行保存！");
            }
        }

        protected override void Cancel()
        {
            // Editing is cancelled by taking a fresh copy of the stored package, whose setter
            // reloads its groups and details; a new package only gets its details reloaded. With no
            // package picked (on opening, or on a group node) there is nothing to take back.
            if (_currentXdrp == null) { CanChange = false; return; }
            // The copy comes from lstXdrpAll, which holds the package as last loaded, so unsaved
            // edits on the form are dropped.
            if (_currentXdrp.ID > 0) CurrentXdrp = lstXdrpAll.Find(t => t.ID == _currentXdrp.ID).DeepClone() as BsXdRp;
            else LstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>(Config.Service.SystemMaintenance.GetBsXdRpRecipeDtl(_currentXdrp.ID));
            CanChange = false;
        }
        /// <summary>
        /// Deletes the selected package after confirmation, only while CanDelete is set by a leaf
        /// selection. The header is deleted by ID first; the detail rows are deleted through a
        /// filter text, for ID 42 "t=&gt;t.XdRpId==42", and because of &amp;&amp; only after the
        /// header delete reports rows. Success needs both counts above 0; then the form resets and
        /// the tree reloads.
        /// </summary>
        protected override void Delete()
        {
            if (!CanDelete) { return; }
            if (CurrentXdrp == null)
            {
                FrmMessageRemind.Show("请选择要删除的套餐!");
                return;
            }
            bool? result = FrmMessageBox.ShowDialog(string.Format("是否删除记录：{0} ？", CurrentXdrp.Name), "系统提示");
            if (result == true)
            {
                if (DBClientService.DeleteModelByID<BsXdRp>(CurrentXdrp.ID)>0 && DBClientService.Delete<BsXdRpDtl>("t=>t.XdRpId==" + CurrentXdrp.ID) > 0)
                {
                    FrmMessageRemind.Show("删除成功!");
                    CurrentXdrp = new BsXdRp();
                    LstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>();
                    treeViewLoader.BeginInvoke(XdrpLoaderCallBack, treeViewLoader);
                }
            }
        }
        #endregion

        #region 字段

        /// <summary>
        /// 树帮定委托
        /// </summary>
        private Func<List<TreeNodeItem<BsXdRp>>> treeViewLoader;

        /// <summary>
        /// Bound in Init to BindingChargeItem; its text argument is the fee type.
        /// </summary>
        private Action<string> chargeItemLoader;

        /// <summary>
        /// Bound in Init to LoadLstMzFeety.
        /// </summary>
        private Action LstMzFeetyLoader;

        /// <summary>
        /// Packages visible to the current user, replaced by the parameterless LoadTreeView; read
        /// by tree selection, group lists, Cancel and tree search.
        /// </summary>
        private List<BsXdRp> lstXdrpAll = new List<BsXdRp>();

        private List<BsItem> _chargeItem;

        /// <summary>
        /// Unfiltered charge items from the last load; ItemSearchExecute filters from it and
        /// restores it on an empty search.
        /// </summary>
        private List<BsItem> _chargeItemAll;

        /// <summary>
        /// Starts as an empty collection rather than null, so the grid and the Count checks have
        /// rows to read before any load.
        /// </summary>
        private ObservableCollection<UspToothChargeRecipeDtl> _lstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>();

        private List<TreeNodeItem<BsXdRp>> _propertyNodeItems;

        private string _selectedGroupMain;

        private string _selectedGroupSub;

        private List<string> _lstGroupMain;

        private List<string> _lstGroupSub;

        private BsXdRp _currentXdrp;

        private List<BsXdRpDtl> _currentXdrpDtls;

        /// <summary>
        /// Editing starts off; the CanChange setter keeps IsEnable as its opposite.
        /// </summary>
        private bool _canChange = false;

        private bool _isEnable = true;

        /// <summary>
        /// Starts true; TreeItmeDoubleCheckExecute sets it per node, and Delete does nothing while
        /// it is false.
        /// </summary>
        private bool _canDelete = true;

        private int _count;

        private double _amount;

        private List<BsMzFeety> _lstMzFeety;

        #endregion

        #region 属性
        public List<BsItem> ChargeItem
        {
            get { return _chargeItem; }
            set { SetProperty<List<BsItem>>(ref _chargeItem, value); }
        }

        public List<BsItem> ChargeItemAll
        {
            get { return _chargeItemAll; }
            set { SetProperty<List<BsItem>>(ref _chargeItemAll, value); }
        }
        public ObservableCollection<UspToothChargeRecipeDtl> LstOuRecipeDtl
        {
            get { return _lstOuRecipeDtl; }
            // DataGridSum runs on every assignment, even of the same collection, so the totals
            // follow any replacement of the grid.
            set { SetProperty<ObservableCollection<UspToothChargeRecipeDtl>>(ref _lstOuRecipeDtl, value); DataGridSum(); }
        }
        /// <summary>
        /// Counts the rows and sums Amount times PriceDiag from the backing field; rows of 2×30 and
        /// 1×50 give Count 2 and Amount 110. A null grid gives 0 and 0.
        /// </summary>
        private void DataGridSum()
        {
            if (_lstOuRecipeDtl != null)
            {
                Count = _lstOuRecipeDtl.Count;
                Amount = 0;
                foreach (var item in _lstOuRecipeDtl)
                {
                    Amount +=item.Amount * item.PriceDiag;
                }
            }
            else
            {
                Count = 0;
                Amount = 0;
            }
        }
        public List<TreeNodeItem<BsXdRp>> PropertyNodeItems
        {
            get { return _propertyNodeItems; }
            set { SetProperty<List<TreeNodeItem<BsXdRp>>>(ref _propertyNodeItems, value); }
        }

        private List<TreeNodeItem<BsXdRp>> nodeItemsAll;

        /// <summary>
        /// A plain cache without change notification; holds the full tree for TreeSearchExecute to
        /// restore.
        /// </summary>
        private List<TreeNodeItem<BsXdRp>> NodeItemsAll
        {
            get { return nodeItemsAll; }
            set { nodeItemsAll = value; }
        }


        /// <summary>
        /// 套餐一级分组
        /// </summary>
        
        public string SelectedGroupMain
        {
            get { return _selectedGroupMain; }
            set { SetProperty<string>(ref _selectedGroupMain, value); }
        }

        /// <summary>
        /// 套餐二级分组
        /// </summary>
       
        public string SelectedGroupSub
        {
            get { return _selectedGroupSub; }
            set { SetProperty<string>(ref _selectedGroupSub, value); }
        }

        /// <summary>
        /// 套餐一级分组
        /// </summary>
        
        public List<string> LstGroupMain
        {
            get { return _lstGroupMain; }
            set { SetProperty<List<string>>(ref _lstGroupMain, value); }
        }

        /// <summary>
        /// 套餐二级分组
        /// </summary>
        
        public List<string> LstGroupSub
        {
            get { return _lstGroupSub; }
            set { SetProperty<List<string>>(ref _lstGroupSub, value); }
        }

        /// <summary>
        /// 当前套餐
        /// </summary>
        
        public BsXdRp CurrentXdrp
        {
            get { return _currentXdrp; }
            // Setting a stored package cascades: the main group is selected, the sub-group list
            // rebuilt for it, the sub group selected, and the grid reloaded from the package's
            // saved details. This order puts the value in the sub-group list before it is
            // selected. A package with ID 0 or less, or null, changes nothing else.
            set
            {
                SetProperty<BsXdRp>(ref _currentXdrp, value);
                if (_currentXdrp != null)
                {
                    tempXdrpID = _currentXdrp.ID > 0 ? _currentXdrp.ID : tempXdrpID;
                    if (_currentXdrp.ID > 0)
                    {
                        SelectedGroupMain = _currentXdrp.GroupMain;
                        GroupMainChangedExecute();
                        SelectedGroupSub = _currentXdrp.GroupSub;
                        LstOuRecipeDtl = new ObservableCollection<UspToothChargeRecipeDtl>(Config.Service.SystemMaintenance.GetBsXdRpRecipeDtl(_currentXdrp.ID));
                    }   
                }
            }
        }

        /// <summary>
        /// 当前套餐
        /// </summary>
        
        public List<BsXdRpDtl> CurrentXdrpDtls
        {
            get { return _currentXdrpDtls; }
            set { SetProperty<List<BsXdRpDtl>>(ref _currentXdrpDtls, value); }
        }
        
        public bool IsEnable
        {
            get { return _isEnable; }
            set { SetProperty<bool>(ref _isEnable, value); }
        }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        
        public bool CanChange
        {
            get { return _canChange; }
            // IsEnable always takes the opposite of CanChange, so CanChange true leaves IsEnable
            // false.
            set { SetProperty<bool>(ref _canChange, value); IsEnable = !value; }
        }

        /// <summary>
        /// 当前时间
        /// </summary>
        
        public DateTime DataTimeNow
        {
            // Reads the local clock on every get and raises no change notice.
            get { return DateTime.Now; }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
            set { SetProperty<bool>(ref _canDelete, value); }
        }

        public int Count
        {
            get { return _count; }
            set { SetProperty<int>(ref _count, value); }
        }

        public double Amount
        {
            get { return _amount; }
            set { SetProperty<double>(ref _amount, value); }
        }

        public List<BsMzFeety> LstMzFeety
        {
            get { return _lstMzFeety; }
            set { SetProperty<List<BsMzFeety>>(ref _lstMzFeety, value); }
        }

        #endregion
    }
}
