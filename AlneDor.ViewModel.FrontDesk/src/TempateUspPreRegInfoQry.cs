using System;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 预约登记病人信息处理
    /// </summary>
    [Serializable]
    public class TempateUspPreRegInfoQry
    {

        /// <summary>
        /// 初始化
        /// </summary>
        public TempateUspPreRegInfoQry()
        {
            // The record is created here so a new instance never holds a null pre-registration
            // patient.
            OuHosInfoPatient = new UspPreRegInfoQry();
        }
        /// <summary>
        /// 当前判断是否选中发送短信
        /// </summary>
        public bool IsSelectSend { get; set; }
        /// <summary>
        /// 预约登记病人信息
        /// </summary>
        public UspPreRegInfoQry OuHosInfoPatient { get; set; }
    }
}
