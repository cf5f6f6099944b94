/*
 * Record-application view that builds its own ApplyRecordViewModel and gives it two callbacks: one
 * closes this view and one clears the item selector. It sets up the item selector before binding.
 * Key and lost-focus events on the selector go to the control first, then to the view model's
 * command.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    public partial class ApplyRecord : UserControl
    {

        public ApplyRecord()
        {
            InitializeComponent();
            ApplyRecordViewModel viewmodel = new ApplyRecordViewModel();

            viewmodel.ReturnPrewWindow = ReturnParentWindow;
            viewmodel.ResetItemControl = ResetItemControl;
            viewmodel.InitItemControl(this.ubsItemId);
            this.DataContext = viewmodel;
        }

        /// <summary>
        /// Once an item has been chosen but IsEnter is false, focus returns to the selector's text
        /// box.
        /// </summary>
        private void ubsItemId_KeyDownEvent(object sender, EventArgs e)
        {
            if (this.ubsItemId.SelectBsItemInfo != null)
            {
                if (this.ubsItemId.IsEnter == false)
                {
                    this.ubsItemId.TextFocus();
                } 
            }
        }

        private void ubsItemId_LostFocus(object sender, RoutedEventArgs e)
        {
            // The selector refreshes its text before the command runs, and the command gets the
            // selector and the event args wrapped together.
            this.ubsItemId.TextChanged();
            (DataContext as ApplyRecordViewModel).BsItemControlLostFocusCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = ubsItemId, EventArgs = e });
        }
   
        private void ResetItemControl()
        {
            this.ubsItemId.ItemID = 0;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// This and Button_Click detach the view only when its parent is a Panel; any other parent
        /// leaves it in place.
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
