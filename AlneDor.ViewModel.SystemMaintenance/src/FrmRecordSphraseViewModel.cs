/*
 * Maintains case-record templates (TmpOuEmr) and the phrase content attached to them, driven by a
 * tree of uspTemplateNodes from SystemMaintenance.GetTemplateNodes. Only the first tree node's
 * children are used as first-level groups, and each group's children are the second-level choices.
 * Selecting a node loads or builds CurrentTmpOuEmr and stores the node's sub-group ID in _nodeID.
 * The title buttons switch between the template panel and the phrase panels through _typeName, and
 * for phrase titles ClickChange fills LstTitleListContent with one editable row list per content
 * type. Saving sends the template and every named content row in one call, then reloads and resets
 * the screen, while OldCurrentTmpOuEmr keeps a deep copy for the unsaved-changes check on close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Framework.Services;
using AlneDor.Model.Parameter;
using System.Windows.Controls;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// 病历模板与短语维护
    /// </summary>
    public class FrmRecordSphraseViewModel : ViewModelBase
    {
        /// <summary>
        /// The constructor only builds the commands; no data is read until
        /// FrmRecordSphraseLoadCommand runs TreeViewLoadExecute.
        /// </summary>
        public FrmRecordSphraseViewModel()
        {
            // 创建相应的命令
            this.InitCommand();
        }
        #region 命令
        /// <summary>
        /// 命令初始化
        /// </summary>
        protected override void InitCommand()
        {
            // Each command wraps one handler below; most ignore the binding parameter or pass it
            // straight through.
            this.GroupMainChangedCommand = new ViewModelCommand(parameter => this.GroupMainChangedExecute());
            // This removes the whole TmpOuEmr record, while DeleteContentItemCommand removes one
            // content row and ButtonDeleteNodeClickCommand removes a tree node.
            this.DeleteItemClickCommand = new ViewModelCommand(parameter => this.Delete());
            this.NewItemClickCommand = new ViewModelCommand(parameter => this.NewItemClickExecute());
            // TreeViewLoadExecute ignores its parameter; internal reloads pass string.Empty.
            this.FrmRecordSphraseLoadCommand = new ViewModelCommand(parameter => this.TreeViewLoadExecute(parameter));
            this.ButtonTitleClickCommand = new ViewModelCommand(parameter => this.ButtonTitleClickExecute(parameter));
            this.ButtonAddNodeClickCommand = new ViewModelCommand(parameter => this.ButtonAddNodeClickExecute(parameter));
            this.ButtonDeleteNodeClickCommand = new ViewModelCommand(parameter => this.ButtonDeleteNodeClickExecute(parameter));
            this.TreeViewSelectChangeNodeClickCommand = new ViewModelCommand(parameter => this.TreeViewSelectChangeNodeClickExecute(parameter));
            this.ButtonSaveClickCommand = new ViewModelCommand(parameter => this.ButtonSaveClickExecute(parameter));
            // This command receives the event sender and the command argument, because
            // DataGridRowEditEndingExecute needs the grid for the edited row and the argument for
            // the content type name.
            this.DataGridRowEditEndingCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo => this.DataGridRowEditEndingExecute(eventInfo));
            this.DeleteContentItemCommand = new ViewModelCommand(parameter => this.DeleteContentItemExecute(parameter));
            this.BtnCloseClickCommand = new ViewModelCommand(parameter => this.BtnCloseClickExecute(parameter));
        }

        /// <summary>
        /// 分组改变命令，改变二级分组
        /// </summary>
        public ICommand GroupMainChangedCommand { get; private set; }

        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteItemClickCommand { get; private set; }

        /// <summary>
        /// 新增命令
        /// </summary>
        public ICommand NewItemClickCommand { get; private set; }

        /// <summary>
        /// 初始化命令
        /// </summary>
        public ICommand FrmRecordSphraseLoadCommand { get; private set; }

        /// <summary>
        /// 病历标题点击事件
        /// </summary>
        public ICommand ButtonTitleClickCommand { get; private set; }

        /// <summary>
        /// 添加节点命令
        /// </summary>
        public ICommand ButtonAddNodeClickCommand { get; private set; }

        /// <summary>
        /// 删除节点命令
        /// </summary>
        public ICommand ButtonDeleteNodeClickCommand { get; private set; }

        /// <summary>
        /// 树状菜单选择命令
        /// </summary>
        public ICommand TreeViewSelectChangeNodeClickCommand { get; private set; }

        /// <summary>
        /// 保存模板命令
        /// </summary>
        public ICommand ButtonSaveClickCommand { get; private set; }

        /// <summary>
        /// 表格编辑结束命令
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> DataGridRowEditEndingCommand { get; private set; }

        /// <summary>
        /// 删除内容单项
        /// </summary>
        public ICommand DeleteContentItemCommand { get; private set; }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public ICommand BtnCloseClickCommand { get; private set; }
        #endregion

        #region 实体属性
        /// <summary>
        /// 一级菜单列表
        /// </summary>
        private List<string> _lstGroupMain;
        /// <summary>
        /// Filled by TreeViewLoadExecute with the distinct names of the first tree node's children;
        /// GroupMainChangedExecute looks the chosen name up among those same children.
        /// </summary>
        public List<string> LstGroupMain
        {
            get { return _lstGroupMain; }
            set
            {
                this.SetProperty(ref _lstGroupMain, value);
            }
        }

        /// <summary>
        /// 二级菜单列表
        /// </summary>
        private List<string> _lstGroupSub;
        /// <summary>
        /// Rebuilt by GroupMainChangedExecute, which empties it before any check, so it stays empty
        /// while no known first-level group is chosen.
        /// </summary>
        public List<string> LstGroupSub
        {
            get { return _lstGroupSub; }
            set
            {
                this.SetProperty(ref _lstGroupSub, value);
            }
        }

        /// <summary>
        /// 上一次保存的数据值
        /// </summary>
        public TmpOuEmr _oldCurrentTmpOuEmr;
        /// <summary>
        /// Deep copy of CurrentTmpOuEmr taken on node selection and reset together with it after
        /// new, save and delete; CheckIsModify compares the pair to detect unsaved edits.
        /// </summary>
        public TmpOuEmr OldCurrentTmpOuEmr
        {
            get { return _oldCurrentTmpOuEmr; }
            set
            {
                this.SetProperty(ref _oldCurrentTmpOuEmr, value);
            }
        }

        /// <summary>
        /// 当前病历详情显示
        /// </summary>
        private TmpOuEmr _currentTmpOuEmr;
        public TmpOuEmr CurrentTmpOuEmr
        {
            get
            {
                // Lazily creates a blank active template with LsOpenType 1, so the getter never
                // returns null; a null set through the setter is replaced on the next read.
                if (_currentTmpOuEmr == null)
                {
                    _currentTmpOuEmr = new TmpOuEmr()
                    {
                        LsOpenType=1,
                        IsActive=true
                    };
                }
                return _currentTmpOuEmr;
            }
            set
            {
                this.SetProperty(ref _currentTmpOuEmr, value);
            }
        }
        /// <summary>
        /// Set to true only by NewItemClickExecute; while true, ClickChange builds empty content
        /// lists instead of querying stored rows, and most other actions reset it to false.
        /// </summary>
        private bool isNew = false;

        /// <summary>
        /// Holds a WPF Visibility name as text; every assignment sets it and IsCanSphraseVisible as
        /// an opposite pair, Visible here only for the title "模板".
        /// </summary>
        private string _isCanTempVisible = "Visible";
        /// <summary>
        /// 是否选中病例标题(模板)
        /// </summary>
        public string IsCanTempVisible
        {
            get { return _isCanTempVisible; }
            set
            {
                this.SetProperty(ref _isCanTempVisible, value);
            }
        }


        private string _isCanSphraseVisible = "Collapsed";
        /// <summary>
        /// 是否选中病例标题(短语库)
        /// </summary>
        public string IsCanSphraseVisible
        {
            get { return _isCanSphraseVisible; }
            set
            {
                this.SetProperty(ref _isCanSphraseVisible, value);
            }
        }

        /// <summary>
        /// 选中节点的子节点ID
        /// </summary>
        private string _nodeID = "0";

        //当前病历标题
        private string _typeName = string.Empty;
        /// <summary>
        /// Set by CheckAddChildNode from the selected node; the setter forces IsCanEditContent to
        /// the opposite value, so the screen allows either adding child nodes or editing content,
        /// never both.
        /// </summary>
        private bool _isCanAddChildNode = false;
        public bool IsCanAddChildNode
        {
            get { return _isCanAddChildNode; }
            set
            {
                IsCanEditContent = !value;
                this.SetProperty(ref _isCanAddChildNode, value);
            }
        }

        private bool _isCanEditContent = false;
        public bool IsCanEditContent
        {
            get { return _isCanEditContent; }
            set
            {
                this.SetProperty(ref _isCanEditContent, value);
            }
        }

        /// <summary>
        /// 模板树状菜单属性节点
        /// </summary>
        private List<uspTemplateNodes> _propertyNodeItems;
        /// <summary>
        /// Whole template tree; the code reads only its first element, whose Children are the
        /// first-level groups and whose grandchildren are the second-level groups.
        /// </summary>
        public List<uspTemplateNodes> PropertyNodeItems
        {
            get { return _propertyNodeItems; }
            set
            {
                this.SetProperty(ref _propertyNodeItems, value);
            }
        }

        /// <summary>
        /// Name typed for a new tree node; ButtonAddNodeClickExecute ignores whitespace-only text
        /// and clears the box after adding.
        /// </summary>
        private string _strNods = string.Empty;
        /// <summary>
        /// 添加节点名称
        /// </summary>
        public string StrNods
        {
            get { return _strNods; }
            set
            {
                this.SetProperty(ref _strNods, value);
            }
        }

        /// <summary>
        /// One entry per ToothCaseContentType for the current phrase title, pairing the type with
        /// its editable rows; a row with ID 0 has not been saved yet, which ClickChange checks
        /// before switching titles.
        /// </summary>
        private ObservableCollection<KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>> _lstTitleListContent = new ObservableCollection<KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>>();

        /// <summary>
        /// key为ToothCaseContentType，Value为对应的内容
        /// </summary>
        public ObservableCollection<KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>> LstTitleListContent
        {
            get { return _lstTitleListContent; }
            set
            {
                this.SetProperty(ref _lstTitleListContent, value);
            }
        }

        /// <summary>
        /// 存储需要删除的项目数据
        /// </summary>
        private List<ToothCaseContent> lstDelContent = new List<ToothCaseContent>();
        #endregion

        #region 执行方法
        /// <summary>
        /// 删除 模板
        /// </summary>
        protected override void Delete()
        {
            // A template with no name cannot be deleted: with GroupSub set it is the unsaved
            // record TreeViewSelectChangeNodeClickExecute builds for a non-template node,
            // otherwise nothing is selected.
            if (!this.isCanDelCheck())
            {
                return;
            }
            bool? result = FrmMessageBox.ShowDialog(string.Format("是否删除记录：{0} ？", CurrentTmpOuEmr.Name), "系统提示");
            if (result == true)
            {
                DBClientService.DeleteModelByID<TmpOuEmr>(CurrentTmpOuEmr.ID);
                FrmMessageRemind.Show("删除成功");

                // Reloading reselects the first child node, and the two assignments after it then
                // replace that selection with empty records that do not get the LsOpenType and
                // IsActive defaults used elsewhere.
                this.TreeViewLoadExecute(string.Empty);
                //删除成功清空内容
                this.CurrentTmpOuEmr = new TmpOuEmr();
                this.OldCurrentTmpOuEmr = new TmpOuEmr();
            }
            // Runs whether or not the dialog was confirmed.
            this.isNew = false;
        }
        /// <summary>
        /// 删除是否检查通过
        /// </summary> 
        private bool isCanDelCheck()
        {
            // Null and empty names are treated alike here, while a whitespace-only name passes
            // both checks.
            if ((this.CurrentTmpOuEmr.Name == null || this.CurrentTmpOuEmr.Name == string.Empty) && this.CurrentTmpOuEmr.GroupSub == null)
            {
                FrmMessageRemind.Show("请选择要删除的模板！");
                return false;
            }
            else if ((this.CurrentTmpOuEmr.Name == null || this.CurrentTmpOuEmr.Name == string.Empty) && this.CurrentTmpOuEmr.GroupSub != null)
            {
                FrmMessageRemind.Show("该项只有短语记录没有保存模板记录，无法删除！");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 新增命令事件 
        /// </summary>
        private void NewItemClickExecute()
        {
            // Both records start with the same defaults so they compare equal until the user
            // edits; clearing the content lists and setting isNew makes the next phrase load skip
            // stored rows.
            this.CurrentTmpOuEmr = new TmpOuEmr()
            {
                LsOpenType = 1,
                IsActive = true
            };
            this.OldCurrentTmpOuEmr = new TmpOuEmr()
            {
                LsOpenType = 1,
                IsActive = true
            };
            this.LstTitleListContent.Clear();
            this.isNew = true;
        }

        /// <summary>
        /// 初始化树状菜单
        /// </summary>
        /// <param name="parameter"></param>
        private void TreeViewLoadExecute(object parameter)
        {
            // Reloads the full tree and rebuilds the first-level list from the first node's
            // children, with duplicate names removed.
            this.PropertyNodeItems = AlneDor.Config.Service.SystemMaintenance.GetTemplateNodes();
            // _typeName starts empty, so the first load falls back to the template title.
            if (_typeName == string.Empty)
            {
                _typeName = "模板";
            }
            uspTemplateNodes gotemp = PropertyNodeItems.FirstOrDefault();
            if (gotemp != null)
            {
                LstGroupMain = gotemp.Children.Select(t => t.Name).Distinct().ToList();
            }
            else
            {
                LstGroupMain = new List<string>();
            }
            // On a non-empty tree this selects the first child of the first node, which loads its
            // template or group and refreshes the title panels; an empty tree leaves the current
            // selection as it was.
            if (PropertyNodeItems.Count > 0)
            {
                if (PropertyNodeItems[0].Children != null && PropertyNodeItems[0].Children.Count > 0)
                {
                    TreeViewSelectChangeNodeClickExecute(PropertyNodeItems[0].Children[0]);
                }
            }
        }

        /// <summary>
        /// 选择主分组事件
        /// </summary>
        public void GroupMainChangedExecute()
        {
            // Emptied first so every early return leaves no stale second-level choices.
            LstGroupSub = new List<string>();

            if (CurrentTmpOuEmr == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(CurrentTmpOuEmr.GroupMain))
            {
                return;
            }

            uspTemplateNodes gotemp = PropertyNodeItems.FirstOrDefault();
            if (gotemp != null)
            {
                // Takes the first group whose name matches GroupMain and offers its children's
                // distinct names; for example, group A with children X, Y, X gives the list [X,
                // Y].
                uspTemplateNodes gbsub = gotemp.Children.FindAll(t => t.Name == CurrentTmpOuEmr.GroupMain).FirstOrDefault();
                if (gbsub != null)
                {
                    LstGroupSub = gbsub.Children.Select(t => t.Name).Distinct().ToList();

                }

            }
        }

        /// <summary>
        /// 病历标题点击事件
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonTitleClickExecute(object parameter)
        {
            // The parameter is the title text: "模板" shows the template panel and any other title
            // shows the phrase panel.
            if (parameter == null)
            {
                return;
            }

            if (parameter.ToString() == "模板")
            {
                this.IsCanTempVisible = "Visible";
                this.IsCanSphraseVisible = "Collapsed";
            }
            else
            {
                this.IsCanTempVisible = "Collapsed";
                this.IsCanSphraseVisible = "Visible";
            }

            // Phrase content loads only after a selection has moved _nodeID off its initial "0";
            // ClickChange compares the new title with the old _typeName and updates it itself, so
            // the assignment below only matters when ClickChange was skipped.
            if (_nodeID != "0" && parameter != null && parameter.ToString() != string.Empty)
            {
                this.ClickChange(parameter);
            }
            if (_typeName != parameter.ToString())
            {
                _typeName = parameter.ToString();
            }
        }

        /// <summary>
        /// 切换病历标题，加载对应的短语内容
        /// </summary>
        /// <param name="parameter"></param>
        private void ClickChange(object parameter)
        {
            // On a real title switch, _typeName changes first and the lists are scanned for a row
            // with ID 0; only the first such row triggers the save prompt.
            if (_typeName != parameter.ToString())
            {
                _typeName = parameter.ToString();
                foreach (KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>> item in LstTitleListContent)
                {
                    ToothCaseContent newContent = item.Value.FirstOrDefault(t => t.ID == 0);
                    if (newContent != null)
                    {
                        bool? result = FrmMessageBox.ShowDialog("是否保存新增的内容？", "系统提示");
                        if (result == true)
                        {
                            // Because _typeName already holds the new title, the save runs its
                            // template-field checks when switching to "模板"; the break ends the
                            // loop right after the save, which can rebuild LstTitleListContent.
                            this.ButtonSaveClickExecute(null);
                        }
                        break;
                    }
                }
            }
            // Every non-template title rebuilds the lists: one entry per content type whose
            // TypeName equals the title, holding the stored rows for _nodeID, or an empty list
            // while isNew is set.
            if (_typeName != "模板")
            {
                LstTitleListContent.Clear();
                List<ToothCaseContentType> lstContentType = DBClientService.GetList<ToothCaseContentType>("TypeName = @0", new object[] { parameter });
                foreach (ToothCaseContentType contentType in lstContentType)
                {
                    List<ToothCaseContent> lstContent = new List<ToothCaseContent>();
                    if (!isNew)
                    {
                        // _nodeID holds the sub-group ID as text, so Convert.ToInt32 throws if it
                        // is not numeric.
                        lstContent = DBClientService.GetList<ToothCaseContent>("ParentId = @0 && TypeID = @1", new object[] { Convert.ToInt32(_nodeID), contentType.ID });
                    }
                    LstTitleListContent.Add(new KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>(contentType, new ObservableCollection<ToothCaseContent>(lstContent)));
                }
            }
        }

        /// <summary>
        /// 检查选中节点是否可以添加子节点
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckAddChildNode(uspTemplateNodes parameter)
        {
            // A ParentId of "0" or "go" allows child nodes and disables content editing; any other
            // ParentId does the reverse, and a null node leaves both flags unchanged.
            if (parameter != null)
            {
                if (parameter.ParentId == "0" || parameter.ParentId == "go")
                {
                    IsCanAddChildNode = true;
                }
                else
                {
                    IsCanAddChildNode = false;
                }
            }
        }

        /// <summary>
        /// 添加节点事件
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonAddNodeClickExecute(object parameter)
        {
            if (parameter != null && StrNods.Trim() != string.Empty)   //根节点不能为空，不做保存
            {
                var gm = parameter as uspTemplateNodes;
                ToothCaseHistoryType newNod = new ToothCaseHistoryType();
                // The new node's ParentId follows the selected node: 0 under a "go" node, or the
                // selected ID under a "0" node, so a "0" node with ID "12" gets a child with
                // ParentId 12; any other ParentId leaves it unset.
                if (gm.ParentId == "go")
                {
                    newNod.ParentId = 0;
                }
                if (gm.ParentId == "0")
                {
                    newNod.ParentId = Convert.ToInt32(gm.ID.ToString());
                }
                newNod.Name = StrNods;
                // The py and wb codes come from the typed name through Utils.GetWbPyString with
                // the value 20.
                newNod.PyCode = Utils.GetWbPyString(this.StrNods, AlneDor.Model.EnumDefine.EnumInputWay.py, 20);
                newNod.WbCode = Utils.GetWbPyString(this.StrNods, AlneDor.Model.EnumDefine.EnumInputWay.wb, 20);
                // After the insert the name box is cleared and the tree reloaded, which also
                // reselects the first child node.
                DBClientService.Add<ToothCaseHistoryType>(newNod);
                this.StrNods = string.Empty;
                //实现重新绘制
                this.TreeViewLoadExecute(string.Empty);
                this.isNew = false;
            }
        }

        /// <summary>
        /// 删除节点事件
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteNodeClickExecute(object parameter)
        {
            if (parameter != null)
            {
                var deleteNode = parameter as uspTemplateNodes;
                string strInfo = string.Empty;
                // Nodes whose ParentId is "go" are refused; others are confirmed with text that
                // calls the node a parent when it has children and a child otherwise.
                if (deleteNode.ParentId == "go")
                {
                    FrmMessageRemind.Show("顶级节点不能删除！");
                    return;
                }
                if (deleteNode.Children != null && deleteNode.Children.Count > 0)
                {
                    strInfo = "你要删除的是病历模板与短语的父节点：" + deleteNode.Name;
                }
                else
                {
                    strInfo = "你要删除的是病历模板与短语的子节点：" + deleteNode.Name;
                }


                bool? result = FrmMessageBox.ShowDialog(strInfo + ",是否删除？", "系统提示");
                if (result == true)
                {
                    // The node and the current template go to DeleteTmpOuEmrTemplateNodes; only
                    // ErrorCode 0 reloads the tree and clears isNew, and any other code just
                    // reports failure.
                    ReturnValue retVal = AlneDor.Config.Service.SystemMaintenance.DeleteTmpOuEmrTemplateNodes(deleteNode, this.CurrentTmpOuEmr);
                    if (retVal.ErrorCode == 0)
                    {
                        FrmMessageRemind.Show("删除节点成功！");
                        this.TreeViewLoadExecute(string.Empty);
                        this.isNew = false;
                    }
                    else
                    {
                        FrmMessageRemind.Show("删除节点失败！");
                    }
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一个节点！");
            }
        }
        /// <summary>
        /// 树状菜单选择命令事件
        /// </summary>
        /// <param name="parameter"></param>
        public void TreeViewSelectChangeNodeClickExecute(object parameter)
        {
            if (parameter != null && parameter is uspTemplateNodes)
            {
                uspTemplateNodes selectNode = parameter as uspTemplateNodes;
                // Selecting a "go" node keeps the previous _nodeID, so phrase content stays tied
                // to the last sub-group chosen.
                if (selectNode != null && selectNode.ParentId != "go")
                {
                    _nodeID = selectNode.GroupSubID;
                }
                if (_typeName == string.Empty)
                {
                    _typeName = "模板";
                }
                if (_typeName.ToString() == "模板")
                {
                    this.IsCanTempVisible = "Visible";
                    this.IsCanSphraseVisible = "Collapsed";
                }
                else
                {
                    this.IsCanTempVisible = "Collapsed";
                    this.IsCanSphraseVisible = "Visible";
                }
                // A template node loads its stored TmpOuEmr by ID, and any other node gets a new
                // active record with LsOpenType 1; both take group names and ToothCaseContId from
                // the node, and OldCurrentTmpOuEmr gets a deep copy so later edits count as
                // changes.
                if (selectNode.IsTemplate)
                {
                    TmpOuEmr tmpOuEmr = DBClientService.GetModelByID<TmpOuEmr>(int.Parse(selectNode.ID));
                    tmpOuEmr.GroupMain = selectNode.GroupMainName;
                    tmpOuEmr.GroupSub = selectNode.GroupSubName;
                    tmpOuEmr.ToothCaseContId = int.Parse(selectNode.GroupSubID);
                    this.CurrentTmpOuEmr = tmpOuEmr;
                    this.OldCurrentTmpOuEmr = tmpOuEmr.DeepClone() as TmpOuEmr;
                }
                else
                {
                    TmpOuEmr tmpOuEmr = new TmpOuEmr();
                    tmpOuEmr.GroupMain = selectNode.GroupMainName;
                    tmpOuEmr.GroupSub = selectNode.GroupSubName;
                    tmpOuEmr.ToothCaseContId = int.Parse(selectNode.GroupSubID);
                    tmpOuEmr.LsOpenType = 1;
                    tmpOuEmr.IsActive = true;
                    this.CurrentTmpOuEmr = tmpOuEmr;
                    this.OldCurrentTmpOuEmr = tmpOuEmr.DeepClone() as TmpOuEmr;
                }
                this.CheckAddChildNode(selectNode);
                // Re-running the title handler with the current title refreshes the panels and,
                // for phrase titles, reloads content for the new _nodeID; isNew is cleared only
                // afterwards, so a selection right after New still builds empty lists.
                this.ButtonTitleClickExecute(_typeName);
                this.isNew = false;
            }
            else
            {
                // A null or non-node parameter only enables child-node adding, which also disables
                // content editing.
                this.IsCanAddChildNode = true;
            }
        }
        /// <summary>
        /// 保存模板的命令
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonSaveClickExecute(object parameter)
        {
            // Rows queued in lstDelContent are deleted before anything else; a failure is shown
            // but the save still goes on.
            if (lstDelContent != null && lstDelContent.Count > 0)
            {
                try
                {
                    DBClientService.Delete<ToothCaseContent>(lstDelContent, true);
                }
                catch (Exception ex)
                {
                    FrmMessageRemind.Show("保存删除项失败！原因：" + ex.Message);
                }
            }
            // Every row with a non-blank name, new or stored, is sent; rows left blank, including
            // those blanked by DeleteContentItemExecute, are not sent.
            List<ToothCaseContent> lstAddContent = new List<ToothCaseContent>();
            foreach (KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>> item in LstTitleListContent)
            {
                foreach (var subitem in item.Value)
                {
                    if (!string.IsNullOrWhiteSpace(subitem.Name))
                    {
                        lstAddContent.Add(subitem);
                    }
                }
            }

            // Validation runs only after the queued deletions have gone through; on the template
            // title it requires first-level group, second-level group and name.
            if (!this.IsSaveTitle())
            {
                return;
            }

            if (this.CurrentTmpOuEmr != null)
            {
                this.Valuation();
            }
            // Template and content rows are saved in one call; ErrorCode 0 means success, and any
            // other value returns here and leaves the screen unchanged.
            var retVal = AlneDor.Config.Service.SystemMaintenance.SaveTemplateNodes(this.CurrentTmpOuEmr, lstAddContent);
            if (retVal.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                //保存成功重新加载
                PropertyNodeItems = AlneDor.Config.Service.SystemMaintenance.GetTemplateNodes();
            }
            else
            {
                FrmMessageRemind.Show("保存失败！");
                return;
            }

            // Only the template title reloads the tree; afterwards the template is cleared either
            // way and the title handler rebuilds the phrase lists for _nodeID.
            if (this._typeName == "模板")
            {
                this.TreeViewLoadExecute(string.Empty);
            }
            //清空信息
            this.CurrentTmpOuEmr = new TmpOuEmr()
            {
                LsOpenType = 1,
                IsActive = true
            };
            this.OldCurrentTmpOuEmr = new TmpOuEmr()
            {
                LsOpenType = 1,
                IsActive = true
            };
            this.ButtonTitleClickExecute(this._typeName);
            this.isNew = false;
        }

        /// <summary>
        /// 赋值
        /// </summary>
        private void Valuation()
        {
            // Stamps operator, location and server time, then looks up first node, then the group
            // named GroupMain, then its child named GroupSub; if either name is missing,
            // ToothCaseContId keeps its value, and for example sub-group X with GroupSubID "7"
            // gives ToothCaseContId 7.
            CurrentTmpOuEmr.OperId = UserProfiles.UserID;
            CurrentTmpOuEmr.LocationId = UserProfiles.LocationID;
            CurrentTmpOuEmr.OperTime = DBClientService.GetServerTime();
            uspTemplateNodes gotemp = PropertyNodeItems.FirstOrDefault();
            if (gotemp != null)
            {
                uspTemplateNodes gbsub = gotemp.Children.FindAll(t => t.Name == CurrentTmpOuEmr.GroupMain).FirstOrDefault();
                if (gbsub != null)
                {
                    
                    uspTemplateNodes gsub = gbsub.Children.FindAll(t => t.Name == CurrentTmpOuEmr.GroupSub).FirstOrDefault();
                    if (gsub != null)
                    {
                        CurrentTmpOuEmr.ToothCaseContId = int.Parse(gsub.GroupSubID);
                    }

                }

            }
        }

        private bool IsSaveTitle() {
            // Phrase titles always pass; on the template title the checks stop at the first blank
            // field in the order first-level group, second-level group, name.
            if (this.CurrentTmpOuEmr != null && _typeName == "模板")
            {
                if (string.IsNullOrWhiteSpace(CurrentTmpOuEmr.GroupMain))
                {
                    FrmMessageRemind.Show("一级分组不能为空！", "系统提示");
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurrentTmpOuEmr.GroupSub))
                {
                    FrmMessageRemind.Show("二级分组不能为空！", "系统提示");
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurrentTmpOuEmr.Name))
                {
                    FrmMessageRemind.Show("模板名称不能为空！", "系统提示");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// DataGrid编辑结束后执行
        /// </summary>
        /// <param name="eventInfo"></param>
        private void DataGridRowEditEndingExecute(EventInformation<RoutedEventArgs> eventInfo)
        {
            // Edits are ignored until a node has set _nodeID; the command argument is the content
            // type name used to find the matching list.
            if (eventInfo != null && _nodeID != "0")
            {
                DataGrid dg = eventInfo.Sender as DataGrid;
                ToothCaseContent addToothCaseContent = dg.SelectedItem as ToothCaseContent;
                if (eventInfo.CommandArgument == null)
                {
                    return;
                }
                //下列if分支解决行编辑编辑一半退出该界面、LstTitleListContent.Count（）包含空值的Bug
                if (addToothCaseContent == null)
                {
                    return;
                }
                KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>> curtkvs = LstTitleListContent.FirstOrDefault(t => t.Key.Name == eventInfo.CommandArgument.ToString());
                // The edited row is flagged as modified and stamped with the sub-group, its type
                // and an OrderBy equal to that list's current count, so a list holding 3 rows
                // gives OrderBy 3.
                addToothCaseContent.IsModify = true;
                addToothCaseContent.ParentId = Convert.ToInt32(_nodeID);
                addToothCaseContent.TypeID = curtkvs.Key.ID;
                addToothCaseContent.OrderBy = curtkvs.Value.Count;
                addToothCaseContent.PyCode = Utils.GetWbPyString(addToothCaseContent.Name, AlneDor.Model.EnumDefine.EnumInputWay.py, 20);
                addToothCaseContent.WbCode = Utils.GetWbPyString(addToothCaseContent.Name, AlneDor.Model.EnumDefine.EnumInputWay.wb, 20);
                // Any code longer than 50 characters is cut to its first 49.
                if (addToothCaseContent.PyCode.Length > 50)
                {
                    addToothCaseContent.PyCode = addToothCaseContent.PyCode.Substring(0, 49);
                }
                if (addToothCaseContent.WbCode.Length > 50)
                {
                    addToothCaseContent.WbCode = addToothCaseContent.WbCode.Substring(0, 49);
                }
            }
        }

        /// <summary>
        /// 删除内容单项
        /// </summary>
        /// <param name="parameter"></param>
        public void DeleteContentItemExecute(object parameter)
        {
            if (parameter != null && parameter is ToothCaseContent)
            {
                ToothCaseContent toothCaseContent = parameter as ToothCaseContent;
                // Stored rows with an ID above 0 are deleted in the database after confirmation;
                // unsaved rows are only blanked.
                if (toothCaseContent != null && toothCaseContent.ID > 0)
                {
                    bool? result = FrmMessageBox.ShowDialog(string.Format("是否删除单项【{0}】？", toothCaseContent.Name), "系统提示");

                    if (result == true)
                    {
                        // The row leaves the screen only when the delete reports a positive count,
                        // and it is removed from the first list that holds it.
                        if (DBClientService.DeleteModelByID<ToothCaseContent>((parameter as ToothCaseContent).ID) > 0)
                        {
                            foreach (KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>> kv in LstTitleListContent)
                            {
                                if (kv.Value.Contains(toothCaseContent))
                                {
                                    kv.Value.Remove(toothCaseContent);
                                    break;
                                }
                            }
                            FrmMessageRemind.Show(string.Format("删除单项【{0}】成功！", toothCaseContent.Name));
                        }
                        else
                        {
                            FrmMessageRemind.Show(string.Format("删除单项【{0}】失败！", toothCaseContent.Name));
                        }
                    }
                }
                else
                {
                    // A blank name drops the row from the next save; LstTitleListContent is then
                    // reassigned to a deep clone, so bindings get a new collection instance.
                    toothCaseContent.Name = string.Empty;
                    LstTitleListContent = LstTitleListContent.DeepClone() as ObservableCollection<KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>>;
                    FrmMessageRemind.Show("已清空数据！");
                }
            }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        /// <param name="parameter"></param>
        public void BtnCloseClickExecute(object parameter)
        {
            // Only a UserControl parameter is handled, and it is removed from its parent Panel
            // once the unsaved-changes check passes.
            if (parameter == null || !(parameter is UserControl))
            {
                return;
            }
            //是否检查通过，有无数据需要保存
            bool b = false;
            // The dialog appears only when CheckIsModify reports a change, and closing goes ahead
            // unless that dialog returns false.
            bool isModify = this.CheckIsModify();
            if (isModify)
            {
                b = FrmMessageBox.ShowDialog("数据还没保存,是否退出？", "系统提示").Value;
            }
            if (isModify && !b)
            {
                return;
            }
            UserControl ucHost = parameter as UserControl;
            (ucHost.Parent as Panel).Children.Remove(ucHost);
        }
        /// <summary>
        /// 检查目前管理的详细内容是否有改变，如果有则提示用户是否需要保存相应的内容
        /// </summary>
        /// <returns></returns>
        public bool CheckIsModify()
        {
            // Only the TmpOuEmr pair is compared through Utils.InfoIsChange, so edits to phrase
            // rows do not count as changes here.
            if (CurrentTmpOuEmr == null)
            {
                return false;
            }
            return Utils.InfoIsChange<TmpOuEmr>(CurrentTmpOuEmr, OldCurrentTmpOuEmr);
        }
        #endregion
    }
}
