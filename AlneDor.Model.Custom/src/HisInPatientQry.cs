using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 住院患者查询结果
    /// </summary>
    [Serializable]
    public class HisInPatientQry : BaseModel
    {

    }
}
