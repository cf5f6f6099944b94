using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 检验仪器样本
    /// </summary>
    [Serializable]
    public class CKMachineSample : BaseModel
    {

    }
}
