using System.Collections.Generic;

namespace AlneDor.ViewModel.SystemMaintenance
{
    /// <summary>
    /// Tree node: ParentId can name another node's ID, and Children holds the nested nodes
    /// directly.
    /// </summary>
    public class PropertyNodeChildren 
    {
        public string ID { get; set; }

        public string ParentId { get; set; }

        public string Name { get; set; }

        public List<PropertyNodeChildren> Children { get; set; } //子节点

        public PropertyNodeChildren()
        {
            // Starts empty so children can be added without a null check.
            Children = new List<PropertyNodeChildren>();
        }
        
    }
}
