using System;

namespace AlneDor.Model.Custom
{
    /// <summary>
    /// 医院信息查询结果
    /// </summary>
    [Serializable]
    public class uspBsHospitalQry : BaseModel
    {
        public string Address { get; set; }
        public string ClinicLat { get; set; }
        public string ClinicLng { get; set; }
        public string Email { get; set; }
        public string LogoIcon { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public int UserId { get; set; }
    }
}
