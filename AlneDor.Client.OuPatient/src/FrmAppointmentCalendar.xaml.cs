/*
 * Code-behind for the appointment calendar screen, which forwards user gestures to the calendar
 * view model held by ViewModelManager and also used by the nurse calendar screen. Wheel input on
 * the calendar is re-raised as a bubbling wheel event. Double-clicks on grid rows, day cells and
 * the calendar pass row data or dates to the view model's commands, and the cancel button sends
 * the selected row. The IsCanExe flag is cleared by the back button and by a radio-button
 * double-click, and makes the next double-click from any other sender skip the calendar command
 * once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 预约日历
    /// </summary>
    public partial class FrmAppointmentCalendar : UserControl
    {
        /// <summary>
        /// Starts true; while false, the next non-radio double-click in
        /// ContentControl_OnMouseDoubleClick only sets it back to true instead of running the
        /// calendar command.
        /// </summary>
        private bool IsCanExe = true;
        private FrmAppointmentCalendarViewModel _dataContext = null;
        public FrmAppointmentCalendar()
        {
            InitializeComponent();
            // Each preview wheel turn over wCal raises a MouseWheel event on wCal with the same
            // device, timestamp and delta and wCal as source, so MouseWheel handlers on wCal and
            // its ancestors receive it.
            this.wCal.PreviewMouseWheel += (sender, e) =>
            {
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent = UIElement.MouseWheelEvent,
                    Source = sender,
                };
                wCal.RaiseEvent(eventArg);
            };
            // Taken from ViewModelManager rather than built here; the nurse screen reads the same
            // manager property.
            _dataContext = ViewModelManager.Instance.FrmAppointmentCalendarViewModel;
            this.DataContext = _dataContext;
            // The other calendar screen shares the view model, so the screen shown again takes it back.
            IsVisibleChanged += (s, e) => { if (IsVisible && IsLoaded) _dataContext.ControlLoadedCommand.Execute(this); };
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Cleared here, so if the control is shown again, its first non-radio double-click on
            // the calendar runs no command and only resets the flag.
            IsCanExe = false;
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
             // Passes the grid's current selection, which is null when no row is selected; the
             // view model is read from the manager again rather than from _dataContext.
             ViewModelManager.Instance.FrmAppointmentCalendarViewModel.CancelBookingCommand.Execute(this.dgReturnVisit.SelectedItem);
        }
        private void OnMouseDoubleClick(object sender, EventArgs args)
        {
            var row = sender as System.Windows.Controls.DataGridRow;
            // Only a selected row acts, and its bound item, not the row itself, goes to the
            // command.
            if (row != null && row.IsSelected)
            {
                _dataContext.DataGridMouseDoubleClickCommand.Execute(row.DataContext);
            }
        }

        private void SenButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void WXButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reads a "Date" property by reflection from the clicked TextBlock or Border's
        /// DataContext; the calendar passes on only presses on a day cell, whose context is a DateTime.
        /// </summary>
        private void WCal_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var txt = e.OriginalSource as System.Windows.Controls.TextBlock;
            DateTime dataTime = DateTime.MinValue;
            if (txt == null)
            {
                var border = (e.OriginalSource as Border);
                // A DataContext without a Date property makes GetProperty return null, so the
                // GetValue call throws; the same holds for the TextBlock branch.
                if (border != null)
                    dataTime = Convert.ToDateTime(border.DataContext.GetType().GetProperty("Date").GetValue(border.DataContext, null));
            }
            else
            {
                // The exact type-name check admits a plain TextBlock only; a subclass that passed
                // the cast above leaves the date at MinValue.
                if (txt.GetType().ToString() == "System.Windows.Controls.TextBlock")
                {
                    dataTime = Convert.ToDateTime(txt.DataContext.GetType().GetProperty("Date").GetValue(txt.DataContext, null));
                }
            }
            // MinValue marks that no date was read, for example when the press landed on neither a
            // TextBlock nor a Border, so no command runs.
            if (dataTime > DateTime.MinValue)
            {
                _dataContext.CalendarNewAddPaitentCommand.Execute(dataTime);
            }
        }
        private void WCal_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var txt = e.OriginalSource as System.Windows.Controls.TextBlock;
            if (txt == null)
            {
                var border = (e.OriginalSource as Border);
                if (border != null)
                {
                    DateTime dataTime = Convert.ToDateTime(border.DataContext.GetType().GetProperty("Date").GetValue(border.DataContext, null));
                }
            }
        }
        private void ContentControl_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {            
            // Compared against DateTime.Now.Date, so every time of day today counts; a selected
            // date of tomorrow falls through to the null-argument branch below.
            var txt = sender as AlneDor.Toolkit.WorkCalendar;
            if (txt!=null)
            {
                //today or earlier
                if (txt.SelectedDate <= DateTime.Now.Date)
                    return;
            }
            var txt1 = sender as System.Windows.Controls.RadioButton;
            if (txt1 != null)
            {
                // Clearing the flag makes the next double-click from a non-radio sender skip the
                // command once.
                IsCanExe = false;

                _dataContext.CalendarMouseDoubleClickCommand.Execute(txt1.Tag);
            }
            else
            {
                // Trace: a radio double-click sets false and runs the command with Tag; the next
                // calendar double-click runs nothing and sets true; the one after runs the command
                // with null.
                if (IsCanExe)
                    _dataContext.CalendarMouseDoubleClickCommand.Execute(null);
                if (!IsCanExe)
                {
                    IsCanExe = true;
                }
            }
        }
       
    }
}
