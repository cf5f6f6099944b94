/*
 * Binds the generic stock business to RmBack headers and RmBackDetail rows.
 */
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class HuRmBillFB : BaseHuRmBusiness<RmBack, RmBackDetail>
    {
    }
}
