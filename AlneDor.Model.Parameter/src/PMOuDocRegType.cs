using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 医生挂号类别查询参数
    /// </summary>
    [Serializable]
    public class PMOuDocRegType
    {
    }
}
