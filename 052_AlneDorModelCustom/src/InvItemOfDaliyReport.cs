using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 日报发票项目
    /// </summary>
    [Serializable]
    public class InvItemOfDaliyReport : BaseModel
    {

    }
}
