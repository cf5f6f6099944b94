using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// The home page 
    /// </summary>
    [Serializable]
    public class PMOuDoctorLoad
    {
        /// <summary>
        /// Whether it is previous registered 
        /// </summary>
        public bool IsPreReg { set; get; }
        /// <summary>
        /// The registration time 
        /// </summary>
        public DateTime RegTime { set; get; }
        /// <summary>
        /// The registration department 
        /// </summary>
        public int RegDept { set; get; }
        /// <summary>
        /// The type of registration 
        /// </summary>
        public int RegTypeId { set; get; }
        /// <summary>
        /// Time period 
        /// </summary>
        public int TimeSpanId { set; get; }
        /// <summary>
        /// The doctor Id(In creasing, reducing use) 
        /// </summary>
        public List<uspOuDoctorQry> LstvDoctorId { set; get; }
    }
}
