/*
 * A user control that removes itself from its parent's children when its back border gets any
 * mouse button press.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmOnlineConversation : UserControl
    {
        public FrmOnlineConversation()
        {
            InitializeComponent();
        }
        private void BorderBack_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Removal works only under a Panel parent; under any other kind of parent the press
            // has no effect.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
