/*
 * A schedule panel whose calendar highlights the days of the shown month that have affairs in the
 * shared view model. Each day cell's ContentPresenter reports itself when loaded and is collected
 * in a list. Once 42 cells are present, and again whenever the displayed month changes, the list
 * is walked in grid order. Cells from the first "1" up to the next "1" count as the current month.
 * Each such day is parsed into a date and coloured, and every other cell turns white.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Media;
using System.Windows.Threading;
using AlneDor.Model;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 我的日程
    /// </summary>
    public partial class FrmMyAffairs : UserControl
    {
        #region 构造函数
        
        /// <summary>
        /// Kept so the per-day colouring can search the affairs list without casting DataContext.
        /// </summary>
        FrmMyAffairsViewModel vm;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmMyAffairs()
        {
            InitializeComponent();

            this.DataContext = vm = ViewModelManager.Instance.FrmMyAffairsViewModel;
        }
        #endregion
        #region 事件
        

        private void BorderBack_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }


        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
        }

        #endregion


        /// <summary>
        /// Holds the calendar's day-cell presenters in load order, which is the grid order the walk
        /// below depends on.
        /// </summary>
        private List<ContentPresenter> lstContentPresenter = new List<ContentPresenter>();

        private void CalendarDayButton_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is ContentPresenter)
            {
                ContentPresenter c = (ContentPresenter)sender;
                lstContentPresenter.Add(c);

                // The month view holds 42 cells (six weeks of seven days), so colouring waits for
                // the last one; a count that passes 42 does not trigger it again.
                if (lstContentPresenter.Count == 42)//只当所有42个都ok才触发
                    FalshAffDayButtonsColor(lstContentPresenter, calendar1.DisplayDate, Brushes.LightSkyBlue);
            }

        }

        private void calendar1_DisplayDateChanged(object sender, CalendarDateChangedEventArgs e)
        {
            //上一个月与下一个月的时间不会变
            if (lstContentPresenter.Count > 0)
            {

                // The cells stay the same when the month changes and only their day numbers
                // change, so the collected list is recoloured for the new DisplayDate.
                FalshAffDayButtonsColor(lstContentPresenter, calendar1.DisplayDate, Brushes.LightSkyBlue);
            }
        }

        private void FalshAffDayButtonsColor(List<ContentPresenter> contentPresenters, DateTime displayDate, Brush dayColor)
        {
            bool bReady = false;
            // Example: a 30-day month starting on the fourth column has three leading days of the
            // previous month (never "1"), then 1..30, then the next month's 1..9; bReady turns on
            // at cell 4 and off at cell 34, so only cells 4–33 are coloured.
            foreach (ContentPresenter content in contentPresenters)
            {
                if (bReady)
                {
                    if (content.Content.ToString() == "1")
                        bReady = false;
                }
                else
                {
                    if (content.Content.ToString() == "1")
                        bReady = true;
                }
                // Cells outside the current month, including the second "1", are reset to white so
                // an earlier month's highlights do not linger.
                if (bReady)
                    FalshAffDayButtonColor(content, displayDate, dayColor);
                else if (content.TemplatedParent is CalendarDayButton)
                    ((CalendarDayButton)content.TemplatedParent).Background = Brushes.White;
            }
        }

        private void FalshAffDayButtonColor(ContentPresenter dayContent, DateTime displayDate, Brush dayColor)
        {
            if (dayContent.TemplatedParent is CalendarDayButton)
            {
                CalendarDayButton c = (CalendarDayButton)dayContent.TemplatedParent;
                DateTime dtTemp;
                // The date is built from the displayed year and month plus the cell's day text,
                // e.g. "2024-3-15"; if the text does not parse, the cell keeps its current
                // background.
                if (DateTime.TryParse(string.Format("{0}-{1}-{2}", displayDate.Year, displayDate.Month, dayContent.Content), out dtTemp))
                {
                    // Today always gets grey, even when it has affairs.
                    if (dtTemp.Date != DateTime.Now.Date)
                    {
                        // Only the date part is compared, so an affair at any time of that day
                        // highlights it.
                        if (vm.LstAff.Find(t => t.AffairTime.Date == dtTemp.Date) != null)
                        {
                            c.Background = dayColor;
                        }
                        else
                        {
                            c.Background = Brushes.White;
                        }
                    }
                    else
                    {
                        c.Background = Brushes.LightSlateGray; //将当天背景变灰
                    }
                }
            }
        }
    }
}
