using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医保接口路由
    /// </summary>
    [Serializable]
    public class BsYBRoute : BaseModel
    {
        /// <summary>
        /// 诊所
        /// </summary>
        public int LocationID { get; set; }

        /// <summary>
        /// 医保接口名称
        /// </summary>
        public string YBInterfaceName { get; set; }
    }
}
