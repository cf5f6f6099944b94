/*
 * Changes the password through the shared FrmChangePasswordViewModel and warns about Caps Lock on
 * the three password boxes. The constructor and each KeyDown read the Caps Lock state. When it is
 * on, they create one ToolTip for all three boxes, or open and pin the existing one for the
 * focused box. When it is off, they close the tip if the key was Caps Lock and detach it; Unloaded
 * closes it too.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance; 
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.SystemMaintenance
{
    public partial class FrmChangePassword : UserControl
    {
        public FrmChangePassword() 
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmChangePasswordViewModel;
            // Reads the current Caps Lock toggle state at construction, so the warning shows at
            // once if it is already on.
            if (System.Console.CapsLock)
            {
                // All three boxes get and lose the tooltip together, so checking txtOldPwd stands
                // for all of them.
                if (txtOldPwd.ToolTip == null)
                {
                    ToolTip tip = new ToolTip();
                    tip.Content = "大写锁定已打开";
                    tip.IsOpen = true;
                    // PlacementMode.Mouse places the tip at the pointer, not beside any one box.
                    tip.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                    txtOldPwd.ToolTip = tip;
                    txtNewPwd.ToolTip = tip;
                    txtConfirmPwd.ToolTip = tip;
                }
                else
                {
                    // The three casts refer to the same ToolTip object, so whichever box is
                    // focused, the one shared tip opens; setting StaysOpen to true keeps it from
                    // closing when the user clicks elsewhere.
                    if(txtOldPwd.IsFocused)
                    {
                        (txtOldPwd.ToolTip as ToolTip).IsOpen = true;
                        (txtOldPwd.ToolTip as ToolTip).StaysOpen = true;
                    }                    
                    if (txtNewPwd.IsFocused)
                    {
                        (txtNewPwd.ToolTip as ToolTip).IsOpen = true;
                        (txtNewPwd.ToolTip as ToolTip).StaysOpen = true;
                    }                    
                    if (txtConfirmPwd.IsFocused)
                    {
                        (txtConfirmPwd.ToolTip as ToolTip).IsOpen = true;
                        (txtConfirmPwd.ToolTip as ToolTip).StaysOpen = true;
                    }
                }
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            } 
        }

        /// <summary>
        /// Runs on every key press, so typing with Caps Lock on keeps reopening the shared tip for
        /// the focused box.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (System.Console.CapsLock)
            {
                if (txtOldPwd.ToolTip == null)
                {
                    ToolTip tip = new ToolTip();
                    tip.Content = "大写锁定已打开";
                    tip.IsOpen = true;
                    tip.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                    txtOldPwd.ToolTip = tip;
                    txtNewPwd.ToolTip = tip;
                    txtConfirmPwd.ToolTip = tip;
                }
                else
                {
                    if (txtOldPwd.IsFocused)
                    {
                        (txtOldPwd.ToolTip as ToolTip).IsOpen = true;
                        (txtOldPwd.ToolTip as ToolTip).StaysOpen = true;
                    }
                    if (txtNewPwd.IsFocused)
                    {
                        (txtNewPwd.ToolTip as ToolTip).IsOpen = true;
                        (txtNewPwd.ToolTip as ToolTip).StaysOpen = true;
                    }
                    if (txtConfirmPwd.IsFocused)
                    {
                        (txtConfirmPwd.ToolTip as ToolTip).IsOpen = true;
                        (txtConfirmPwd.ToolTip as ToolTip).StaysOpen = true;
                    }
                }
            }
            else
            {
                // The tip is closed explicitly only when the pressed key is Caps Lock; for any
                // other key the tooltips are just set to null.
                if (e.Key == Key.Capital && txtOldPwd.ToolTip != null)
                {
                    (txtOldPwd.ToolTip as ToolTip).IsOpen = false;
                    (txtNewPwd.ToolTip as ToolTip).IsOpen = false;
                    (txtConfirmPwd.ToolTip as ToolTip).IsOpen = false;
                }
                // With the properties cleared, the next time Caps Lock is on a new ToolTip is
                // built in the null branch.
                txtOldPwd.ToolTip = null;
                txtNewPwd.ToolTip = null;
                txtConfirmPwd.ToolTip = null;
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closes the shared tip when the control leaves the tree, since it may have been
            // opened with StaysOpen set.
            if (txtOldPwd.ToolTip != null)
            {
                (txtOldPwd.ToolTip as ToolTip).IsOpen = false;
                (txtNewPwd.ToolTip as ToolTip).IsOpen = false;
                (txtConfirmPwd.ToolTip as ToolTip).IsOpen = false;
            }
        }

    }
}
