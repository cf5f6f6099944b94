using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 一张中药处方（处方、煎药信息与明细），由同一处方组号的处方明细组成
    /// </summary>
    public class ChineseHerb : ObservableObject
    {
        /// <summary>
        /// 由处方明细组成中药处方；明细为空时为新处方
        /// </summary>
        public ChineseHerb(List<UspOuRecipeDtl> lstUspOuRecipeDtl)
        {
            LstUspOuRecipeDtl = lstUspOuRecipeDtl;
            ChineseHerbDtl = new ObservableCollection<UspOuRecipeDtl>(lstUspOuRecipeDtl ?? new List<UspOuRecipeDtl>());
            if (lstUspOuRecipeDtl != null && lstUspOuRecipeDtl.Count > 0)
            {
                int recipeId = lstUspOuRecipeDtl[0].RecipeId;
                PHGroupNo = lstUspOuRecipeDtl[0].RecipeGroupNo;
                HerbOuRecipe = DBClientService.GetModelByID<OuRecipe>(recipeId);
                ChineseHerbChin = DBClientService.GetList<OuRecipeChin>("RecipeId = @0", recipeId).FirstOrDefault();
            }
            HerbOuRecipe = HerbOuRecipe ?? new OuRecipe();
            ChineseHerbChin = ChineseHerbChin ?? new OuRecipeChin();
        }

        /// <summary>
        /// 组成处方的处方明细
        /// </summary>
        public List<UspOuRecipeDtl> LstUspOuRecipeDtl { get; set; }

        /// <summary>
        /// 处方组号
        /// </summary>
        public int PHGroupNo { get; set; }

        /// <summary>
        /// 当前医嘱说明
        /// </summary>
        public int NowItemInstruction { get; set; }

        /// <summary>
        /// 中药处方
        /// </summary>
        public OuRecipe HerbOuRecipe { get; set; }

        /// <summary>
        /// 煎药信息
        /// </summary>
        public OuRecipeChin ChineseHerbChin { get; set; }

        private ObservableCollection<UspOuRecipeDtl> _chineseHerbDtl;
        /// <summary>
        /// 中药明细
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> ChineseHerbDtl
        {
            get { return _chineseHerbDtl; }
            set { SetProperty(ref _chineseHerbDtl, value); }
        }
    }
}
