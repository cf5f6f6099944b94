using System.Data;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 数据容器：供应商取出的数据，每个供应商表一个同名的 DataTable
    /// </summary>
    public class DataContainer
    {
        public DataContainer()
        {
            TheDate = new DataSet();
        }

        /// <summary>
        /// 数据
        /// </summary>
        public DataSet TheDate { get; set; }
    }

    /// <summary>
    /// 增量数据容器：主表行带 KeyId_（主键值）与 Status_（2 为删除），并带供应商当前版本号
    /// </summary>
    public class VariationDataContainer : DataContainer
    {
        /// <summary>
        /// 供应商版本号
        /// </summary>
        public string VersionNumber { get; set; }
    }
}
