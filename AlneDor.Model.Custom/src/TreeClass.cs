using System;
using System.Collections.ObjectModel;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 树形结构
    /// </summary>
    [Serializable]
    public class TreeClass<T>
    {
        public T Key { get; set; }

        public Collection<TreeClass<T>> Value { get; set; }
    }
}
