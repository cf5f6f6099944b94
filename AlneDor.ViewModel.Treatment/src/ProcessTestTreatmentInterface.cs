/*
 * Lazily created single instance of TreatmentBase whose one method switches the treatment tab to
 * Diagnosis and then returns the base class's ChargeItem list.
 */
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.Treatment
{
    public sealed class ProcessTestTreatmentInterface : TreatmentBase
    {
        static ProcessTestTreatmentInterface _processTestTreatmentInterface;
        /// <summary>
        /// The first call creates the instance and later calls return the same one.
        /// </summary>
        public static ProcessTestTreatmentInterface GetProcessTestTreatmentInterface()
        {
            return _processTestTreatmentInterface ?? (_processTestTreatmentInterface = new ProcessTestTreatmentInterface());
        }

        /// <summary>
        /// The private constructor forces creation through GetProcessTestTreatmentInterface.
        /// </summary>
        private ProcessTestTreatmentInterface() : base(false, true, true) { }

        public List<BsItem> GetWesternMedicineItems()
        {
            // Runs the tab change first, so ChargeItem is read after the base class has handled
            // the switch to Diagnosis.
            TreatmentTabIndexChanged(EnumTreatmentTabIndex.Diagnosis);
            return ChargeItem;
        }
    }
}
