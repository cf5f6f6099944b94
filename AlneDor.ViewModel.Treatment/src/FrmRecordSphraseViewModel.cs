/*
 * Backs the form that maintains medical-record templates and phrases kept in a tree: a top node
 * (ParentId "go"), main groups under it (ParentId "0"), then sub-groups and template leaves.
 * Selecting a tree node stores the sub-group id in _nodeID and, for a template leaf, loads that
 * template into CurrentTmpOuEmr. It then rebuilds LstTitleListContent, which holds one row list
 * per content type of the current type name ("模板" or a phrase type). Grid edits stamp rows with
 * that node and type, and saving sends the template and every named row to SystemMaintenance
 * before reloading. Grid edits only take effect after a tree selection has set _nodeID and
 * _typeName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using System.Data;
using AlneDor.Config.Common;
using AlneDor.Model.Parameter;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using FrmElereCordViewModel = AlneDor.ViewModel.OuPatient.FrmElereCordViewModel;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 病历模板与短语维护
    /// </summary>
    public class FrmRecordSphraseViewModel :ViewModelBase
    {
        /// <summary>
        /// Content rows waiting for removal; ButtonSaveClickExecute deletes them in one call before
        /// it saves anything else.
        /// </summary>
        List<ToothCaseContent> lstDelContent = new List<ToothCaseContent>();
        List<TmpOuEmr> lstEmrAll = new List<TmpOuEmr>();
        #region 构造

        public FrmRecordSphraseViewModel()
        {
            Init();
        }
        #endregion
    
        #region 命令

        /// <summary>
        /// 分组类型
        /// </summary>
        public ICommand GroupMainChangedCommand { get; private set; }
        
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteItemClickCommand { get; private set; }

        /// <summary>
        /// 新增
        /// </summary>
        public ICommand NewItemClickCommand { get; private set; }

        /// <summary>
        /// 界面Load
        /// </summary>
        public ICommand FrmRecordSphraseLoadCommand { get; private set; }

        /// <summary>
        /// 选择类型种类
        /// </summary>
        public ICommand ButtonTitleClickCommand { get; private set; }

        /// <summary>
        /// 添加节点
        /// </summary>
        public ICommand ButtonAddNodeClickCommand { get; private set; }

        /// <summary>
        /// 删除节点
        /// </summary>
        public ICommand ButtonDeleteNodeClickCommand { get; private set; }

        /// <summary>
        /// 树形改变事件
        /// </summary>
        public ICommand TreeViewSelectChangeNodeClickCommand { get; private set; }

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand ButtonSaveClickCommand { get; private set; }

        /// <summary>
        /// 删除内容项
        /// </summary>
        public ICommand DeleteContentItemCommand { get; private set; }
        /// <summary>
        /// datagrid编辑结束命令
        /// </summary>
        public RelayCommand<EventInformation<System.Windows.RoutedEventArgs>> DataGridRowEditEndingCommand { get; private set; }

        #endregion

        /// <summary>
        /// Binds each command to its handler. The constructor calls this, so every command exists
        /// before the view can bind to it.
        /// </summary>
        private void Init()
        {
            this.GroupMainChangedCommand = new ViewModelCommand(parameter => this.GroupMainChangedExecute());
            this.DeleteItemClickCommand = new ViewModelCommand(parameter => this.Delete());
            this.NewItemClickCommand = new ViewModelCommand(parameter => this.NewItemClickExecute());
            this.FrmRecordSphraseLoadCommand = new ViewModelCommand(parameter => this.FrmRecordSphraseLoadExecute(parameter));
            this.ButtonTitleClickCommand = new ViewModelCommand(parameter => this.ButtonTitleClickExecute(parameter));
            this.ButtonAddNodeClickCommand = new ViewModelCommand(parameter => this.ButtonAddNodeClickExecute(parameter));
            this.ButtonDeleteNodeClickCommand = new ViewModelCommand(parameter => this.ButtonDeleteNodeClickExecute(parameter));
            this.TreeViewSelectChangeNodeClickCommand = new ViewModelCommand(parameter => this.TreeViewSelectChangeNodeClickExecute(parameter));
            this.ButtonSaveClickCommand = new ViewModelCommand(parameter => this.ButtonSaveClickExecute(parameter));
            this.DataGridRowEditEndingCommand = new RelayCommand<EventInformation<System.Windows.RoutedEventArgs>>(eventInfo => this.DataGridRowEditEndingExecute(eventInfo));
            this.DeleteContentItemCommand = new ViewModelCommand(parameter => this.DeleteContentItemExecute(parameter));
        }

        /// <summary>
        /// The three branches tell apart a blank template, a record that has only a sub-group and
        /// no saved template, and a named template that can be deleted.
        /// </summary>
        protected override void Delete()
        {
            // CurrentTmpOuEmr is never null here because its getter creates a default object, so
            // only Name and GroupSub decide the branch.
            if((CurrentTmpOuEmr.Name==null||CurrentTmpOuEmr.Name == string.Empty)&&CurrentTmpOuEmr.GroupSub==null)
            {
                FrmMessageRemind.Show("请选择要删除的模板！");
            }
            else if ((CurrentTmpOuEmr.Name == null || CurrentTmpOuEmr.Name == string.Empty) && CurrentTmpOuEmr.GroupSub != null)
            {
                FrmMessageRemind.Show("该项只有短语记录没有保存模板记录，无法删除！");
            }
            else
            {
                // The dialog result is cast to bool, so the record is deleted only when the user
                // confirms.
                if ((bool)FrmMessageBox.ShowDialog(string.Format("是否删除记录：{0} ？", this.CurrentTmpOuEmr.Name), "系统提示") == true)
                {
                    // The filter is built as a lambda text with the template ID appended, for
                    // example "t=>t.ID==15" for ID 15.
                    DBClientService.Delete<TmpOuEmr>("t=>t.ID==" + CurrentTmpOuEmr.ID, new string[] { });
                    FrmMessageRemind.Show("删除成功");
                    // Reloads the tree so the deleted template leaf disappears, then clears the
                    // editor with a fresh default template.
                    FrmRecordSphraseLoadExecute(string.Empty);
                    CurrentTmpOuEmr = new TmpOuEmr();
                }
            }
        }

        //组分类默认值
        private List<string> _lstGroupMain;
        public List<string> LstGroupMain
        {
            get { return _lstGroupMain; }
            set { SetProperty(ref _lstGroupMain, value); }
        }

        //组分类子类值
        private List<string> _lstGroupSub;
        public List<string> LstGroupSub
        {
            get { return _lstGroupSub; }
            set { SetProperty(ref _lstGroupSub, value); }
        }

        /// <summary>
        /// 操作对象
        /// </summary>
        private TmpOuEmr _currentTmpOuEmr;
        /// <summary>
        /// The getter never returns null. When no template is set, it creates one with text open
        /// type that is marked active, so setting null only resets the editor.
        /// </summary>
        public TmpOuEmr CurrentTmpOuEmr
        {
            get
            {
                if (_currentTmpOuEmr == null)
                {
                    _currentTmpOuEmr = new TmpOuEmr { LsOpenType = (int)EnumOpenType.Text, IsActive = true };
                }
                return _currentTmpOuEmr;
            }
            set
            {
                SetProperty(ref _currentTmpOuEmr, value);
            }
        }
        /// <summary>
        /// 新增对象
        /// </summary>
        private void NewItemClickExecute()
        {
            // Uses the same defaults as the lazy getter, so a new entry starts out identical to
            // the initial state.
            CurrentTmpOuEmr = new TmpOuEmr { LsOpenType = (int)EnumOpenType.Text, IsActive = true };
        }

        /// <summary>
        /// 界面加载
        /// </summary>
        /// <param name="parameter"></param>
        private void FrmRecordSphraseLoadExecute(object parameter)
        {
            //获取病历模板与短语树形节点数据源
            this.PropertyNodeItems = SystemMaintenance.GetTemplateNodes();
            //页面标题切换
            if (this._typeName == string.Empty) this._typeName = "模板";

            //初始化一级分组默认值及二级分组
            var t = PropertyNodeItems.FirstOrDefault();
            // The main-group list comes from the children of the first tree node. Duplicate names
            // are collapsed, and an empty tree gives an empty list, so the combo box is never left
            // with stale entries.
            if (t != null)
            {
                this.LstGroupMain = t.Children.Select(t0 => t0.Name).Distinct().ToList();
            }
            else
            {
                this.LstGroupMain = new List<string>();
            }
        }

        /// <summary>
        /// 分组类型变化
        /// </summary>
        public void GroupMainChangedExecute()
        {
            // LstGroupSub is reset to empty first, so a blank GroupMain, or a name with no
            // matching main-group node, leaves the sub-group list empty. A matching node supplies
            // its distinct child names.
            if (CurrentTmpOuEmr != null)
            {
                //初始化二级分组默认值
                this.LstGroupSub = new List<string>();
                if (!string.IsNullOrWhiteSpace(this.CurrentTmpOuEmr.GroupMain))
                {
                    //根据一级分组匹配二级分组数据源
                    var t = PropertyNodeItems.FirstOrDefault();
                    if (t != null)
                    {
                        // The first child whose name equals GroupMain wins, so two main groups
                        // with the same name share one sub-group list.
                        var mainGroupNode = t.Children.FindAll(t2 => t2.Name == this.CurrentTmpOuEmr.GroupMain).FirstOrDefault();
                        if (mainGroupNode != null)
                        {
                            this.LstGroupSub = mainGroupNode.Children.Select(t3 => t3.Name).Distinct().ToList();
                        }
                    }
                    else
                    {
                        this.LstGroupSub = new List<string>();

                    }
                }
            }
        }

        /// <summary>
        /// 模板或短语 单击(有子节点的状态下才行)
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonTitleClickExecute(object parameter)
        {

            // The parameter is the type name. "模板" shows the template panel, and any other value
            // shows the phrase panel.
            if (parameter == null) return;
            if (parameter.ToString() == "模板")
            {
                IsCanTempVisible = "Visible";
                IsCanSphraseVisible = "Collapsed";
            }
            else
            {
                    IsCanTempVisible = "Collapsed";
                    IsCanSphraseVisible = "Visible";
            }
            // Content is loaded only when a sub-group is selected; _nodeID stays "0" until the
            // tree supplies a GroupSubID.
            if (this._nodeID != "0" && parameter != null && parameter.ToString() != "")
            {
                List<ToothCaseContentType> lstCont;
                // The unsaved-row prompt runs only when the type actually changes. When the tree
                // selection or a save calls this with the current _typeName, the lists are rebuilt
                // without asking.
                if (_typeName != parameter.ToString())
                {
                    foreach (var item in this.LstTitleListContent)
                    {
                        // A row with ID 0 counts as not yet stored. Finding one in any list
                        // triggers a single prompt, and the loop stops after the first match.
                        var empty = item.Value.FirstOrDefault(t => t.ID == 0);
                        if (empty != null)
                        {
                            if ((bool)FrmMessageBox.ShowDialog("是否保存新增的内容？", "系统提示") == true)
                            {
                                ButtonSaveClickExecute(null);
                            }
                            // If the user declines, the unsaved rows are dropped by the Clear
                            // below. If the user accepts, the save runs while _typeName still
                            // holds the old type, so it saves and reloads that type before this
                            // call reloads the new one.
                            break;
                        }
                    }


                }

                // Each content type whose TypeName equals the parameter becomes one key. Its rows
                // are then read with the selected node id and that type's ID.
                lstCont = DBClientService.GetList<ToothCaseContentType>("TypeName = @0", new object[] { parameter });
                // The existing collection is cleared and refilled, not replaced, so the bound view
                // keeps the same instance.
                this.LstTitleListContent.Clear();
                foreach (var item in lstCont)
                {
                    var tempResult = DBClientService.GetList<ToothCaseContent>("ParentId = @0 && TypeID = @1", new object[] { Convert.ToInt32(_nodeID), item.ID });
                    this.LstTitleListContent.Add(new KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>(item, new ObservableCollection<ToothCaseContent>(tempResult)));
                }
            }
            // Records the type only after loading, because the comparison above needs the previous
            // value.
            _typeName = parameter.ToString();
        }
        /// <summary>
        /// 判断节点是否能添加子节点
        /// </summary>
        /// <param name="parameter"></param>
        private void CheckAddChildNode(uspTemplateNodes parameter)
        {
            // A null node leaves both flags unchanged. Through the IsCanAddChildNode setter,
            // content editing is always set to the opposite of child adding.
            if (parameter != null)
            {
                // The top node ("go") and main groups ("0") can take children. Deeper nodes such
                // as sub-groups and templates cannot, which makes their content editable instead.
                if (parameter.ParentId == "0" || parameter.ParentId== "go" )
                {
                    this.IsCanAddChildNode = true;
                }
                else
                {
                    this.IsCanAddChildNode = false;
                }
            }
        }

        /// <summary>
        /// 新增节点
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonAddNodeClickExecute(object parameter)
        {
            // Nothing happens unless a node is given and the typed name is not blank after
            // trimming.
            if (parameter != null && this.StrNods.Trim() != string.Empty)
            {
                uspTemplateNodes node = parameter as uspTemplateNodes;
                ToothCaseHistoryType type = new ToothCaseHistoryType();
                // A child of the top node becomes a main group with ParentId 0. A child of a main
                // group (ParentId "0") gets that group's numeric ID as its parent. Any other node
                // leaves ParentId at its default.
                if (node.ParentId == "go")//顶层父节点parentid为0
                {
                    type.ParentId = 0;//添加子节点的时候父节点的id
                }
                if (node.ParentId == "0")
                {
                    type.ParentId = Convert.ToInt32(node.ID.ToString());//添加子节点的时候父节点的id
                }
                type.Name = this.StrNods;
                // Both lookup codes are derived from the typed name with limit 20, one by Spell
                // input and one by Stroke input.
                type.PyCode = Utils.GetWbPyString(this.StrNods, EnumInputWay.Spell, 20);
                type.WbCode = Utils.GetWbPyString(this.StrNods, EnumInputWay.Stroke, 20);
                DBClientService.Add<ToothCaseHistoryType>(type);
                this.StrNods = string.Empty;
                // The name box is cleared and the tree reloaded so the new node appears.
                FrmRecordSphraseLoadExecute(string.Empty);
            }
        }
        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteNodeClickExecute(object parameter)
        {
            // The top node is refused outright. For any other node, the confirmation text says
            // whether it has children.
            if (parameter != null)
            {
                uspTemplateNodes node = parameter as uspTemplateNodes;
                string strMsg = string.Empty;
                if (node.ParentId == "go")
                {
                    FrmMessageRemind.Show("顶级节点不能删除！");
                    return;
                }
                else if (node.Children != null && node.Children.Count > 0)
                {
                    strMsg = "你要删除的是病历模板与短语的父节点：" + node.Name;
                }
                else
                {
                    strMsg = "你要删除的是病历模板与短语的子节点：" + node.Name;
                }

                // Nothing is deleted unless the user confirms.
                if ((bool)FrmMessageBox.ShowDialog(strMsg + ",是否删除？", "系统提示") == true)
                {
                    // A group's phrases are deleted first; the service then deletes a template node's
                    // template, or a group with its sub-groups and their templates.
                    if (!node.IsTemplate) DBClientService.Delete<ToothCaseContent>("t=>t.ParentId ==" + Convert.ToInt32(node.ID), new string[]{typeof (ToothCaseContent).Namespace});
                    // The return code alone decides the message (0 means success), and the tree is
                    // reloaded either way.
                    ReturnValue retVal = SystemMaintenance.DeleteTmpOuEmrTemplateNodes(node, CurrentTmpOuEmr);
                    FrmMessageRemind.Show(retVal.ErrorCode == 0 ? "删除节点成功！" : "删除节点失败！");
                    FrmRecordSphraseLoadExecute(string.Empty);
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一个节点！");
            }
        }

        /// <summary>
        /// 树形改变事件
        /// </summary>
        public void TreeViewSelectChangeNodeClickExecute(object parameter)
        {
            // Only tree nodes are handled. Any other parameter, including null, enables child
            // adding and so disables content editing.
            if (parameter != null && parameter is uspTemplateNodes)
            {
                uspTemplateNodes node = parameter as uspTemplateNodes;
                // Selecting the top node keeps the previous _nodeID, so its content lists stay
                // tied to the last selected sub-group.
                if (node != null && node.ParentId != "go")
                {
                    this._nodeID = node.GroupSubID;
                }
                // Defaults the type to "模板" before the first title click, so the template panel is
                // shown first.
                if (this._typeName == string.Empty) this._typeName = "模板";
                if (this._typeName.ToString() == "模板")
                {
                    IsCanTempVisible = "Visible";
                    IsCanSphraseVisible = "Collapsed";
                }
                else
                {
                    IsCanTempVisible = "Collapsed";
                    IsCanSphraseVisible = "Visible";
                }
                // A template leaf loads its stored template by numeric node ID. Its group names
                // and content id come from the tree node, not from the stored record, so the combo
                // boxes match the tree.
                if (node.IsTemplate)
                {
                    TmpOuEmr tmp = DBClientService.GetModelByID<TmpOuEmr>(int.Parse(node.ID));
                    tmp.GroupMain = node.GroupMainName;
                    tmp.GroupSub = node.GroupSubName;
                    tmp.ToothCaseContId = int.Parse(node.GroupSubID);
                    this.CurrentTmpOuEmr = tmp;
                }
                // Child-add rights are set after the template is loaded. Calling the title handler
                // with the unchanged _typeName then rebuilds the content lists for the new node
                // without the save prompt.
                CheckAddChildNode(node);
                ButtonTitleClickExecute(_typeName);

            }
            else //如果 传出model为null ,则默认给个true
                this.IsCanAddChildNode = true;
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonSaveClickExecute(object parameter)
        {
            // Queued deletions run first. A failure only shows the reason, and saving goes on.
            if (lstDelContent != null && lstDelContent.Count > 0)
            {
                try
                {
                    DBClientService.Delete<ToothCaseContent>(lstDelContent, true);
                }
                catch (Exception e)
                {
                    FrmMessageRemind.Show("保存删除项失败！原因：" + e.Message);
                }
            }
            // Rows with a blank Name are skipped across all content types, so empty grid lines are
            // never sent to the service.
            List<ToothCaseContent> lstall = new List<ToothCaseContent>();
            foreach (var item in this.LstTitleListContent)
            {
                foreach (var item0 in item.Value)
                {
                    if (!string.IsNullOrWhiteSpace(item0.Name))
                    {
                        lstall.Add(item0);
                    }
                }                
            }
            // The group and name checks apply only in template mode. A phrase save goes through
            // with whatever template is in the editor.
            if (CurrentTmpOuEmr != null && this._typeName == "模板")
            {
                if (string.IsNullOrWhiteSpace(this.CurrentTmpOuEmr.GroupMain))
                {
                    FrmMessageRemind.Show("一级分组不能为空！", "系统提示");
                    return;
                }
                if (string.IsNullOrWhiteSpace(this.CurrentTmpOuEmr.GroupSub))
                {
                    FrmMessageRemind.Show("二级分组不能为空！", "系统提示");
                    return;
                }
                if (string.IsNullOrWhiteSpace(this.CurrentTmpOuEmr.Name))
                {
                    FrmMessageRemind.Show("模板名称不能为空！", "系统提示");
                    return;
                }
            }
            //保存操作人
            if (this.CurrentTmpOuEmr != null)
            {
                this.CurrentTmpOuEmr.OperId = UserProfiles.UserID;
                this.CurrentTmpOuEmr.LocationId = UserProfiles.LocationID;
                this.CurrentTmpOuEmr.OperTime = DBClientService.GetServerTime();
                // The content id is looked up from the tree by GroupMain then GroupSub name. If
                // either name is missing from the tree, the id set earlier stays as it was.
                var t = PropertyNodeItems.FirstOrDefault();
                if (t != null)
                {
                    var mainGroupNode = t.Children.FindAll(t2 => t2.Name == this.CurrentTmpOuEmr.GroupMain).FirstOrDefault();
                    if (mainGroupNode != null)
                    {
                        var subGroupNode = mainGroupNode.Children.FindAll(t2 => t2.Name == this.CurrentTmpOuEmr.GroupSub).FirstOrDefault();
                        if (subGroupNode != null)
                        {
                            this.CurrentTmpOuEmr.ToothCaseContId = int.Parse(subGroupNode.GroupSubID);
                        }
                    }
                }
            }
            // The template and the collected rows go to the service in one call, and ErrorCode 0
            // means success.
            ReturnValue result = SystemMaintenance.SaveTemplateNodes(this.CurrentTmpOuEmr, lstall);
            if (result.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                // On success, GetPropertyNodeItems is called on a newly created
                // FrmElereCordViewModel.
                FrmElereCordViewModel frm = new FrmElereCordViewModel();
                frm.GetPropertyNodeItems();
            }
            else
            {
                FrmMessageRemind.Show("保存失败！");
                // A failed save returns before any reload, so the user's edits stay on screen.
                return;
            }
            // In template mode, the tree is reloaded and the editor reset. The content lists are
            // then rebuilt for the current type, replacing the grid with stored rows.
            if (_typeName == "模板")
            {
                FrmRecordSphraseLoadExecute(string.Empty);
                CurrentTmpOuEmr = new TmpOuEmr { LsOpenType = (int)EnumOpenType.Text, IsActive = true };
            }
            ButtonTitleClickExecute(_typeName);
        }
        /// <summary>
        /// 编辑完成
        /// </summary>
        /// <param name="eventInfo"></param>
        private void DataGridRowEditEndingExecute(EventInformation<System.Windows.RoutedEventArgs> eventInfo)
        {
            // Runs when a grid row finishes editing, and only once a sub-group is selected.
            // CommandArgument carries the content type name that selects which pair in
            // LstTitleListContent the row belongs to.
            if (eventInfo != null && this._nodeID != "0")
            {
                DataGrid dg = eventInfo.Sender as DataGrid;
                if (eventInfo.CommandArgument != null)
                {
                    //1.先获取指定病历内容类型的病历内容列表对应的kvp
                    KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>> type = this.LstTitleListContent.FirstOrDefault(t => t.Key.Name == eventInfo.CommandArgument.ToString());
                    // The grid's selected item is taken as the edited row. A selection that is not
                    // a content row is ignored.
                    ToothCaseContent modle = new ToothCaseContent();
                    modle = dg.SelectedItem as ToothCaseContent;
                    if (modle != null)
                    {
                        // The row is flagged as modified and bound to the selected node and to the
                        // key's content type ID.
                        modle.IsModify = true;
                        modle.ParentId = Convert.ToInt32(this._nodeID);
                        modle.TypeID = type.Key.ID;
                        // OrderBy is set to the current row count of that type's list, whether the
                        // row is new or old. Editing any row in a list of 4 sets it to 4.
                        modle.OrderBy = type.Value.Count;
                        modle.PyCode = Utils.GetWbPyString(modle.Name, EnumInputWay.Spell, 20);
                        modle.WbCode = Utils.GetWbPyString(modle.Name, EnumInputWay.Stroke, 20);
                        // A code longer than 50 characters is cut to its first 49. A 60-character
                        // code, for example, keeps characters 0 to 48.
                        if (modle.PyCode.Length > 50)
                        {
                            modle.PyCode = modle.PyCode.Substring(0, 49);
                        }
                        if (modle.WbCode.Length > 50)
                        {
                            modle.WbCode = modle.WbCode.Substring(0, 49);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  删除表格内的内容
        /// </summary>
        /// <param name="parameter"></param>
        public void DeleteContentItemExecute(object parameter)
        {
            // Only stored rows (ID above 0) are handled. Rows that were never saved are left in
            // the grid.
            if (parameter != null && parameter is ToothCaseContent)
            {
                ToothCaseContent node = parameter as ToothCaseContent;
                if (node != null && node.ID > 0)
                {
                    if ((bool)FrmMessageBox.ShowDialog(string.Format("是否删除单项【{0}】？", node.Name), "系统提示") == true)
                    {
                        // The row is removed from the first list that holds it, and only if the
                        // database reports at least one affected row. On failure the grid is
                        // unchanged and a failure message is shown.
                        if (DBClientService.DeleteModelByID<ToothCaseContent>((parameter as ToothCaseContent).ID) > 0)
                        {
                            foreach (var item in this.LstTitleListContent)
                            {
                                if (item.Value.Contains(node))
                                {
                                    item.Value.Remove(node);
                                    break;
                                }
                            }
                            FrmMessageRemind.Show(string.Format("删除单项【{0}】成功！", node.Name));

                        }
                        else
                        {
                            FrmMessageRemind.Show(string.Format("删除单项【{0}】失败！", node.Name));
                        }
                    }
                }

            }
        }
        /// <summary>
        /// 添加属性
        /// </summary>       
        private string _isCanTempVisible = "Visible";
        /// <summary>
        /// These hold WPF Visibility names as strings. The title and tree handlers always set one
        /// to "Visible" and the other to "Collapsed".
        /// </summary>
        private string _isCanSphraseVisible = "Collapsed";

        /// <summary>
        /// 模板的可见性
        /// </summary>
        public string IsCanTempVisible
        {
            get { return _isCanTempVisible; }
            set { SetProperty(ref _isCanTempVisible, value); }
        }
     
        /// <summary>
        /// 短语的可见性
        /// </summary>
        public string IsCanSphraseVisible
        {
            get { return _isCanSphraseVisible; }
            set { SetProperty(ref _isCanSphraseVisible, value); }
        }
        /// <summary>
        /// 是否能添加子节点
        /// </summary>
        private bool _isCanAddChildNode = false;
        /// <summary>
        /// 是否能添加子节点？
        /// </summary>
        public bool IsCanAddChildNode
        {
            get { return _isCanAddChildNode; }
            set 
            {
                // Content editing is set to the inverse before the value is stored, so after any
                // assignment exactly one of adding children and editing content is allowed. Both
                // start out false.
                this.IsCanEditContent = !value;
                SetProperty(ref _isCanAddChildNode, value); 
            }
        }
        /// <summary>
        /// 可以编辑内容
        /// </summary>
        private bool _isCanEditContent = false;
        public bool IsCanEditContent
        {
            get
            {
                return _isCanEditContent;
            }
            set
            {
                SetProperty(ref _isCanEditContent, value);
            }
        }

        /// <summary>
        /// 病历节点属性的数据源
        /// </summary>
        private List<uspTemplateNodes> _propertyNodeItems;
        /// <summary>
        /// Tree nodes from SystemMaintenance.GetTemplateNodes. The group lookups use only the first
        /// element as the top of the tree.
        /// </summary>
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

        /// <summary>
        /// 节点ID
        /// </summary>
        private string _nodeID = "0";
        /// <summary>
        /// 类型名称
        /// </summary>
        private string _typeName=string.Empty;
        /// <summary>
        /// 反向赋值的节点名称
        /// </summary>
        private string _strNods = string.Empty;
        /// <summary>
        /// 反向赋值的节点名称
        /// </summary>
        public string StrNods 
        {
            // Name typed for a new tree node. The add handler reads it and then clears it.
            get { return _strNods; }
            set { SetProperty(ref _strNods, value); }
        }
        /// <summary>
        /// 病历项目列表
        /// </summary>
        private ObservableCollection<KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>> _lstTitleListContent = new ObservableCollection<KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>>();
        /// <summary>
        /// 病历项目列表
        /// </summary>
        public ObservableCollection<KeyValuePair<ToothCaseContentType, ObservableCollection<ToothCaseContent>>> LstTitleListContent 
        {
            // One pair per content type of the current type name; each value is the editable row
            // list for the selected node.
            get { return this._lstTitleListContent; }
            set { SetProperty(ref _lstTitleListContent, value); }
        }
    }
}
