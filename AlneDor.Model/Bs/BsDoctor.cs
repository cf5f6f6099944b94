using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 医生
    /// </summary>
    [Serializable]
    public class BsDoctor : BaseModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
