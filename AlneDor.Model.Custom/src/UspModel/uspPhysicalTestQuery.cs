using System;

namespace AlneDor.Model.Custom.UspModel
{
    /// <summary>
    /// 体检人员查询结果
    /// </summary>
    [Serializable]
    public class uspPhysicalTestQuery : BaseModel
    {
        public string Age { get; set; }
        public int MZRegID { get; set; }
        public string PatName { get; set; }
        public string Phone { get; set; }
        public string Sex { get; set; }
        public string VipCardNo { get; set; }
    }
}
