using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 新增患者参数
    /// </summary>
    [Serializable]
    public class PMAddPatient
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Sex { get; set; }

        public int Age { get; set; }

        public DateTime BirthDate { get; set; }

        public string IdCardNo { get; set; } = string.Empty;

        public string Mobile { get; set; } = string.Empty;

        public int Locationid { get; set; }

        public int UserID { get; set; }

        public string HostName { get; set; }

        public string Ip { get; set; }
    }
}
