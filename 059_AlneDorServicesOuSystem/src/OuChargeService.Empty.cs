using AlneDor.Framework.Common;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;
using AlneDor.Services.Common;
using AlneDor.Model.Custom;

namespace AlneDor.Services.OuSystem
{
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
    }
}
