/*
 * Shows a diagnosis view that removes itself from its host when its button is clicked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Newtonsoft.Json;

namespace AlneDor.Client.OuPatient
{
    public partial class Diagnosis : UserControl
    {
        public Diagnosis()
		{
            InitializeComponent();
		}

        /// <summary>
        /// Removal only happens when the parent is a Panel; under any other parent the click does
        /// nothing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
