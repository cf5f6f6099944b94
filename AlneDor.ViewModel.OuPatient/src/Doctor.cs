/*
 * Represents a doctor as a serializable Resource, identified by a numeric id held as text, with a
 * selection flag.
 */
using System;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using System.Windows;

namespace AlneDor.ViewModel.OuPatient
{
    [Serializable]
    public class Doctor : AlneDor.Toolkit.Telerik.Windows.Controls.Resource
    {
        private bool _isSeleted;

        public Doctor()
        {
        }

        public Doctor(int id,string name,string diagRoomName,bool isSeleted = false)
        {
            // The id is stored as its string form, so id 12 becomes ResourceName "12".
            this.ResourceName = id.ToString();
            this.DoctorName = name;
            this.DiagRoomName = diagRoomName;
            this.IsSelected = isSeleted;
        }

        /// <summary>
        /// Reads and writes the private field directly and raises no change notification.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSeleted; }
            set { _isSeleted = value; }
        }      
    }
}
