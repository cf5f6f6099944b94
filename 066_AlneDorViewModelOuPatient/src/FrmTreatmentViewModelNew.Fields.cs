using System;
using System.Collections.Generic;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 诊疗界面ViewModel：命令等属性的存储字段
    /// </summary>
    public partial class FrmTreatmentViewModelNew
    {
        private ICommand aif, aig, aih, aii, aij, aik, aim, ain, aio, aip, aiq, air, ais, ait, aiu, aiv, aiw, aix, aiy, aiz,
            aja, ajb, ajc, ajd, aje, ajf, ajg, ajh, aji, ajj, ajk;
        /// <summary>检查项目类型改变时的回调</summary>
        private Action ail;
        /// <summary>发药记账退款列表</summary>
        private List<OuInvoiceDtl> ajm;
        /// <summary>已收费处方明细</summary>
        private List<UspOuRecipeDtl> ajn;
        /// <summary>图片所有</summary>
        private List<ToothImage> ajp;
        /// <summary>查询字符串</summary>
        private string ajq;
    }
}
