using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 显示模块的重要信息
    /// </summary>
    [Serializable]
    public class DisplayImportInfo : BaseModel
    {

    }
}
