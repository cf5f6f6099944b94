using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 体检项目记录参数
    /// </summary>
    [Serializable]
    public class PMTjItemRecords
    {
    }
}
