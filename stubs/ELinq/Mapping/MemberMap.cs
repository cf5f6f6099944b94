// 代替外部库 ELinq 的成员映射：一列的属性与列名。
using System.Reflection;

namespace ELinq.Mapping
{
    /// <summary>
    /// 列映射
    /// </summary>
    public class MemberMap
    {
        internal MemberMap(MemberInfo member, bool isKey)
        {
            Member = member;
            IsKey = isKey;
        }

        internal MemberInfo Member { get; private set; }

        internal bool IsKey { get; private set; }

        internal string Name { get; private set; }

        public MemberMap ColumnName(string name)
        {
            Name = name;
            return this;
        }
    }
}
