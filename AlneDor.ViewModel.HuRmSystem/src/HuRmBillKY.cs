/*
 * Binds the generic stock business to HuPy headers and HuPydtl rows.
 */
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class HuRmBillKY : BaseHuRmBusiness<HuPy, HuPydtl>
    {
    }
}
