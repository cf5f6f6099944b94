/*
 * Shows a modal list of BsPatient records and returns the confirmed one, or null. SelectShow seeds
 * the static SelectedItem with the list's first entry and hands the list to the ItemsSouce
 * dependency property for the view. It returns SelectedItem only when the dialog ends with
 * DialogResult true. Enter, double-click and OK confirm, and Back cancels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Utilities;

namespace AlneDor.Client.Base.BaseForm
{
    public partial class FrmSelectPatient : Window
    {

        /// <summary>
        /// Static, so the value is shared by every instance and stays set between calls; SelectShow
        /// overwrites it at the start of each call.
        /// </summary>
        private static BsPatient _selectedItem;

        /// <summary>
        /// ç§æœ‰çš„æž„é€ å‡½æ•°
        /// </summary>
        private FrmSelectPatient()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// æ˜¾ç¤ºå¯¹è¯æ¡†
        /// </summary>
        /// <returns></returns>
        public static BsPatient SelectShow(List<BsPatient> LstBsPatient)
        {
            // An empty list leaves SelectedItem null, so confirming the dialog returns null.
            SelectedItem = LstBsPatient.FirstOrDefault();
            BsPatient P = null;
            FrmSelectPatient frm = new FrmSelectPatient();
            if (Application.Current.MainWindow != null)
            {
                // The list reaches the window only when a main window exists; otherwise this code
                // sets no items source.
                frm.ItemsSouce = LstBsPatient;
                frm.Owner = Application.Current.MainWindow;
                frm.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            bool? flag = frm.ShowDialog();
            if (flag.GetValueOrDefault() && flag.HasValue)
            {
                P = SelectedItem;
            }

            return P;
        }

        private void Init()
        {
            // Using the window itself as DataContext lets the view bind to ItemsSouce and
            // SelectedItem.
            this.DataContext = this;
        }

        /// <summary>
        /// æ•°æ®æº
        /// </summary>
        public System.Collections.IEnumerable ItemsSouce
        {
            get
            {
                return (System.Collections.IEnumerable)this.GetValue(ItemsSouceProperty);
            }
            set
            {
                this.SetValue(ItemsSouceProperty, value);
            }
        }
        /// <summary>
        /// Registered under the name "ItemsSouce", so bindings must use that exact spelling.
        /// </summary>
        public static readonly DependencyProperty ItemsSouceProperty =
            DependencyProperty.Register("ItemsSouce", typeof(System.Collections.IEnumerable), typeof(FrmSelectPatient));


        /// <summary>
        /// è¿”å›žé€‰ä¸­æ‚£è€…ä¿¡æ¯
        /// </summary>
        public static BsPatient SelectedItem { get => _selectedItem; set => _selectedItem = value; }

        /// <summary>
        /// è¿”å›žæŒ‰é’®äº‹ä»¶
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {

            this.DialogResult = false;
        }

        /// <summary>
        /// ç¡®å®šæŒ‰é’®äº‹ä»¶
        /// </summary>
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// åŒå‡»é€‰ä¸­æ‚£è€…äº‹ä»¶
        /// </summary>
        private void dgSelectPatient_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            dgSelectPatient.SelectedIndex = 0;
            dgSelectPatient.Focus();
        }

        /// <summary>
        /// åˆ—è¡¨ä¸Šä¸‹é”®é€‰æ‹©æ‚£è€…äº‹ä»¶
        /// </summary>
        private void uControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // Moves one row at a time within bounds: Down stops at the last index and Up stops
                // at 0. Navigation runs on key-up because the grid's PreviewKeyDown handles every
                // key.
                if (dgSelectPatient.Items.Count - 1 > dgSelectPatient.SelectedIndex)
                {
                    dgSelectPatient.SelectedIndex += 1;
                    dgSelectPatient.ScrollIntoView(dgSelectPatient.SelectedItem, null);
                }
            }
            else if (e.Key == Key.Up)
            {
                if (dgSelectPatient.SelectedIndex > 0)
                {
                    dgSelectPatient.SelectedIndex -= 1;
                    dgSelectPatient.ScrollIntoView(dgSelectPatient.SelectedItem, null);
                }
            }
            
        }

        private void uControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void dgSelectPatient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key handled, so the grid's own key handling is suppressed; only Return
            // acts here, by confirming the dialog.
            if (e.Key == Key.Return) DialogResult = true;
            e.Handled = true;
        }
    }
}
