using System;
using System.Collections.ObjectModel;

namespace AlneDor.Model
{
    /// <summary>
    /// 中药处方（处方、附加信息与明细）
    /// </summary>
    [Serializable]
    public class ChineseHerb : BaseModel
    {
        /// <summary>
        /// Can作废
        /// </summary>
        public bool CanCancel { get; set; } = true;

        /// <summary>
        /// 中药处方附加信息
        /// </summary>
        public OuRecipeChin ChineseHerbChin { get; set; } = new OuRecipeChin();

        /// <summary>
        /// 中药明细
        /// </summary>
        public ObservableCollection<OuRecipeDtl> ChineseHerbDtl { get; set; } = new ObservableCollection<OuRecipeDtl>();

        /// <summary>
        /// 中药处方
        /// </summary>
        public OuRecipe HerbOuRecipe { get; set; }

        /// <summary>
        /// 列表Usp门诊处方明细
        /// </summary>
        public string LstUspOuRecipeDtl { get; set; }

        /// <summary>
        /// 当前项目说明
        /// </summary>
        public string NowItemInstruction { get; set; }
    }
}
