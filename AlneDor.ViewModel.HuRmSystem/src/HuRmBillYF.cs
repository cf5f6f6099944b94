/*
 * Binds the generic stock business to RmCheck headers and RmCheckDtl rows, adding nothing else.
 */
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.HuRmSystem
{
    public class HuRmBillYF : BaseHuRmBusiness<RmCheck, RmCheckDtl>
    {

    }
}
