using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 保存返回结果
    /// </summary>
    [Serializable]
    public class ReturnResult
    {
        public int resultCode { get; set; }

        public string errCode { get; set; }

        public string source { get; set; }
    }
}
