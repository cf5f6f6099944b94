using System;

namespace AlneDor.Model
{
    /// <summary>
    /// 体检项目结果模板
    /// </summary>
    [Serializable]
    public class TjItemResultTmp : BaseModel
    {
        public string Diagnosis { get; set; }

        public string ReferResult { get; set; }
    }
}
