// 代替外部框架 Obmetra.FrameWork7 的实体映射：[Entity] 给表名，[Field] 给列名、主键与可空，没有 [Field] 的属性不是列（交给 linq2db 的元数据读取）。
using System;
using System.Collections.Generic;
using System.Reflection;
using LinqToDB.Mapping;
using LinqToDB.Metadata;

namespace Obmetra.FrameWork7.Services.ORM
{
    /// <summary>
    /// 把 Entity、Field 特性转为 linq2db 的映射
    /// </summary>
    class EntityMetadataReader : IMetadataReader
    {
        static readonly MappingAttribute[] none = new MappingAttribute[0];

        public MappingAttribute[] GetAttributes(Type type)
        {
            EntityAttribute entity = type.GetCustomAttribute<EntityAttribute>();
            if (entity == null)
                return none;
            return new MappingAttribute[] { new TableAttribute(entity.TableName) { IsColumnAttributeRequired = true } };
        }

        public MappingAttribute[] GetAttributes(Type type, MemberInfo memberInfo)
        {
            FieldAttribute field = memberInfo.GetCustomAttribute<FieldAttribute>();
            if (field == null)
                return none;
            List<MappingAttribute> list = new List<MappingAttribute>();
            list.Add(new ColumnAttribute(field.FieldName) { CanBeNull = field.CanNull && !field.IsPrimaryKey });
            if (field.IsPrimaryKey)
                list.Add(new PrimaryKeyAttribute());
            return list.ToArray();
        }

        public MemberInfo[] GetDynamicColumns(Type type)
        {
            return new MemberInfo[0];
        }

        public string GetObjectID()
        {
            return "Obmetra.FrameWork7.Entity";
        }
    }
}
