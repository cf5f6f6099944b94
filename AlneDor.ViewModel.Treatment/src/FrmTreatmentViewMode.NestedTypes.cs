/*
 * Nested data types for FrmTreatmentViewMode. BPInfo holds private fields for the BP interface
 * result, the diagnosis lists and an ObservableCollection of Emergency title/detail pairs.
 * DiagnosisTempate is a serializable diagnosis template row. PropertyNodeItem and
 * PropertyNodeItem2 are tree nodes that nest through their own ChildrenList and carry a backing
 * TmpOuEmr or TmpRecipeEmr record. CurrentNode2 groups four strings describing the selected node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Treatment
{
    public partial class FrmTreatmentViewMode : TreatmentBase
    {
        public partial class BPInfo : ViewModelBase
        {
            /// <summary>
            /// BP接口返回数据
            /// </summary>
            private string _info = "";

            /// <summary>
            /// 诊断
            /// </summary>
            private List<BsDiagnose> _usSymptomList = new List<BsDiagnose>();

            /// <summary>
            /// 否定诊断
            /// </summary>
            private List<BsDiagnose> _unusSymptom = new List<BsDiagnose>();

            /// <summary>
            /// 需考虑数据
            /// </summary>
            private ObservableCollection<Emergency> _considerCollection = new ObservableCollection<Emergency>();
        }

        /// <summary>
        /// 《《BP紧急情况 的Model类》》
        /// </summary>
        public class Emergency
        {
            /// <summary>
            /// Plain auto-properties without change notification, so a bound view only shows values
            /// set before binding.
            /// </summary>
            public string title { get; set; }
            public string detial { get; set; }
        }

        /// <summary>
        /// 诊断模板
        /// </summary>
        [Serializable]
        public class DiagnosisTempate : ObservableObject
        {
            /// <summary>
            /// 序号
            /// </summary>
            private int _index = 0;
            /// <summary>
            /// Setting Index through SetProperty notifies bindings, so a renumbered row refreshes
            /// in the view.
            /// </summary>
            public int Index
            {
                get { return _index; }
                set { SetProperty(ref _index, value); }
            }
            /// <summary>
            /// 模板ID
            /// </summary>
            private int _id = 0;
            public int Id
            {
                get { return _id; }
                // Id assigns the field directly and raises no change notification.
                set { _id = value; }
            }

            /// <summary>
            /// 代码
            /// </summary>
            private string _code = string.Empty;
            public string Code
            {
                get { return _code; }
                // Like Id, Code assigns the field directly without notifying bindings.
                set { _code = value; }
            }

            /// <summary>
            /// 名称
            /// </summary>
            private string _name = string.Empty;
            public string Name
            {
                get { return _name; }
                // Name goes through SetProperty, so edits to the template name are pushed to bound
                // controls.
                set { SetProperty(ref _name, value); }
            }

            /// <summary>
            /// 备注
            /// </summary>
            private string _opinion = string.Empty;
            public string Opinion
            {
                get { return _opinion; }
                // Opinion is assigned directly, so bound controls are not notified when it
                // changes.
                set { _opinion = value; }
            }
        }

        // 问诊申请的节点信息
        public class PropertyNodeItem
        {
            public string DisplayName { get; set; }

            // 节点名称： 申请名称 + 处方数量
            public string Name { get; set; }

            /// <summary>
            /// ID and ParentId are strings; a child is related to its parent by matching ParentId
            /// to the parent's ID.
            /// </summary>
            public string ID { get; set; }
            public string ParentId { get; set; }

            // 是否展开
            public bool IsExpanded { get; set; }

            // 操作类型 1追加开立   2 休眠重开 3覆盖开立
            public int LsOpenType { get; set; }

            // 子节点
            public List<PropertyNodeItem> ChildrenList { get; set; }

            // 节点的父节点ID
            public string RootParentId { get; set; }

            // 用来保存节点后台数据的信息。传对象不容易及时赋值。
            public TmpOuEmr ItemInfo { get; set; }

            /// <summary>
            /// Starts each node with an empty child list, so callers can add children without a
            /// null check, and with ParentId "0" until it is set.
            /// </summary>
            public PropertyNodeItem()
            {
                ChildrenList = new List<PropertyNodeItem>();
                ParentId = "0";
            }
        }

        // 已开立处方的节点.
        public class PropertyNodeItem2
        {
            public string DisplayName { get; set; }

            // 节点名称： 申请名称 + 处方数量
            public string Name { get; set; }

            /// <summary>
            /// Same ID/ParentId string pairing as PropertyNodeItem.
            /// </summary>
            public string ID { get; set; }
            public string ParentId { get; set; }

            // 是否展开
            public bool IsExpanded { get; set; }

            // 操作类型 1追加开立   2 休眠重开 3覆盖开立
            public int LsOpenType { get; set; }

            // 子节点
            public List<PropertyNodeItem2> ChildrenList { get; set; }

            // 用来保存节点后台数据的信息。传对象不容易及时赋值。
            public TmpRecipeEmr ItemInfo { get; set; }

            /// <summary>
            /// Initialises ChildrenList to an empty list and ParentId to "0", mirroring
            /// PropertyNodeItem.
            /// </summary>
            public PropertyNodeItem2()
            {
                ChildrenList = new List<PropertyNodeItem2>();
                ParentId = "0";
            }
        }

        // 当前选中节点信息
        public class CurrentNode2
        {
            // 西药
            public string WestHerb { get; set; }

            // 中草药
            public string ChineseHerb { get; set; }

            // 主项
            public string GroupMain { get; set; }

            // 子项
            public string GroupSub { get; set; }
        }
    }
}
