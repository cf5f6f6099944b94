using System;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 病人全部信息（GalveTra 客户版界面用，功能同通用版）
    /// </summary>
    public class FrmPatientAllInfoViewModel_GalveTra : FrmPatientAllInfoViewModel
    {
    }

    /// <summary>
    /// 病人全部信息（TorriNix 客户版界面用，功能同通用版）
    /// </summary>
    public class FrmPatientAllInfoViewModel_TorriNix : FrmPatientAllInfoViewModel
    {
    }

    /// <summary>
    /// 病人全部信息（VeldaLix 客户版界面用）：修改病人资料的界面由 OpenViewAction 打开
    /// </summary>
    public class FrmPatientAllInfoViewModel_VeldaLix : FrmPatientAllInfoViewModel
    {
        /// <summary>由界面提供：打开修改病人资料（即通用版的 action）</summary>
        public Action OpenViewAction
        {
            get { return action; }
            set { action = value; }
        }
    }
}
