/*
 * Maintains examination packages (TjPackage) and the items (BsTjItem) each contains, behind
 * commands bound to a view. The load command starts a BackgroundWorker that fills the sex and
 * crowd lists, the item tree and every package, then selects the first package and loads its
 * items. Selecting a package, double-clicking a tree item or deleting an item row changes
 * LstDetailBsTjItem, and TotalAmount is then recomputed as the sum of ItemPrice. Saving checks
 * permission, code, name and the duplicate flag set by the lost-focus check. It then stamps the
 * package, sends the items and package to the service, and reloads the package list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.Framework.Services;
using AlneDor.Toolkit;
using System.ComponentModel;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class FrmPhysicalPackageViewModel : ViewModelBase
    {
        #region Private
        private List<TjPackage> _lstTjPackage = new List<TjPackage>();
        private TjPackage _tjPackage = new TjPackage();
        /// <summary>
        /// The tree currently shown; it is reassigned from _nodeItemsAll when the search text
        /// becomes empty.
        /// </summary>
        private List<uspTemplateNodes> _propertyNodeItems;
        private List<uspTemplateNodes> _nodeItemsAll;
        private List<BsTjItem> _lstDetailBsTjItem = new List<BsTjItem>();
        private List<BsCmmonData> _lstComSex = new List<BsCmmonData>();
        private List<BsCmmonData> _lstComUserange = new List<BsCmmonData>();
        /// <summary>
        /// Runs bw_DoWork away from the calling thread; bw_RunWorkerCompleted clears IsProcessBusy
        /// when the work ends.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        /// <summary>
        /// Sum of ItemPrice over the current item list; GetTjPackage copies it into PackagePrice
        /// before a save.
        /// </summary>
        private double _totalAmount = 0;
        private bool _isProcessBusy = false;
        /// <summary>
        /// Set by TextBoxLostFocusExecute when a new package's code already exists; IsQualified
        /// then refuses to save.
        /// </summary>
        private bool _isItemRepeat = false;
        #endregion

        #region Public
        /// <summary>
        /// Commands are created and the worker handlers attached here, but no data is loaded until
        /// RecordSphraseLoadCommand runs.
        /// </summary>
        public FrmPhysicalPackageViewModel()
        {
            InitCommand();
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        public List<TjPackage> LstTjPackage
        {
            get
            {
                return _lstTjPackage;
            }
            set
            {
                SetProperty(ref _lstTjPackage, value);
            }
        }

        public TjPackage TjPackage
        {
            get
            {
                return _tjPackage;
            }
            set
            {
                SetProperty(ref _tjPackage, value);
            }
        }


        public List<uspTemplateNodes> PropertyNodeItems
        {
            get
            {
                return _propertyNodeItems;
            }
            set
            {
                SetProperty(ref _propertyNodeItems, value);
            }
        }

        public List<uspTemplateNodes> NodeItemsAll
        {
            get
            {
                return this._nodeItemsAll;
            }
            set
            {
                SetProperty(ref _nodeItemsAll, value);
            }
        }

        public List<BsTjItem> LstDetailBsTjItem
        {
            get
            {
                return this._lstDetailBsTjItem;
            }
            set
            {
                SetProperty(ref _lstDetailBsTjItem, value);
            }
        }

        /// <summary>
        /// 性别list
        /// </summary>
        public List<BsCmmonData> LstComSex
        {
            get
            {
                return this._lstComSex;
            }
            set
            {
                SetProperty(ref _lstComSex, value);
            }
        }

        /// <summary>
        /// 人群list
        /// </summary>
        public List<BsCmmonData> LstComUserange
        {
            get
            {
                return this._lstComUserange;
            }
            set
            {
                SetProperty(ref _lstComUserange, value);
            }
        }

        /// <summary>
        /// 套餐总价
        /// </summary>
        public double TotalAmount
        {
            get { return _totalAmount; }
            set { SetProperty(ref _totalAmount, value); }
        }

        /// <summary>
        /// IsProcessBusy
        /// </summary>
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set { SetProperty(ref _isProcessBusy, value); }
        }

        /// <summary>
        /// IsItemRepeat
        /// </summary>
        public bool IsItemRepeat
        {
            get { return _isItemRepeat; }
            set { SetProperty(ref _isItemRepeat, value); }
        }

        public ICommand RecordSphraseLoadCommand { get; private set; }

        public ICommand DataGridSelectedCellsChangedCommand { get; private set; }

        public ICommand TreeItemDoubleClickCommand { get; private set; }

        public ICommand ButtonDeleteClickCommand { get; private set; }

        public ICommand SaveBsTjPackageCommand { get; private set; }

        public ICommand SearchTreeViewCommand { get; private set; }

        public ICommand SexSelectedChangedCommand { get; private set; }

        public ICommand TextBoxLostFocusCommand { get; private set; }

        public ICommand ButtonDeletePackCommand { get; private set; }
        #endregion

        #region Command

        /// <summary>
        /// Each command forwards its parameter to one private handler; AddCommand, inherited from
        /// ViewModelBase, is assigned here too.
        /// </summary>
        protected override void InitCommand()
        {
            RecordSphraseLoadCommand = new ViewModelCommand((parameter) =>
            {
                RecordSphraseLoadExecute();
            });
            DataGridSelectedCellsChangedCommand = new ViewModelCommand((parameter) =>
            {
                DataGridSelectedCellsChangedExecute(parameter);
            });
            TreeItemDoubleClickCommand = new ViewModelCommand((parameter) =>
            {
                TreeItemDoubleClickExecute(parameter);
            });
            ButtonDeleteClickCommand = new ViewModelCommand((parameter) =>
            {
                ButtonDeleteClickExecute(parameter);
            });
            AddCommand = new ViewModelCommand((parameter) =>
            {
                Add();
            });
            SaveBsTjPackageCommand = new ViewModelCommand((parameter) =>
            {
                SaveBsTjPackageExecute();
            });
            SearchTreeViewCommand = new ViewModelCommand((parameter) =>
            {
                SearchTreeViewExecute(parameter);
            });
            SexSelectedChangedCommand = new ViewModelCommand((parameter) =>
            {
                SexSelectedChangedExecute(parameter);
            });
            TextBoxLostFocusCommand = new ViewModelCommand((parameter) =>
            {
                TextBoxLostFocusExecute(parameter);
            });
            ButtonDeletePackCommand = new ViewModelCommand((parameter) =>
            {
                ButtonDeletePackExecute(parameter);
            });
        }
        #endregion

        #region 方法

        /// <summary>
        /// 后台加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared again by bw_RunWorkerCompleted, including when this method returns early.
            IsProcessBusy = true;
            LstComSex = Global.LstSexForTj;   //BsCmmonData<-数据字典表
            LstComUserange = Global.LstUserangeForTj; //BsCmmonData<-数据字典表
            // The chained assignment makes both properties refer to the same tree list until one
            // is reassigned.
            PropertyNodeItems =
                this.NodeItemsAll = AlneDor.Config.Service.SystemMaintenance.GetPackageTreeView();
            LstTjPackage = DBClientService.GetAllList<TjPackage>();
            // With no packages, TjPackage stays at its current value and the item list is not
            // reloaded.
            if (LstTjPackage.Count == 0)
                return;
            // Never null here, because the list has at least one package.
            TjPackage = this.LstTjPackage.FirstOrDefault();

            ShowLstDetailBsTjItem();
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsProcessBusy = false;
        }

        /// <summary>
        /// 删除套餐
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeletePackExecute(object parameter)
        {
            if (parameter != null && parameter is TjPackage)
                DeletePack(parameter);
        }

        private void DeletePack(object parameter)
        {
            var model = parameter as TjPackage;
            // Packages with ID 0 or less are ignored without a prompt; deletion also needs the
            // dialog to return true.
            if (model.ID > 0 && FrmMessageBox.ShowDialog("你确定要删除这个套餐么？", "系统提示") == true)
            {
                var result = AlneDor.Config.Service.SystemMaintenance.DeleteTjPackById(model.ID);
                if (result.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("删除成功！");
                    this.LstTjPackage.Remove(model);
                    // Replaces the list with a deep copy, so the property receives a new instance
                    // and not the one just changed in place.
                    LstTjPackage = this.LstTjPackage.DeepClone() as List<TjPackage>;
                    // After removal the first remaining package is selected, or a blank one once the
                    // list is empty, and its items are reloaded.
                    TjPackage = this.LstTjPackage.FirstOrDefault() ?? new TjPackage();
                    ShowLstDetailBsTjItem();
                }
                else
                {
                    // Any nonzero ErrorCode leaves both the list and the selection unchanged.
                    FrmMessageRemind.Show("删除失败！");
                }
            }
        }

        /// <summary>
        /// 失去焦点时验证输入编号是否重复
        /// </summary>
        /// <param name="parameter"></param>
        private void TextBoxLostFocusExecute(object parameter)
        {
            if (parameter != null)
            {
                // Looks up every stored package whose Code equals the entered text.
                var tlist = DBClientService.GetList<AlneDor.Model.TjPackage>("Code=@0", new object[] { parameter.ToString() });
                // Only a new package (ID 0) is flagged. For example, typing an existing code on a
                // new package sets IsItemRepeat true, while the same code on a loaded package with
                // ID 5 sets it false.
                if (tlist.Count > 0 && TjPackage.ID == 0)
                {
                    FrmMessageRemind.Show("此编号已存在, 请重新输入!");
                    IsItemRepeat = true;
                }
                else
                {
                    IsItemRepeat = false;
                }
            }
        }

        /// <summary>
        /// 选中了某一性别
        /// </summary>
        /// <param name="parameter"></param>
        private void SexSelectedChangedExecute(object parameter)
        {
            if (parameter != null && parameter is BsCmmonData)
            {
                var model = parameter as BsCmmonData;
                // Any selection other than code "A" clears the items and the total. A selection
                // with code "A" keeps the current items.
                if (model.Code != "A")
                {
                    LstDetailBsTjItem = new List<BsTjItem>();
                    TotalAmount = 0;
                }
            }
        }

        /// <summary>
        /// 搜索关键字为空时还原树节点
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchTreeViewExecute(object parameter)
        {
            if (parameter == null)
                return;
            var keyWords = parameter.ToString();
            // Only an empty keyword restores the full tree; a non-empty keyword changes nothing
            // here.
            if (keyWords == string.Empty)
            {
                PropertyNodeItems = NodeItemsAll;
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveBsTjPackageExecute()
        {
            // Steps run in order: validate, stamp the package, save, then reload the package list.
            if (!IsQualified())
                return;
            this.GetTjPackage();
            var result = AlneDor.Config.Service.SystemMaintenance.SaveBsTjPackage(this.LstDetailBsTjItem, this.TjPackage);
            if (result.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功!");
                // A new package is read back for its stored ID, so saving it again updates it instead of
                // inserting a second package with the same code.
                if (TjPackage.ID == 0)
                    TjPackage = AlneDor.Config.Service.SystemMaintenance.GetTjPackageByCode(TjPackage.Code);
            }
            else
            {
                FrmMessageRemind.Show("保存失败!");
            }
            // The package list is reloaded whether the save succeeded or failed.
            LstTjPackage = DBClientService.GetAllList<TjPackage>();
        }

        /// <summary>
        /// 进行时验证
        /// </summary>
        /// <returns></returns>
        private bool IsQualified()
        {
            // Checks run in order (edit permission, code, name, duplicate), and only the first
            // failure is reported; whitespace-only code or name counts as empty.
            if (!IsCanAccessThisModule("系统维护", "体检套餐维护", "编辑"))
            {
                MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return false;
            }
            if (string.IsNullOrWhiteSpace(TjPackage.Code))
            {
                FrmMessageRemind.Show("套餐编号不能为空!");
                return false;
            }
            if (string.IsNullOrWhiteSpace(TjPackage.Name))
            {
                FrmMessageRemind.Show("套餐名称不能为空!");
                return false;
            }
            // A repeated code blocks only new packages, matching the check in
            // TextBoxLostFocusExecute.
            if (IsItemRepeat && TjPackage.ID == 0)
            {
                FrmMessageRemind.Show("套餐编号已存在，请重新输入!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获得保存的对象
        /// </summary>
        private void GetTjPackage()
        {
            this.TjPackage.ModiOperId = UserProfiles.UserID;
            // Uses the server's time rather than the local clock.
            this.TjPackage.ModiTime = DBClientService.GetServerTime();
            // PyCode and WbCode are both derived from Name, so renaming a package changes them on
            // the next save.
            this.TjPackage.PyCode = PyWbHelper.SixBitPYCode(this.TjPackage.Name);
            this.TjPackage.WbCode = PyWbHelper.SixBitWBCode(this.TjPackage.Name);
            this.TjPackage.IsActive = true;
            // The saved price is the running item total, not a value the user entered separately.
            this.TjPackage.PackagePrice = this.TotalAmount;
        }

        /// <summary>
        /// 添加
        /// </summary>
        private void Add()
        {
            // Needs the same edit permission as saving; without it the current package and items
            // are left as they are.
            if (!IsCanAccessThisModule("系统维护", "体检套餐维护", "编辑"))
            {
                MessageBox.Show("你没有相关权限,请与系统管理员联系！", "系统提示");
                return;
            }
            this.TjPackage = new TjPackage();
            LstDetailBsTjItem = new List<BsTjItem>();
            this.TotalAmount = 0;
        }

        /// <summary>
        /// 删除右边表格数据行
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // The type check also rejects null, so the inner null check always passes.
            if (parameter != null && parameter is BsTjItem)
            {
                var model = parameter as BsTjItem;
                if (model != null)
                {
                    this.LstDetailBsTjItem.Remove(model);
                    LstDetailBsTjItem = LstDetailBsTjItem.DeepClone() as List<BsTjItem>;
                    // For example, with items priced 50 and 30, deleting the 30 item leaves
                    // TotalAmount at 50.
                    TotalAmount = this.LstDetailBsTjItem.Sum(t => t.ItemPrice);
                }
            }
        }

        /// <summary>
        /// 双击树节点后将体检项目加入套餐
        /// </summary>
        /// <param name="parameter"></param>
        private void TreeItemDoubleClickExecute(object parameter)
        {
            if (parameter != null && parameter is uspTemplateNodes)
            {
                var model = parameter as uspTemplateNodes;
                // A node with no ID returns early without recomputing TotalAmount or clearing
                // IsProcessBusy.
                if (model.ID == string.Empty || model.ID == null) return;
                // int.Parse throws FormatException for a non-numeric node ID.
                var Id = int.Parse(model.ID);
                // Nodes whose ParentId is "go" or "0" add nothing, but the total below is still
                // recomputed.
                if (model.ID != string.Empty && model.ParentId != "go" && model.ParentId != "0")
                {
                    var ti = DBClientService.GetModelByID<BsTjItem>(Id);

                    #region 性别限制
                    if (!CheckNodeSex(ti))
                        return;

                    #endregion

                    // Adds the item only if no item with the same ID is listed yet, so a second
                    // double-click on the same node changes nothing.
                    if (this.LstDetailBsTjItem.FindAll(t => t.ID == ti.ID).Count == 0)
                    {
                        this.LstDetailBsTjItem.Add(ti);
                        LstDetailBsTjItem = LstDetailBsTjItem.DeepClone() as List<BsTjItem>;
                    }
                }

                TotalAmount = this.LstDetailBsTjItem.Sum(t => t.ItemPrice);
            }
            IsProcessBusy = false;
        }

        /// <summary>
        /// Returns false and shows a message when the item's sex conflicts with the package's sex.
        /// A package with sex "M" rejects items with "F", and one with "F" rejects items with "M".
        /// Any other package sex, any other item sex, or a null item passes.
        /// </summary>
        private bool CheckNodeSex(BsTjItem bsTjItem)
        {
            if (bsTjItem == null)
                return true;
            if (TjPackage.Sex == "M")
            {
                if (bsTjItem.Sex == "F")
                {
                    FrmMessageRemind.Show("此套餐性别限制为'男'!");
                    return false;
                }
            }
            else if (TjPackage.Sex == "F")
            {
                if (bsTjItem.Sex == "M")
                {
                    FrmMessageRemind.Show("此套餐性别限制为'女'!");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 左表格中单元格选中
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridSelectedCellsChangedExecute(object parameter)
        {
            if (parameter != null && parameter is TjPackage)
            {
                var model = parameter as TjPackage;
                // Reloads the package from the service by its code instead of using the grid row
                // object, then loads that package's items.
                TjPackage = AlneDor.Config.Service.SystemMaintenance.GetTjPackageByCode(model.Code);
                ShowLstDetailBsTjItem();
            }
        }

        /// <summary>
        /// 展示数据到用户界面
        /// </summary>
        private void ShowLstDetailBsTjItem()
        {
            // Items are fetched by the selected package's ID and replace the current list. For
            // example, items priced 120 and 80 give a total of 200; an empty list gives 0.
            LstDetailBsTjItem = AlneDor.Config.Service.SystemMaintenance.GetTjpackagedtl(TjPackage.ID);
            TotalAmount = this.LstDetailBsTjItem.Sum(t => t.ItemPrice);
        }

        /// <summary>
        /// 后台加载数据
        /// </summary>
        private void RecordSphraseLoadExecute()
        {
            // A load that is already running is not restarted, so repeated triggers during loading
            // are ignored.
            if (bw.IsBusy != true)
            {
                bw.RunWorkerAsync();
            }
        }
        #endregion
    }
}
