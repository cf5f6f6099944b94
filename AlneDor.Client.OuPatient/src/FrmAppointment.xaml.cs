/*
 * A user control with no logic beyond its markup and a back button that removes it from its parent
 * Panel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Forms.Integration;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmAppointment : UserControl
    {
        public FrmAppointment()
        {
            InitializeComponent();
       
        }

        /// <summary>
        /// Nothing happens when the parent is not a Panel.
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        { 
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
