/*
 * Binds the generic stock business to HuStockReq headers and HuStockReqdtl rows.
 */
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class HuRmBillQS : BaseHuRmBusiness<HuStockReq, HuStockReqdtl>
    {
    }
}
