using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医保对照查询
    /// </summary>
    [Serializable]
    public class vIEWMATCHQry : BaseModel
    {
        public string HOSP_CODE { get; set; }
    }
}
