using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 药房分组打印次数
    /// </summary>
    [Serializable]
    public class RmGroupPrintNum : BaseModel
    {
    }
}
