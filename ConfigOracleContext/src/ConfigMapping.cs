/*
 * Maps ConfigEntity onto table SCB_CONFIG in schema ORM through fluent calls, binding ConfigKey as
 * the key and three other properties to upper-case columns of matching names.
 */
using ELinq.Mapping.Fluent;
using Config;
namespace ConfigOracleContext
{
    public class ConfigMapping : ClassMap<ConfigEntity>
    {
        
        //关系数据配置
        public ConfigMapping()
        {
            this.TableName("SCB_CONFIG").Schema("ORM"); //关系表

            // ConfigKey is the only key column mapped here.
            this.Id(t => t.ConfigKey).ColumnName("CONFIGKEY"); //绑定实体主键字段(可绑定多个主键)
            this.Column(c => c.GropName).ColumnName("GROPNAME"); //绑定字段
            this.Column(c => c.TypeName).ColumnName("TYPENAME"); //绑定字段
            this.Column(c => c.ConfigData).ColumnName("CONFIGDATA"); //绑定字段
        }
    }
}
