using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// Voucher operations a pharmacy voucher screen must provide: browse, clear, save, delete,
    /// approve, print.
    /// </summary>
    public interface IHuRmBillHandler
    {
        /// <summary>
        /// 装载最大单据
        /// </summary>
        void LoadMaxBillInfo();

        /// <summary>
        /// 装载上一个单据
        /// </summary>
        void LoadPreviousBillInfo();

        /// <summary>
        /// 装载下一个单据
        /// </summary>
        void LoadNextBillInfo();

        /// <summary>
        /// 清空单据信息
        /// </summary>
        void ClearBillInfo();

        /// <summary>
        /// 单据是否审核
        /// </summary>
        /// <returns></returns>
        bool BillIsAudit();

        /// <summary>
        /// 新增保存
        /// </summary>
        /// <returns></returns>
        int SaveNewBill();

        /// <summary>
        /// 修改保存
        /// </summary>
        /// <returns></returns>
        int SaveModifyBill();


        /// <summary>
        /// 删除单据
        /// </summary>
        /// <returns></returns>
        int DeleteBill();

        /// <summary>
        /// 审核单据
        /// </summary>
        /// <returns></returns>
        int AuditBill();

        /// <summary>
        /// Prints the voucher currently loaded; it returns nothing, unlike the save, delete and
        /// approve methods.
        /// </summary>
        void PrintBill();
    }
}
