/*
 * A user control bound to the shared inspection view model from the view model manager. Its text
 * box handler lets only ASCII letters and digits stay in the box, and its back button takes the
 * control off its parent panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmTotalInspection : UserControl
    {
        private FrmWorkSheetViewModel vm;

        public FrmTotalInspection()
        {
            InitializeComponent();
            this.DataContext = AlneDor.ViewModel.Treatment.ViewModelManager.Instance.FrmTotalInspectionViewModel;
        }


        #region 事件

        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
            System.Windows.Controls.TextChange[] myarr =
                new System.Windows.Controls.TextChange[e.Changes.Count];
            e.Changes.CopyTo(myarr, 0);
            // Only the first change in the event is examined. Its offset marks where the inserted
            // run starts, so that exact run can be cut out again.
            int myoffset = myarr[0].Offset;

            if (myarr[0].AddedLength > 0)
            {
                // The whole text is tested, not just the new characters, and the entire inserted
                // run is removed on failure. For example, pasting "a!b" at offset 2 into "xy"
                // gives "xya!b", which fails, and Remove(2, 3) restores "xy" with the caret at 2.
                if (!Regex.IsMatch(tb.Text, @"^[0-9a-zA-Z]*$"))   //判断文本框中是否有除数字和字母外的其他字符串
                {
                    tb.Text = tb.Text.Remove(myoffset, myarr[0].AddedLength);
                    tb.Select(myoffset, 0);
                }
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The control only detaches itself when hosted directly in a Panel; under any other
            // parent the click does nothing.
            if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }
        #endregion


    }
}
