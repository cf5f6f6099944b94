using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// The drug information 
    /// </summary>
    [Serializable]
    public class PMBsItemAll
    {
        /// <summary>
        /// List drug attribute 
        /// </summary>
        public List<BsItemAttach> ListBsItemAttach { set; get; }
        /// <summary>
        /// List drug medical insurance catalog 
        /// </summary>
        public List<BsItemYb> ListBsItemYb { set; get; }
        /// <summary>
        /// List the drug unit 
        /// </summary>
        public List<BsItemUnit> ListBsItemUnit { set; get; }
        /// <summary>
        /// List medication use 
        /// </summary>
        public List<BsItemUsage> ListBsItemUsage { set; get; }
        /// <summary>
        /// List applicable class 
        /// </summary>
        public List<BsItemPatType> ListBsItemPatType { set; get; }
        /// <summary>
        /// List drug units the conversion relation 
        /// </summary>
        public List<BsUnitRatio> ListBsUnitRatio { set; get; }
        /// <summary>
        /// List personal collections drugs 
        /// </summary>
        public List<uspBsItemPerSonQry> ListBsItemPerson { set; get; }
        /// <summary>
        /// Drug statistics classification list 
        /// </summary>
        public List<BSItemTally> ListBSItemTally { set; get; }
        /// <summary>
        /// The drug information 
        /// </summary>
        public BsItem BsItem { set; get; }
        /// <summary>
        /// Use of drug information 
        /// </summary>
        public BsItemDrug BsItemDrug { set; get; }        
    }
}
