// 代替外部库 ELinq 的流式映射 ClassMap<T>：记下表名、库名与列名，登记时交给 linq2db 的 FluentMappingBuilder。
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using LinqToDB.Mapping;
using ELinq.Mapping;

namespace ELinq.Mapping.Fluent
{
    /// <summary>
    /// 实体映射：在构造函数中调用 TableName、Schema、Id、Column
    /// </summary>
    public class ClassMap<T>
    {
        string tableName;
        string schema;
        readonly List<MemberMap> members = new List<MemberMap>();

        public ClassMap<T> TableName(string name)
        {
            tableName = name;
            return this;
        }

        /// <summary>
        /// 模式名：MySQL 系数据库中即数据库名
        /// </summary>
        public ClassMap<T> Schema(string name)
        {
            schema = name;
            return this;
        }

        public MemberMap Id(Expression<Func<T, object>> member)
        {
            return Add(member, true);
        }

        public MemberMap Column(Expression<Func<T, object>> member)
        {
            return Add(member, false);
        }

        MemberMap Add(Expression<Func<T, object>> member, bool isKey)
        {
            Expression body = member.Body;
            if (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;
            MemberInfo info = ((MemberExpression)body).Member;
            var map = new MemberMap(info, isKey);
            members.Add(map);
            return map;
        }

        internal void Apply(FluentMappingBuilder builder)
        {
            builder.HasAttribute(typeof(T), new TableAttribute(tableName ?? typeof(T).Name) { Database = schema, IsColumnAttributeRequired = false });
            foreach (MemberMap map in members)
            {
                builder.HasAttribute(map.Member, new ColumnAttribute(map.Name ?? map.Member.Name));
                if (map.IsKey)
                    builder.HasAttribute(map.Member, new PrimaryKeyAttribute());
            }
        }
    }
}
