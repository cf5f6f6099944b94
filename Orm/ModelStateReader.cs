using System;
using System.Reflection;
using LinqToDB.Mapping;
using LinqToDB.Metadata;

namespace Orm
{
    /// <summary>
    /// 模型基类的状态属性（IsNew、IsModify、IsDelete：新增、修改、删除的标记）不是表的列
    /// </summary>
    class ModelStateReader : IMetadataReader
    {
        static readonly MappingAttribute[] none = new MappingAttribute[0];

        public MappingAttribute[] GetAttributes(Type type)
        {
            return none;
        }

        public MappingAttribute[] GetAttributes(Type type, MemberInfo memberInfo)
        {
            return memberInfo.Name == "IsNew" || memberInfo.Name == "IsModify" || memberInfo.Name == "IsDelete" ? new MappingAttribute[] { new NotColumnAttribute() } : none;
        }

        public MemberInfo[] GetDynamicColumns(Type type)
        {
            return new MemberInfo[0];
        }

        public string GetObjectID()
        {
            return "Orm.ModelState";
        }
    }
}
