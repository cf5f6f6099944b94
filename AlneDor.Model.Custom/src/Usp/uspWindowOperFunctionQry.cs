using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 窗口操作功能查询结果
    /// </summary>
    [Serializable]
    public class uspWindowOperFunctionQry : BaseModel
    {
        public int FunctionId { get; set; }
    }
}
