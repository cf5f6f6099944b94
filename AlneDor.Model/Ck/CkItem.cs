using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 检验项目
    /// </summary>
    [Serializable]
    public class CkItem : BaseModel
    {

    }
}
