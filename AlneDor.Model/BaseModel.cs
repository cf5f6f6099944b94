using System;
using System.Data;
using System.Reflection;

namespace AlneDor.Model
{
    /// <summary>
    /// 实体与查询结果的基类
    /// </summary>
    [Serializable]
    public class BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public virtual int ID { get; set; }

        /// <summary>
        /// 是否新增
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// 是否修改
        /// </summary>
        public bool IsModify { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDelete { get; set; }

        /// <summary>
        /// 从数据行读取同名属性的值
        /// </summary>
        /// <param name="dr">数据行</param>
        public virtual void Fill(IDataReader dr)
        {
            for (int i = 0; i < dr.FieldCount; i++)
            {
                PropertyInfo property = GetType().GetProperty(dr.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite || dr.IsDBNull(i)) continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(this, Convert.ChangeType(dr.GetValue(i), type), null);
            }
        }

        /// <summary>
        /// 按属性名取值
        /// </summary>
        /// <param name="propertyName">属性名</param>
        /// <returns>属性值，无此属性时为null</returns>
        public object GetPropertyValue(string propertyName)
        {
            PropertyInfo property = GetType().GetProperty(propertyName);
            return property == null ? null : property.GetValue(this, null);
        }

        /// <summary>
        /// 把值为null的字符串属性置为空字符串
        /// </summary>
        public void SetStringValue()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                if (property.PropertyType == typeof(string) && property.CanWrite && property.GetIndexParameters().Length == 0 && property.GetValue(this, null) == null)
                {
                    property.SetValue(this, string.Empty, null);
                }
            }
        }
    }
}
