// 代替外部库 ELinq 的约定映射：没有 ClassMap 的实体按类名、属性名映射（交给 linq2db 的元数据读取）。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LinqToDB.Mapping;
using LinqToDB.Metadata;

namespace ELinq
{
    /// <summary>
    /// 约定：名为 ID 的属性是自增主键；非标量属性不是列。
    /// </summary>
    class ConventionMetadataReader : IMetadataReader
    {
        static readonly MappingAttribute[] none = new MappingAttribute[0];
        readonly HashSet<Type> mappedTypes;

        public ConventionMetadataReader(HashSet<Type> mappedTypes)
        {
            this.mappedTypes = mappedTypes;
        }

        public MappingAttribute[] GetAttributes(Type type)
        {
            return none;
        }

        public MappingAttribute[] GetAttributes(Type type, MemberInfo memberInfo)
        {
            PropertyInfo property = memberInfo as PropertyInfo;
            if (property == null)
                return memberInfo is FieldInfo ? new MappingAttribute[] { new NotColumnAttribute() } : none;
            if (!IsScalar(property.PropertyType) || property.GetIndexParameters().Length > 0 || !property.CanRead || !property.CanWrite
                || !IsColumnOfItsName(type, property))
                return new MappingAttribute[] { new NotColumnAttribute() };
            bool mapped;
            lock (mappedTypes) mapped = mappedTypes.Contains(type);
            if (!mapped && property.Name == "ID")
                return new MappingAttribute[] { new PrimaryKeyAttribute(), new IdentityAttribute() };
            return none;
        }

        public MemberInfo[] GetDynamicColumns(Type type)
        {
            return new MemberInfo[0];
        }

        public string GetObjectID()
        {
            return "ELinq.Convention";
        }

        /// <summary>
        /// 列名不分大小写：只差大小写的几个属性（如 ItemId 与转存它的 ItemID）只映射一个：
        /// 名为 ID 的，否则自动属性，否则先声明的
        /// </summary>
        static bool IsColumnOfItsName(Type type, PropertyInfo property)
        {
            List<PropertyInfo> twins = type.GetProperties()
                .Where(p => string.Equals(p.Name, property.Name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0)
                .ToList();
            if (twins.Count < 2)
                return true;
            PropertyInfo chosen = twins.FirstOrDefault(p => p.Name == "ID")
                ?? twins.FirstOrDefault(p => p.DeclaringType.GetField("<" + p.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                ?? twins[0];
            return chosen.Name == property.Name;
        }

        internal static bool IsScalar(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)
                || type == typeof(Guid) || type == typeof(byte[]);
        }
    }
}
