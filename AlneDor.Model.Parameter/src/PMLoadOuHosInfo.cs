using System;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// The patient information query class
    /// </summary>
    [Serializable]
    public class PMLoadOuHosInfo
    {
        /// <summary>
        /// The Hospital Id
        /// </summary>
        public int HospitalId { set; get; }
        /// <summary>
        /// The registration department 
        /// </summary>
        public int RegDept { set; get; }
        /// <summary>
        /// The department 
        /// </summary>
        public int SpecialityId { set; get; }
        /// <summary>
        /// By sign-on time 
        /// </summary>
        public string FromTime { set; get; }
        /// <summary>
        /// Register at the end of the 
        /// </summary>
        public string ToTime { set; get; }
        /// <summary>
        /// The registered ID
        /// </summary>
        public int MzRegId { set; get; }
        /// <summary>
        /// The registration type Id. As a plain int it reads 0 when never set, so an explicit 0
        /// cannot be told apart from a caller that left it out.
        /// </summary>
        public int RegTypeId { set; get; }
        /// <summary>
        /// The doctor 
        /// </summary>
        public int DoctorId { set; get; }
        /// <summary>
        /// The card number 
        /// </summary>
        public string CardNo { set; get; }
    }
}
