using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 治疗项目（带设置、执行、检查、冻结与改价状态的处方明细）
    /// </summary>
    public class StartSer : UspOuRecipeDtl
    {
        /// <summary>是否已设置</summary>
        public bool? IsSet { get; set; }

        /// <summary>是否已执行（1 是）</summary>
        public int IsExec { get; set; }

        /// <summary>是否已检查（1 是）</summary>
        public int IsCheck { get; set; }

        /// <summary>是否可用</summary>
        public bool? Used { get; set; }

        /// <summary>是否未冻结</summary>
        public bool? Freezed { get; set; }

        /// <summary>是否改过价</summary>
        public bool? HasChangedPrice { get; set; }

        /// <summary>是否非赠送</summary>
        public bool? Nfreebie { get; set; }
    }
}
