using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 出入库接口返回结果
    /// </summary>
    [Serializable]
    public class InoutBondWarehouseResponse : BaseModel
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 默认消息
        /// </summary>
        public string DefaultMessage { get; set; }

        /// <summary>
        /// 文档编码
        /// </summary>
        public string DocumentCode { get; set; }

        /// <summary>
        /// InoutBondWarehouse
        /// </summary>
        public string InoutBondWarehouse { get; set; }

        /// <summary>
        /// Md5签名值
        /// </summary>
        public string Md5SignValue { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 成功
        /// </summary>
        public bool Success { get; set; }
    }
}
