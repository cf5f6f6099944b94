using System;
using System.Collections.ObjectModel;

namespace AlneDor.Model
{
    /// <summary>
    /// 西药（营养）处方（处方与明细）
    /// </summary>
    [Serializable]
    public class WestHerb : BaseModel
    {
        /// <summary>
        /// 可作废
        /// </summary>
        public bool CanCancel { get; set; } = true;

        /// <summary>
        /// 西药处方
        /// </summary>
        public OuRecipe HerbOuRecipe { get; set; }

        /// <summary>
        /// 西药明细
        /// </summary>
        public ObservableCollection<OuRecipeDtl> WestHerbDtl { get; set; } = new ObservableCollection<OuRecipeDtl>();
    }
}
