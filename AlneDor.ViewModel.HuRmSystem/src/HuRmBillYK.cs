/*
 * Binds the generic stock business to HuCheck headers and HuCheckDtl rows, adding nothing else.
 */
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class HuRmBillYK : BaseHuRmBusiness<HuCheck, HuCheckDtl>
    {

    }
}
