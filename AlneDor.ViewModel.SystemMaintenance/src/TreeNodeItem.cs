/*
 * A tree node whose children are nodes of the same type, each wrapping one BaseModel-derived item
 * with its display text, IDs and expansion state.
 */
using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class TreeNodeItem<T> where T : BaseModel
    {
        public string DisplayName { get; set; }
        public string Name { get; set; }
        public string ID { get; set; }
        public string ParentId { get; set; }
        public bool IsExpanded { get; set; }
        public List<TreeNodeItem<T>> Children { get; set; }
        public T ItemInfo { get; set; }
        public TreeNodeItem()
        {
            // Children starts empty rather than null, so nodes can be appended at once.
            Children = new List<TreeNodeItem<T>>();
            ParentId = "0";
        }
    }
}
