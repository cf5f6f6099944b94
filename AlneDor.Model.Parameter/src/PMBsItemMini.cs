using System;

namespace AlneDor.Model.Parameter
{
    /// <summary> 
    /// To prescribe drug parameters 
    /// </summary> 
    [Serializable]
    public class PMBsItemMini
    {
        /// <summary> 
        /// The medical category 
        /// </summary> 
        public string LsRpType { set; get; }
        /// <summary> 
        /// The internal class 
        /// </summary> 
        public int LsInOut { set; get; }
        /// <summary> 
        /// Whether the drug inventory 
        /// </summary> 
        public bool IsStore { set; get; }
        /// <summary> 
        /// Outpatient clinic 
        /// </summary> 
        public int RoomID { set; get; }
        /// <summary> 
        /// High drug warehouse 
        /// </summary> 
        public int HouseID { set; get; }
        /// <summary> 
        /// Whether breastfeeding key prompt 
        /// </summary> 
        public bool IsShowCtrF { set; get; }
        /// <summary> 
        /// Whether there are agents often 
        /// </summary> 
        public bool IsActive { set; get; }
        /// <summary> 
        /// Whether the prohibition 
        /// </summary> 
        public bool IsRpForbid { set; get; }
    }
}
