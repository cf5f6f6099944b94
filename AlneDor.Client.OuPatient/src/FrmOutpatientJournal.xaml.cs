/*
 * A user control whose back click takes it out of its parent Panel's children, leaving it in place
 * under any other kind of parent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmOutpatientJournal : UserControl
    {
        public FrmOutpatientJournal()
        {
            InitializeComponent();
        }
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
