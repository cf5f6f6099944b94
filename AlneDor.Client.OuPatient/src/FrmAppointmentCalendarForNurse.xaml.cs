/*
 * Code-behind for the nurse's appointment calendar screen. It binds to the same ViewModelManager
 * calendar view model as the other calendar screen and re-runs the view model's load command each
 * time it becomes visible again. It forwards double-clicked grid rows to the view model and
 * removes itself from its parent Panel on back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 护士预约日历
    /// </summary>
    public partial class FrmAppointmentCalendarForNurse : UserControl
    {
        private FrmAppointmentCalendarViewModel _dataContext = null;
        public FrmAppointmentCalendarForNurse()
        {
            InitializeComponent();
            _dataContext = ViewModelManager.Instance.FrmAppointmentCalendarViewModel;
            this.DataContext = _dataContext;
            // The other calendar screen shares the view model, so the screen shown again takes it back.
            IsVisibleChanged += (s, e) => { if (IsVisible && IsLoaded) _dataContext.ControlLoadedCommand.Execute(this); };
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void OnMouseDoubleClick(object sender, EventArgs args)
        {
            var row = sender as System.Windows.Controls.DataGridRow;
            // Rows not selected at the moment of the double-click are ignored; the command
            // receives the row's bound item.
            if (row != null && row.IsSelected)
            {
                _dataContext.DataGridMouseDoubleClickCommand.Execute(row.DataContext);
            }
        }
    }
}
