using System;
using System.Collections.Generic;

namespace AlneDor.Model.Parameter
{
    /// <summary>
    /// 项目下拉框初始化参数
    /// </summary>
    [Serializable]
    public class PMInitBsItemComboBox
    {
        public List<BsUnit> LstBsUnit { get; set; }

        public List<BsMzFeety> LstBsMzFeety { get; set; }

        public List<BsGfxe> LstBsGfxe { get; set; }

        public List<BsGroup> LstBsGroup { get; set; }

        public List<BsGroupSub> LstBsGroupSub { get; set; }
    }
}
