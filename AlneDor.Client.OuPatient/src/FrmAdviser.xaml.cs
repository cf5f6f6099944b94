/*
 * Code-behind for a patient queue view. The constructor binds a new FrmAdviserViewModel as the
 * DataContext, and the combo-box handler uses that same instance. Double-clicking a row of
 * dgPatList reads the row's AdviserStatus, paints the one named element that matches it red and
 * paints the other named elements black. The back button detaches the view from its parent Panel,
 * and a combo-box selection is passed on to the view model's PaceSelectedCommand. The colours are
 * set directly on the elements rather than through bindings, and nothing in this class resets them
 * after a double-click.
 */
#region
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Toolkit;
using AlneDor.Model.Custom;
#endregion

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    ///     患者队列
    /// </summary>
    public partial class FrmAdviser
    {
        /// <summary>
        /// Shared by the XAML bindings, through DataContext, and by cbJD_Selected, which calls a
        /// command on this same object.
        /// </summary>
        FrmAdviserViewModel vm;

        /// <summary>
        /// Each FrmAdviser creates its own view model, so two open instances of this view share no
        /// state through this class.
        /// </summary>
        public FrmAdviser()
        {
            InitializeComponent();
            vm = new FrmAdviserViewModel();
            // Assigning DataContext after InitializeComponent lets the XAML bindings resolve
            // against vm. Replacing vm later without also resetting DataContext would leave the
            // bindings and cbJD_Selected working on different objects.
            this.DataContext = vm;
        }

        /// <summary>
        /// Closes the view by removing it from its hosting Panel's Children. When the parent is
        /// null or not a Panel, for example a ContentControl, the `is` test fails and the click
        /// does nothing.
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        private void dgPatList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem is null when no row is selected, and the as-cast gives null for any row
            // object that is not a uspHisOuPatientQry. In either case the method leaves the
            // colours untouched, so the previous highlight stays.
            var selectModel = this.dgPatList.SelectedItem as uspHisOuPatientQry;
            if (selectModel != null)
            {
                // Every branch writes all sixteen elements, one red and the rest black, so a
                // highlight left by an earlier row is always cleared. For example, a row with
                // AdviserStatus 7 turns bgwc red and turns the other fifteen, including yy1 and
                // dd1, black.
                switch (selectModel.AdviserStatus)
                {
                    // Statuses 1 through 16 map one-to-one, in order, to yy1, dd1, jz1, sf1, fy1,
                    // js1, bgwc, bgwq, bgqq, ycyyfa, yczfa, yyfayjj, zfayjj, yfsjkjcbbg, ysgy and
                    // jkglqd. Adding an element means adding a case for it and also adding it to
                    // the black chain of every other case and the default.
                    case 1:
                        this.yy1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        // The chained assignment creates the brush once, so all fifteen elements
                        // receive the same SolidColorBrush instance. The red brush on the line
                        // above is a separate object.
                        this.dd1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 2:
                        this.dd1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 3:
                        this.jz1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.yy1.Foreground = this.dd1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 4:
                        this.sf1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.yy1.Foreground = this.dd1.Foreground = this.jz1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 5:
                        this.fy1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.yy1.Foreground = this.dd1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 6:
                        this.js1.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.yy1.Foreground = this.dd1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    // From here on the black chain starts with dd1 rather than yy1. The order
                    // inside the chain does not change the result; what matters is which single
                    // element is left out of it.
                    case 7:
                        this.bgwc.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgqq.Foreground = this.bgwq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 8:
                        this.bgwq.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 9:
                        this.bgqq.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 10:
                        this.ycyyfa.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 11:
                        this.yczfa.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 12:
                        this.yyfayjj.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 13:
                        this.zfayjj.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 14:
                        this.yfsjkjcbbg.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 15:
                        this.ysgy.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    case 16:
                        this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                    // Any status outside 1 to 16, such as 0 or 17, paints all sixteen elements
                    // black, so no element stays highlighted.
                    default:
                        this.dd1.Foreground = this.yy1.Foreground = this.jz1.Foreground = this.sf1.Foreground = this.fy1.Foreground = this.js1.Foreground = this.bgwc.Foreground = this.bgwq.Foreground = this.bgqq.Foreground = this.ycyyfa.Foreground = this.yczfa.Foreground = this.yyfayjj.Foreground = this.zfayjj.Foreground = this.yfsjkjcbbg.Foreground = this.ysgy.Foreground = this.jkglqd.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                        break;
                }
            }

        }

        /// <summary>
        /// Passes the ComboBox's current SelectedItem, unchanged and possibly null, to the view
        /// model's PaceSelectedCommand. The handler expects to be attached to a ComboBox, because
        /// sender is cast with as and then used directly.
        /// </summary>
        private void cbJD_Selected(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            vm.PaceSelectedCommand.Execute(comboBox.SelectedItem);
        }
    }
}
