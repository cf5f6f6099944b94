/*
 * Carries a flag, a count and a string together as one object with settable properties.
 */
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.Config.Service;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.SystemMaintenance
{
    public class ReturnValues
    {
        public bool ReturnBool { get; set; }
        public int ReturnCount { get; set; }
        public string ReturnString { get; set; }
    }
}
