using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 开支类型
    /// </summary>
    [Serializable]
    public class BsExpensesType : BaseModel
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
