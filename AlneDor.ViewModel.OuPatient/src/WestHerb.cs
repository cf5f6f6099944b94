using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 一张西药（或营养品）处方，由同一处方组号的处方明细组成
    /// </summary>
    public class WestHerb : ObservableObject
    {
        /// <summary>
        /// 由处方明细组成西药处方；明细为空时为新处方
        /// </summary>
        public WestHerb(List<UspOuRecipeDtl> lstUspOuRecipeDtl)
        {
            LstUspOuRecipeDtl = lstUspOuRecipeDtl;
            WestHerbDtl = new ObservableCollection<UspOuRecipeDtl>(lstUspOuRecipeDtl ?? new List<UspOuRecipeDtl>());
            if (lstUspOuRecipeDtl != null && lstUspOuRecipeDtl.Count > 0)
            {
                PHGroupNo = lstUspOuRecipeDtl[0].RecipeGroupNo;
                HerbOuRecipe = DBClientService.GetModelByID<OuRecipe>(lstUspOuRecipeDtl[0].RecipeId);
            }
            HerbOuRecipe = HerbOuRecipe ?? new OuRecipe();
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
        /// 西药处方
        /// </summary>
        public OuRecipe HerbOuRecipe { get; set; }

        private ObservableCollection<UspOuRecipeDtl> _westHerbDtl;
        /// <summary>
        /// 西药明细
        /// </summary>
        public ObservableCollection<UspOuRecipeDtl> WestHerbDtl
        {
            get { return _westHerbDtl; }
            set { SetProperty(ref _westHerbDtl, value); }
        }
    }
}
