using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.Model;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 辅助决策：诊疗界面用的选择结果
    /// </summary>
    public partial class FrmAssistViewModel
    {
        private bool _isExpanded;
        private BsHerbalPrescription _selectItemBZ;

        /// <summary>
        /// 选中的是否为西药
        /// </summary>
        public bool IsWestern { get; set; }

        /// <summary>
        /// 用药分析是否展开
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        /// <summary>
        /// 推荐的西药
        /// </summary>
        public List<BsMedicineRecommend> LstChineseMedicine { get; set; } = new List<BsMedicineRecommend>();

        /// <summary>
        /// 选中的方剂
        /// </summary>
        public BsHerbalPrescription SelectItemBZ
        {
            get { return _selectItemBZ; }
            set { SetProperty(ref _selectItemBZ, value); }
        }

        /// <summary>
        /// 替代项目
        /// </summary>
        public ObservableCollection<BsItem> LstAlternative { get; set; }
    }

    /// <summary>
    /// 鉴别诊断：对应的辅助决策条目
    /// </summary>
    public partial class Antidiastole
    {
        /// <summary>
        /// 辅助决策条目编号
        /// </summary>
        public int XmlId { get; set; }
    }
}
