namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 配置文件 loaders.xml 的一项：加载器类型
    /// </summary>
    public class TypeMap
    {
        /// <summary>
        /// 加载器类型的全名（含程序集名）
        /// </summary>
        public string MapToType { get; set; }
    }
}
