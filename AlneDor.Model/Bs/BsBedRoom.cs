using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 病房
    /// </summary>
    [Serializable]
    public class BsBedRoom : BaseModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
