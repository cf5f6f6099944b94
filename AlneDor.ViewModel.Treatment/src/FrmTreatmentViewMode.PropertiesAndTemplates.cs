/*
 * Holds the bindable state of the treatment screen and builds the medical-record and order
 * template trees. Each property stores its value through the base SetProperty. LoadTreeView and
 * LoadRecipeTreeView query templates for the current user and location, keep the full result in
 * EmrAllList or TmpRecipeEmrList, and group it into nested PropertyNodeItem or PropertyNodeItem2
 * nodes. OperTemplateExecute and OperRecipeTemplateExecute fill the bound tree lists and set
 * Bportre and ShowRecipe. ApplyTemplateExecute copies a chosen record template from EmrAllList
 * into CurrentAdEmr and CurrentPatient. The save methods pass the current content to a view
 * resolved through RoleModuleTreeHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Threading;
using AlneDor.Client;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.CommonActive;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.BP;
using AlneDor.IServices.Common;
using AlneDor.IServices.GblSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using AlneDor.ViewModel.Presenter;
using DrameTix.Tool;

namespace AlneDor.ViewModel.Treatment
{
    public partial class FrmTreatmentViewMode : TreatmentBase
    {
        /// <summary>
        /// Changes the Silent setting of the browser's COM object on every navigation. With hide
        /// set to true, the browser shows no script error dialogs. Each call adds one more
        /// Navigating handler to the same browser.
        /// </summary>
        private void SuppressScriptErrors(WebBrowser webBrowser, bool hide)
        {
            webBrowser.Navigating += (s, e) =>
            {
                // The COM object is reached through the private WPF field _axIWebBrowser2. It is
                // read inside the handler, at navigation time, and a missing field or a null value
                // skips the call for that navigation.
                var fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (fiComWebBrowser == null)
                    return;
                var objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                if (objComWebBrowser == null)
                    return;
                // Sets the IWebBrowser2 Silent property through late binding, since the object is
                // only known as object here.
                objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
            };
        }

        public List<uspOuInvoiceInvItemGoupSumQry> OuInvoiceInvItemGoupSumList
        {
            get { return _ouInvoiceInvItemGoupSumList; }
            set { base.SetProperty(ref _ouInvoiceInvItemGoupSumList, value); }
        }

        public Visibility IsVisibility
        {
            get { return _isVisibility; }
            set { base.SetProperty(ref _isVisibility, value); }
        }

        public double BeforeAmount
        {
            get { return _beforeAmount; }
            set { base.SetProperty(ref _beforeAmount, value); }
        }

        public double DefaultCost
        {
            get { return _defaultCost; }
            set { base.SetProperty(ref _defaultCost, value); }
        }

        /// <summary>
        /// 中药正在编辑的处方
        /// </summary>
        public ChineseHerb SelectChineseHerb
        {
            get { return _selectChineseHerb; }
            set { base.SetProperty(ref _selectChineseHerb, value); }
        }
        /// <summary>
        /// 西药正在编辑的处方
        /// </summary>
        public WestHerb SelectWestHerb
        {
            get { return _selectWestHerb; }
            set { base.SetProperty(ref _selectWestHerb, value); }
        }

        /// <summary>
        /// 正在操作的中药协定处方
        /// </summary>
        public int ChineseHerbIndex
        {
            get { return _chineseHerbIndex; }
            set { base.SetProperty(ref _chineseHerbIndex, value); }
        }

        /// <summary>
        /// 其它项目金额
        /// </summary>
        public double OtherItemAmount
        {
            get { return _otherItemAmount; }
            set { base.SetProperty(ref _otherItemAmount, value); }
        }
        /// <summary>
        /// 附加金额
        /// </summary>
        public double FujAmount
        {
            get { return _fujAmount; }
            set { base.SetProperty(ref _fujAmount, value); }
        }
        /// <summary>
        /// 治疗金额
        /// </summary>
        public double TreAmount
        {
            get { return _treAmount; }
            set { base.SetProperty(ref _treAmount, value); }
        }
        /// <summary>
        /// 检查金额
        /// </summary>
        public double CkAmount
        {
            get { return _ckAmount; }
            set { base.SetProperty(ref _ckAmount, value); }
        }
        /// <summary>
        /// 中药金额
        /// </summary>
        public double HerAmount
        {
            get { return _herAmount; }
            set { base.SetProperty(ref _herAmount, value); }
        }
        /// <summary>
        /// 西药金额
        /// </summary>
        public double WesternAmount
        {
            get { return _westernAmount; }
            set { base.SetProperty(ref _westernAmount, value); }
        }

        /// <summary>
        /// 当前选择的项目
        /// </summary>
        public List<ItemsTreeNodeTempate> CurItemsTreeNodeList
        {
            get
            {
                return _curItemsTreeNodeList;
            }
            set
            {
                base.SetProperty(ref _curItemsTreeNodeList, value);
            }
        }
        /// <summary>
        /// 采样方式
        /// </summary>
        public List<KeyValuePair<int, string>> SamlingTypeList
        {
            get
            {
                return _lstSamlingType;
            }
            set { base.SetProperty(ref _lstSamlingType, value); }
        }

        /// <summary>
        /// 当前体征记录
        /// </summary>
        public OuVitalSigns VitalSignsRecord
        {
            get
            {
                return _vitalSignsRecord;
            }
            set
            {
                base.SetProperty(ref _vitalSignsRecord, value);
            }
        }

        /// <summary>
        /// 当前体征记录列表
        /// </summary>
        public List<OuVitalSigns> VitalSignsRecordsList
        {
            get
            {
                return _vitalSignsRecordsList;
            }
            set
            {
                base.SetProperty(ref _vitalSignsRecordsList, value);
            }
        }

        /// <summary>
        /// 历史体征弹窗载入数据
        /// </summary>
        public bool IsVSRecordsLoading
        {
            get
            {
                return _isVSRecordsLoading;
            }
            set
            {
                base.SetProperty(ref _isVSRecordsLoading, value);
            }
        }

        /// <summary>
        /// 处方按钮是否显示
        /// </summary>
        public Visibility IsVisibilityRecipeBtn
        {
            get
            {
                return _isVisibilityRecipeBtn;
            }
            set
            {
                base.SetProperty(ref _isVisibilityRecipeBtn, value);
            }
        }

        /// <summary>
        /// 缴费项目名称
        /// </summary>
        public String ChargeItemName
        {
            get
            {
                return _chargeItemName;
            }
            set
            {
                base.SetProperty(ref _chargeItemName, value);
            }
        }

        /// <summary>
        /// 敏感字字符
        /// </summary>
        public string MscSensitiveWhere
        {
            get
            {
                return _mscSensitiveWhere;
            }
            set
            {
                base.SetProperty(ref _mscSensitiveWhere, value);
            }
        }

        /// <summary>
        /// 诊断光标位置
        /// </summary>
        public int DiagSelectIndex
        {
            get
            {
                return _diagSelectIndex;
            }
            set
            {
                base.SetProperty(ref _diagSelectIndex, value);
            }
        }

        public object[] MscSensitiveWhereArgs
        {
            get
            {
                return _mscSensitiveWhereArgs;
            }
            set
            {
                base.SetProperty(ref _mscSensitiveWhereArgs, value);
            }
        }

        /// <summary>
        /// 体征弹窗是否能修改
        /// </summary>
        public bool IsDiagnosisEnabled
        {
            get
            {
                return _isDiagnosisEnabled;
            }
            set
            {
                base.SetProperty(ref _isDiagnosisEnabled, value);
            }
        }

        /// <summary>
        /// 当前选择的套餐项目
        /// </summary>
        public BsItem SelectedBsTjItem
        {
            get
            {
                return _selectedBsTjItem;
            }
            // The value is stored before the patient check, so the selection changes even when no
            // patient is chosen. In that case only a reminder is shown and no records are loaded.
            set
            {
                base.SetProperty(ref _selectedBsTjItem, value);
                if (CurrentPatient == null)
                {
                    FrmMessageRemind.Show("请先选择病人！");
                }
                else
                    GetAllLstRecord();
            }
        }

        /// <summary>
        /// 包含的所有项目记录s
        /// </summary>
        public List<TjItemRecord> TjItemRecordAllList
        {
            get
            {
                return _tjItemRecordAllList;
            }
            set
            {
                base.SetProperty(ref _tjItemRecordAllList, value);
            }
        }

        public List<PropertyNodeItem> PropertyNodeItemsList
        {
            get
            {
                return _propertyNodeItemsList;
            }
            set
            {
                base.SetProperty(ref _propertyNodeItemsList, value);
            }
        }

        /// <summary>
        /// 当前病历模板
        /// </summary>
        public TmpOuEmr CurrentTmpOuEmr
        {
            get
            {
                // Lazily creates an empty template, so bindings and the copy code in
                // ApplyTemplateExecute get an object on first read. The created instance is kept
                // for later reads.
                if (_currentTmpOuEmr == null)
                {
                    _currentTmpOuEmr = new TmpOuEmr();
                }
                return _currentTmpOuEmr;
            }
            set
            {
                base.SetProperty(ref _currentTmpOuEmr, value);
            }
        }

        /// <summary>
        /// 加载树
        /// </summary>
        /// <param name="isExpanded">树结构是否展开，false为收缩</param>
        /// <returns></returns>
        public List<PropertyNodeItem> LoadTreeView(bool isExpanded = false)
        {
            // Fetches the active templates owned by the current operator and, with no IsActive
            // condition, every template of the current location whose LsOpenType is 2.
            // SaveTemplateExecute builds its template with that LsOpenType. The result stays in
            // EmrAllList, which the overload compares counts against and which
            // ApplyTemplateExecute searches.
            EmrAllList = DBClientService.GetList<TmpOuEmr>("(OperId = @0 and IsActive)  or ( LocationId = @1 and LsOpenType = 2 ) ", new object[] { UserProfiles.UserID, UserProfiles.LocationID });


            // Passing the full list makes the count test in the overload false, so the tree is
            // expanded only when isExpanded is true or a node matches a remembered path.
            return LoadTreeView(EmrAllList, isExpanded);
        }

        public void OperTemplateExecute()
        {
            // Rebuilds the record template tree collapsed. ShowRecipe set to 0 selects the record
            // panel, in line with the ShowRecipe note that 1 shows orders.
            PropertyNodeItemsList = LoadTreeView(false);
            Bportre = 1;
            ShowRecipe = 0;
        }
        /// <summary>
        /// 开嘱模板树
        /// </summary>
        public List<PropertyNodeItem2> RecipePropertyNodeItemsList
        {
            get
            {
                return _recipePropertyNodeItemsList;
            }
            set
            {
                base.SetProperty(ref _recipePropertyNodeItemsList, value);
            }
        }
        /// <summary>
        /// 加载开嘱树
        /// </summary>
        /// <param name="isExpanded">树结构是否展开，false为收缩</param>
        /// <returns></returns>
        public List<PropertyNodeItem2> LoadRecipeTreeView(bool isExpanded = false)
        {
            // Fetches the active order templates of the current location. The FindAll then keeps
            // only items whose IsActive is true. The full result stays in TmpRecipeEmrList, which
            // the overload below compares against.
            TmpRecipeEmrList = DBClientService.GetList<TmpRecipeEmr>("(LocationId=@0 and IsActive) or (MemoOperID=@1 and IsActive and LocationId=@0)", new object[] { UserProfiles.LocationID, UserProfiles.UserID }).FindAll(t => t.IsActive);

            // RepTypeList supplies the first tree level: one node per category, in list order.
            return LoadRecipeTreeView(RepTypeList, TmpRecipeEmrList, isExpanded);
        }
        /// <summary>
        /// 加载开嘱树
        /// </summary>
        /// <param name="isExpanded">树结构是否展开，false为收缩</param>
        /// <returns></returns>
        public List<PropertyNodeItem2> LoadRecipeTreeView(List<EnumStruct> lsRepType, List<TmpRecipeEmr> lstEmr, bool isExpanded = false)
        {
            // Expands every node when asked to, or when lstEmr differs in size from the full list.
            // For example, passing 4 matches out of 30 templates opens the whole tree so the
            // matches are visible.
            bool isEx = isExpanded || lstEmr.Count != TmpRecipeEmrList.Count;
            List<PropertyNodeItem2> lstPropertyNodeItems = new List<PropertyNodeItem2>();
            // With no category list there is nothing to group, and an empty tree is returned.
            if (lsRepType == null)
                return lstPropertyNodeItems;
            for (int i = 0; i < lsRepType.Count; i++)
            {
                // Top nodes get IDs Y1, Y2 and so on by category index and hang under parent "0".
                // When the category has a blank Name, its Code is shown instead.
                PropertyNodeItem2 item = new PropertyNodeItem2(); List<PropertyNodeItem2> item2 = new List<PropertyNodeItem2>();
                { item.ID = "Y" + (i + 1); item.ParentId = "0"; item.Name = string.IsNullOrWhiteSpace(lsRepType[i].Name) ? lsRepType[i].Code : lsRepType[i].Name; if (isEx) { item.IsExpanded = true; } };
                // Templates belong to a category when their Type equals the category Code. A
                // category with no templates still gets an empty top node.
                List<TmpRecipeEmr> lstTmpOuEmr = lstEmr.FindAll(t => lsRepType[i].Code == t.Type);
                var arrGroupMainEmr = new { tmpRecipeEmrTempName = lstTmpOuEmr.Select(t => t.TMPName).Distinct().ToList() };
                for (int k = 0; k < arrGroupMainEmr.tmpRecipeEmrTempName.Count; k++)
                {
                    List<PropertyNodeItem2> item5 = new List<PropertyNodeItem2>();
                    // Template names of length zero produce no second-level node, so their
                    // templates are left out of the tree.
                    if (arrGroupMainEmr.tmpRecipeEmrTempName[k].Length > 0)
                    {
                        var arrGroupMainEmrItems = new { lstXdRpGroupSubName = lstTmpOuEmr.FindAll(t => t.TMPName == arrGroupMainEmr.tmpRecipeEmrTempName[k]).Select(t => t.XdRpGroupSubName).Distinct().ToList() };
                        // The second-level ID is "E" plus name count plus category index plus one,
                        // so it does not depend on k. For category index 0 with 2 distinct names,
                        // both name nodes get E3. The third-level ParentId uses the same formula.
                        PropertyNodeItem2 item3 = new PropertyNodeItem2();
                        { item3.ID = "E" + (arrGroupMainEmr.tmpRecipeEmrTempName.Count + i + 1); item3.ParentId = "Y" + (i + 1); item3.Name = arrGroupMainEmr.tmpRecipeEmrTempName[k]; item3.DisplayName = arrGroupMainEmr.tmpRecipeEmrTempName[k]; if (isEx) { item3.IsExpanded = true; } };
                        List<TmpRecipeEmr> lstTmpOuEmrItems = lstTmpOuEmr.FindAll(t => t.TMPName == arrGroupMainEmr.tmpRecipeEmrTempName[k]);
                        // Loops over distinct sub-group names and reads ID and LsOpenType from
                        // the first template of each sub-group.
                        for (int j = 0; j < arrGroupMainEmrItems.lstXdRpGroupSubName.Count; j++)
                        {
                            // The sub-group names come from these same templates, so this list
                            // always has at least one entry and index 0 is valid. The sub-group
                            // node therefore takes the ID of its first template, which is also the
                            // ID of that template's own leaf below it.
                            List<TmpRecipeEmr> lstTmpOuEmrItemss = lstTmpOuEmrItems.FindAll(t => t.XdRpGroupSubName == arrGroupMainEmrItems.lstXdRpGroupSubName[j]);
                            PropertyNodeItem2 item4 = new PropertyNodeItem2();
                            { item4.ID = lstTmpOuEmrItemss[0].ID.ToString(); item4.ParentId = "E" + (arrGroupMainEmr.tmpRecipeEmrTempName.Count + i + 1); item4.Name = arrGroupMainEmrItems.lstXdRpGroupSubName[j]; item4.LsOpenType = lstTmpOuEmrItemss[0].LsOpenType; if (isEx) { item4.IsExpanded = true; } };
                            List<PropertyNodeItem2> item6 = new List<PropertyNodeItem2>();
                            for (int j2 = 0; j2 < lstTmpOuEmrItemss.Count; j2++)
                            {
                                PropertyNodeItem2 item7 = new PropertyNodeItem2();
                                { item7.ID = lstTmpOuEmrItemss[j2].ID.ToString(); item7.Name = lstTmpOuEmrItemss[j2].RecipeName; item7.ParentId = item4.ID; item7.ItemInfo = lstTmpOuEmrItemss[j2]; };
                                item6.Add(item7);

                            }
                            item4.ChildrenList = item6;
                            item5.Add(item4);
                        }
                        item3.ChildrenList = item5;
                        item2.Add(item3);
                    }
                }
                item.ChildrenList = item2;
                lstPropertyNodeItems.Add(item);
            }


            return lstPropertyNodeItems;
        }
        public void OperRecipeTemplateExecute()
        {
            ShowRecipe = 1;
            Bportre = 3;
            // The order tree is rebuilt only while NewTreatmentTabIndex is 0 or 1. On later tabs,
            // ShowRecipe and Bportre still change but the tree keeps its previous content.
            if (NewTreatmentTabIndex < 2)
            {
                RecipePropertyNodeItemsList = LoadRecipeTreeView(false);
            }
        }

        /// <summary>
        /// Groups record templates into Type, then (GroupMain, GroupSub) pair, then template.
        /// Unless the tree is expanded as a whole, only the nodes whose IDs equal _fristNode or
        /// _secondNode open. ApplyTemplateExecute saves those IDs, so a rebuilt tree reopens on the
        /// last template picked there. The whole tree expands when isExpanded is true or when the
        /// list holds fewer items than EmrAllList.
        /// </summary>
        public List<PropertyNodeItem> LoadTreeView(List<TmpOuEmr> tmpOuEmrList, bool isExpanded = false)
        {
            /*一级节点*/
            bool isEx = isExpanded || tmpOuEmrList.Count < EmrAllList.Count;
            List<PropertyNodeItem> lstPropertyNodeItems = new List<PropertyNodeItem>();

            // Distinct keeps the first-seen order of Type values, and that order decides the Y
            // index of each top node.
            string[] arrGroupMain = tmpOuEmrList.Select(t => t.Type).Distinct().ToArray();
            for (int i = 0; i < arrGroupMain.Length; i++)
            {
                PropertyNodeItem item = new PropertyNodeItem(); List<PropertyNodeItem> item2 = new List<PropertyNodeItem>();
                { item.ID = "Y" + (i + 1); item.ParentId = "0"; item.Name = arrGroupMain[i]; if (isEx) { item.IsExpanded = true; } if (_fristNode == item.ID) { item.IsExpanded = true; } };

                /*二级节点*/
                List<TmpOuEmr> lstTmpOuEmr = tmpOuEmrList.FindAll(t => t.Type == arrGroupMain[i]);
                // Anonymous types compare by the values of all their properties. Each distinct
                // (GroupMain, GroupSub) pair therefore yields one second-level node.
                var arrGroupSubEmr = new { arrGroupSub = lstTmpOuEmr.Select(t => new { GroupMain = t.GroupMain, GroupSub = t.GroupSub }).Distinct().ToArray() };

                //第三级节点
                for (int k = 0; k < arrGroupSubEmr.arrGroupSub.Length; k++)
                {
                    List<PropertyNodeItem> item5 = new List<PropertyNodeItem>();
                    // Pairs whose GroupMain is empty produce no node, so their templates never
                    // appear in this tree.
                    if (arrGroupSubEmr.arrGroupSub[k].GroupMain.Length > 0)
                    {
                        // The group ID is "E" plus the number of types plus the type index plus
                        // one. With 3 types, every group under the first type is E4. Name holds
                        // GroupSub, DisplayName holds GroupMain, and RootParentId points at the
                        // type node.
                        PropertyNodeItem item3 = new PropertyNodeItem();
                        { item3.ID = "E" + (arrGroupMain.Length + i + 1); item3.ParentId = "Y" + (i + 1); item3.RootParentId = item.ID; item3.Name = arrGroupSubEmr.arrGroupSub[k].GroupSub; item3.DisplayName = arrGroupSubEmr.arrGroupSub[k].GroupMain; if (isEx) { item3.IsExpanded = true; } if (_secondNode == item3.ID) { item3.IsExpanded = true; } };
                        // Templates are matched on the node's GroupMain and GroupSub pair.
                        List<TmpOuEmr> lstTmpOuEmrItems = lstTmpOuEmr.FindAll(t => t.GroupMain == arrGroupSubEmr.arrGroupSub[k].GroupMain && t.GroupSub == arrGroupSubEmr.arrGroupSub[k].GroupSub);
                        for (int j = 0; j < lstTmpOuEmrItems.Count; j++)
                        {
                            // A leaf's ParentId is the Y node when GroupSub is empty and the E
                            // node otherwise. ApplyTemplateExecute acts only on leaves whose
                            // parent starts with "E", so templates with an empty GroupSub can be
                            // shown but not applied.
                            PropertyNodeItem item4 = new PropertyNodeItem();
                            { item4.ID = lstTmpOuEmrItems[j].ID.ToString(); item4.ParentId = string.IsNullOrEmpty(arrGroupSubEmr.arrGroupSub[k].GroupSub) ? "Y" + (i + 1) : "E" + (arrGroupMain.Length + i + 1); item4.Name = lstTmpOuEmrItems[j].Name; item4.RootParentId = item.ID; item4.ItemInfo = lstTmpOuEmrItems[j]; item4.LsOpenType = lstTmpOuEmrItems[j].LsOpenType; };
                            item5.Add(item4);
                        }
                        item3.ChildrenList = item5;
                        item2.Add(item3);
                    }
                }
                item.ChildrenList = item2;
                lstPropertyNodeItems.Add(item);
            }
            return lstPropertyNodeItems;
        }

        /// <summary>
        /// Accepts either the node itself or the TreeView whose selected item is the node. Any
        /// other parameter, or a null one, does nothing. Errors thrown while copying are shown in
        /// an error window instead of propagating.
        /// </summary>
        private void ApplyTemplateExecute(object parameter)
        {
            try
            {
                if (parameter != null)
                {
                    PropertyNodeItem t;
                    if (parameter is PropertyNodeItem)
                    {
                        t = (parameter as PropertyNodeItem);
                    }
                    else if (parameter is TreeView)
                    {
                        t = (parameter as TreeView).SelectedItem as PropertyNodeItem;
                        // Leaf IDs are template IDs turned into strings, so they contain neither Y
                        // nor E. Only a selected leaf records its type, group and own IDs for the
                        // expansion logic in LoadTreeView.
                        if (t != null && !t.ID.Contains("Y") && !t.ID.Contains("E"))
                        {
                            _fristNode = t.RootParentId;
                            _secondNode = t.ParentId;
                            _threeNode = t.ID;
                        }
                    }
                    else
                    {
                        return;
                    }
                    if (t == null)
                    {
                        return;
                    }
                    string parentId = t.ParentId;
                    // Top nodes have parent "0" and group nodes have parents starting with "Y", so
                    // only template leaves under a group node get past this check.
                    if (!parentId.StartsWith("E"))
                    {
                        return;
                    }
                    if (CurrentPatient != null && CurrentPatient.ID != 0)
                    {
                        // The dialog result is nullable, so only an explicit true applies the
                        // template. Cancel or closing the dialog leaves the record unchanged.
                        bool? isOk = FrmMessageBox.ShowDialog("您确定使用该病历模板吗！", "提示");
                        if (isOk != null && isOk==true)
                        {
                            // The template is found by comparing its ID string with the leaf ID.
                            // Because of this, EmrAllList must hold the same templates the tree
                            // was built from.
                            CurrentTmpOuEmr = EmrAllList.Find(emr => emr.ID.ToString() == t.ID);
                            CurrentAdEmr.Abortion = CurrentTmpOuEmr.Abortion;
                            // Allergy and personal history go onto the patient. AllErgy and
                            // OtherHistory are also copied into the record further down. This
                            // mirrors the mapping SaveTemplateExecute uses in the other direction.
                            CurrentPatient.Sensitive = CurrentTmpOuEmr.AllErgy;
                            CurrentAdEmr.Complaint = CurrentTmpOuEmr.Complaint;
                            CurrentAdEmr.FamilyHistoryOther = CurrentTmpOuEmr.FamilyHistoryOther;
                            CurrentPatient.PersonHistory = CurrentTmpOuEmr.OtherHistory;
                            CurrentAdEmr.PresentHistory = CurrentTmpOuEmr.PresentHistory;
                            CurrentAdEmr.Treatment = CurrentTmpOuEmr.Treatment;
                            CurrentAdEmr.UsDrugCase = CurrentTmpOuEmr.UsDrugCase;
                            CurrentAdEmr.TT = CurrentTmpOuEmr.TT;
                            CurrentAdEmr.TP = CurrentTmpOuEmr.TP;
                            CurrentAdEmr.TR = CurrentTmpOuEmr.TR;
                            CurrentAdEmr.TBP = CurrentTmpOuEmr.TBP;
                            CurrentAdEmr.PhysicalCheck = CurrentTmpOuEmr.PhysicalCheck;
                            CurrentAdEmr.Menarche = CurrentTmpOuEmr.Menarche;
                            CurrentAdEmr.OtherHistory = CurrentTmpOuEmr.OtherHistory;
                            CurrentAdEmr.AllErgy = CurrentTmpOuEmr.AllErgy;
                            // The fields above were set on the existing instance. Assigning a deep
                            // clone gives CurrentAdEmr a new reference, and a change of reference
                            // is what SetProperty-style setters detect.
                            CurrentAdEmr = CurrentAdEmr.DeepClone() as AdEmr;
                        }
                    }
                    else
                    {
                        FrmMessageRemind.Show("没有选择病人！");
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the message, stack trace and source joined without separators.
                FrmShowError.Show(ex.Message + ex.StackTrace + ex.Source);
            }
        }

        #region 开嘱模板

        /// <summary>
        /// 第一级标识
        /// </summary>
        public int Bportre
        {
            // Within the code shown, OperTemplateExecute sets this to 1 and
            // OperRecipeTemplateExecute sets it to 3.
            get
            {
                return _bportre;
            }
            set
            {
                base.SetProperty(ref _bportre, value);
            }
        }

        /// <summary>
        /// 表示默认显示病历 1显示开嘱
        /// </summary>
        public int ShowRecipe
        {
            get
            {
                // OperTemplateExecute sets this to 0 for the record template panel, and
                // OperRecipeTemplateExecute sets it to 1 for the order template panel.
                return _showRecipe;
            }
            set
            {
                base.SetProperty(ref _showRecipe, value);
            }
        }

        /// <summary>
        /// 保存病历模板
        /// </summary>
        /// <param name="obj"></param>
        private void SaveTemplateExecute(object obj)
        {
            // Builds a new template from the current record and patient, using the reverse of the
            // mapping in ApplyTemplateExecute. The patient's Sensitive becomes AllErgy and
            // PersonHistory becomes OtherHistory. LsOpenType 2 and IsActive true match the
            // location clause of the LoadTreeView query.
            if (CurrentPatient != null && CurrentPatient.ID != 0)
            {
                TmpOuEmr tmpOuEmr = new TmpOuEmr()
                {
                    Abortion = CurrentAdEmr.Abortion,
                    AllErgy = CurrentPatient.Sensitive,
                    Complaint = CurrentAdEmr.Complaint,
                    FamilyHistoryOther = CurrentAdEmr.FamilyHistoryOther,
                    OtherHistory = CurrentPatient.PersonHistory,
                    PresentHistory = CurrentAdEmr.PresentHistory,
                    Treatment = CurrentAdEmr.Treatment,
                    UsDrugCase = CurrentAdEmr.UsDrugCase,
                    Menarche = CurrentAdEmr.Menarche,
                    TT = CurrentAdEmr.TT,
                    TP = CurrentAdEmr.TP,
                    TR = CurrentAdEmr.TR,
                    TBP = CurrentAdEmr.TBP,
                    LsOpenType = 2,
                    IsActive = true,

                    //体格检查
                    PhysicalCheck = CurrentAdEmr.PhysicalCheck,
                };
                // The name becomes "IllName:PatientGroup" from the first patient group. With no
                // group, Name stays unset.
                OuPatientGroup ouPatientGroup = PatientGroupList.FirstOrDefault();
                if (null != ouPatientGroup)
                {
                    tmpOuEmr.Name = ouPatientGroup.IllName + ":" + ouPatientGroup.PatientGroup;
                }
                // The view code is checked only after the template is built. A parameter that is
                // not a string, or a blank one, leaves the screen unchanged.
                if (!(obj is string))
                {
                    return;
                }
                string viewCode = obj as string;
                if (string.IsNullOrWhiteSpace(viewCode))
                {
                    return;
                }
                // The view is looked up by its code and receives the new template in its argument
                // array. When no view is found, the current layout content stays.
                FrameworkElement content = RoleModuleTreeHelper.SelectFrameworkElement(viewCode, new object[] { tmpOuEmr });
                if (null != content)
                {
                    LayoutDisplayContent = content;
                }
            }
            else
            {
                FrmMessageRemind.Show("没有选择病人！");
            }
        }

        public void SaveRecipeTemplateExecute(object obj)
        {
            // With no patient selected, this method does nothing and shows no message.
            if (CurrentPatient != null)
            {
                // Tab 0 saves the western prescription at WesternHerbIndex. Any other tab saves
                // the Chinese herb prescription at HerbIndex into the same template view.
                if (NewTreatmentTabIndex == 0)
                {
                    FrameworkElement content = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmRecipeTemplate", new object[] { WesternHerbList[WesternHerbIndex] });
                    if (null != content)
                    {
                        LayoutDisplayContent = content;
                    }
                }
                else
                {
                    // Unlike the western branch, this branch assigns the result directly, even
                    // when no view is found.
                    LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmRecipeTemplate", new object[] { ChineseHerbList[HerbIndex] });
                }
            }
        }

        #endregion

        #region 个人基本体检
        /// <summary>
        /// 体检项目类型
        /// </summary>
        private bool IsSelectedTypeTjItem(BsItem t) => t.TjLocationID == _selectedType.ID && t.FeeMzId == 5540;

        #endregion

        /// <summary>
        /// BP无需学习，再写的时候不要在使用此方法，防止别的医院和报错，影响使用
        /// </summary>
        public partial class BPInfo : ViewModelBase
        {
            /// <summary>
            /// 页面描述信息
            /// </summary>
            public string Info
            {
                get
                {
                    // The nested BPInfo stores each value through the SetProperty of
                    // ViewModelBase, in the same way as the outer view model.
                    return _info;
                }
                set
                {
                    base.SetProperty(ref _info, value);
                }
            }

            /// <summary>
            /// 所使用的症状集合
            /// </summary>
            public List<BsDiagnose> UsSymptomList
            {
                get
                {
                    return _usSymptomList;
                }
                set
                {
                    base.SetProperty(ref _usSymptomList, value);
                }
            }
            /// <summary>
            /// 所有症状的集合
            /// </summary>
            public List<BsDiagnose> UnusSymptomList
            {
                get
                {
                    return _unusSymptom;
                }
                set
                {
                    base.SetProperty(ref _unusSymptom, value);
                }
            }

            /// <summary>
            /// 备选的急救方案集合
            /// </summary>
            public ObservableCollection<Emergency> ConsiderCollection
            {
                get
                {
                    // Replacing the collection is notified through SetProperty. Adding or removing
                    // items is notified by ObservableCollection itself.
                    return _considerCollection;
                }
                set
                {
                    base.SetProperty(ref _considerCollection, value);
                }
            }


        }

    }
}
