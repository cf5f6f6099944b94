/*
 * Draws quality-control test results from the view model on a DynamicDataDisplay chart and fills a
 * ReportViewer with a local report, both at the view model's request through callbacks wired in
 * the constructor. ShowQCDetection keeps state between calls: the drawn series, an overlay count,
 * the standard ids shown and the search dates. From that state it decides whether to overlay a new
 * result series on the current chart, clear the chart, or redraw it through NewCurve. NewCurve
 * draws one baseline series with flat reference lines for the average and plus and minus one to
 * three standard deviations. It then resets the state so later calls can add up to four overlays.
 * A back button removes the control from its parent panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;
using System.Windows.Media;
using System.Collections;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;
using Microsoft.Reporting.WinForms;
using DataSource = Microsoft.Research.DynamicDataDisplay.DataSources.CompositeDataSource;

using AlneDor.Reports;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 质控检验
    /// </summary>
    public partial class FrmQualityControl : UserControl
    {
        /// <summary>
        /// Result series on the chart, each with its marker graph: the baseline from NewCurve
        /// first, then overlays. It stays null until the first NewCurve, which tells
        /// ShowQCDetection that nothing has been drawn yet.
        /// </summary>
        private List<LineAndMarker<MarkerPointsGraph>> linelist = null;
        /// <summary>
        /// Counts overlays added since the last NewCurve, from 0 to 4, and picks the colour of the
        /// next one.
        /// </summary>
        private int linese = 0;//选择几条线
        private FrmQualityControlViewModel vm;
        /// <summary>
        /// True once the chart has been cleared; it sends the next call to the redraw branch, and
        /// NewCurve sets it back to false.
        /// </summary>
        private bool IsShow = false;//是否刷新线条
        /// <summary>
        /// Search range the current chart was drawn for; only the date parts are compared.
        /// </summary>
        private DateTime StrdateTime;
        private DateTime EnddateTime;
        /// <summary>
        /// QCstandId values of the series on the chart; a repeat forces a full redraw.
        /// </summary>
        private List<int> Num = new List<int>();
        /// <summary>
        /// Reference lines added by NewCurve, seven per call, kept so they can be taken off the
        /// plotter.
        /// </summary>
        private List<LineGraph> LineGraph = new List<LineGraph>();
        /// <summary>
        /// Rows sorted by OpenTime; the first row's TjItemId decides whether a new query is for the
        /// same item.
        /// </summary>
        private List<uspQCDetection> LstQCDetection = new List<uspQCDetection>();
        public FrmQualityControl()
        {
            InitializeComponent();
            // The view model comes from ViewModelManager.Instance and is also the binding source
            // for the XAML.
            this.DataContext = vm = ViewModelManager.Instance.FrmQualityControlViewModel;
            // Plain assignment replaces any callbacks set earlier on the same view model, so only
            // the most recently constructed control is reached through them.
            vm.ShowQCDetection = ShowQCDetection;
            vm.ReportShow = ShowReportViewer;
        }

        /// <summary>
        /// The report file comes from ReportHelper under the name QCDetectionReport. Every data
        /// source in dataSourse is added in list order and the parameters are set before
        /// RefreshReport renders at 100 percent in print layout.
        /// </summary>
        private void ShowReportViewer(int index, List<ReportDataSource> dataSourse, List<ReportParameter> reportParameters, IEnumerable detailDataSource)
        {
            // Reset returns the viewer to a blank local report, so data sources added by an
            // earlier call do not pile up with the ones added below.
            reportViewer.Reset();
            reportViewer.LocalReport.ReportPath = AlneDor.Reports.ReportHelper.GetReportFilePath("QCDetectionReport");

            foreach (ReportDataSource rds in dataSourse)
            {
                reportViewer.LocalReport.DataSources.Add(rds);
            }
            reportViewer.LocalReport.SetParameters(reportParameters);
            reportViewer.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            reportViewer.ZoomMode = ZoomMode.Percent;
            reportViewer.ZoomPercent = 100;
            reportViewer.RefreshReport();
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // Only a Panel parent is handled; under any other parent the click does nothing and
            // the control stays in place.
            if (this.Parent is Panel)
                    (this.Parent as Panel).Children.Remove(this);
           
        }
    
        /// <summary>
        /// Called by the view model after a query to compare the new rows in vm.ListuspQCDetection
        /// with the state from the last draw. The same item, the same search dates and a standard
        /// not yet shown add one overlay series. Anything else clears the chart and, when rows came
        /// back, redraws it with the new rows as baseline.
        /// </summary>
        private void ShowQCDetection()
        {
            // The first call, and any call after the chart was cleared (IsShow true), takes the
            // last branch and, when the query returned rows, redraws from scratch through NewCurve.
            if (linelist != null && !IsShow)
            {
                // If either list is empty, control lands in the final else, which clears the chart
                // without drawing, so a query with no rows leaves the chart blank.
                if (LstQCDetection.Count > 0 && vm.ListuspQCDetection.Count > 0)
                {
                    // Only the first row of each list is compared. A different TjItemId means the
                    // reference lines no longer fit, so the whole chart is redrawn.
                    if (LstQCDetection[0].TjItemId == vm.ListuspQCDetection[0].TjItemId)
                    {
                        // Dates are compared without time of day, so searches from 08:00 and 14:00
                        // on the same day count as the same range. Every overlay branch also
                        // requires QCstandId to be absent from Num, so asking again for a standard
                        // already shown, the baseline included, falls to the redraw branch.
                        if (linese == 0 && !Num.Contains(vm.QCstandId) && StrdateTime.Date == vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // This first overlay sorts into a local list and leaves LstQCDetection
                            // holding the baseline rows.
                            List<uspQCDetection> LstShowLine1 = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x1 = new int[LstShowLine1.Count];
                            int[] y1 = new int[LstShowLine1.Count];
                            // x is the 1-based position after sorting by OpenTime, not the time
                            // itself. Rows opened at 10:00, 08:00 and 09:00 get x 3, 1 and 2, so
                            // points are evenly spaced whatever the gaps in time.
                            for (int i = 0; i < LstShowLine1.Count; i++)
                            {
                                x1[i] = i + 1;
                                // int.Parse accepts only integer text; a result such as "12.5"
                                // throws FormatException and nothing is drawn for this call.
                                y1[i] = int.Parse(LstShowLine1[i].TjResult);
                            }
                            var xDataSource1 = new EnumerableDataSource<int>(x1);
                            xDataSource1.SetXMapping(x => x);
                            var yDataSource1 = new EnumerableDataSource<int>(y1);
                            yDataSource1.SetYMapping(y => y);
                            DataSource dataSource = new DataSource(xDataSource1, yDataSource1);
                            // Drawn in green with round markers and labelled with the standard's
                            // name. It keeps its own x range, so a series with more rows than the
                            // baseline runs past the reference lines.
                            linelist.Add(plotter.AddLineGraph(dataSource, new Pen(Brushes.Green, 2), new CirclePointMarker { Size = 10.0, Fill = Brushes.Green }, new PenDescription(vm.QCstandName)));
                            // FitToView rescales both axes so the new series and all earlier lines
                            // stay in view.
                            plotter.Viewport.FitToView();

                            // linese 1 sends the next new standard to the gray branch; the stored
                            // id and dates are what the next call compares against.
                            linese = 1;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }
                        else if (linese == 1 && !Num.Contains(vm.QCstandId) && StrdateTime.Date == vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // Second overlay, drawn in gray. Unlike the green branch it stores its
                            // sorted rows in LstQCDetection, so the next TjItemId check compares
                            // against them.
                            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x1 = new int[LstQCDetection.Count];
                            int[] y1 = new int[LstQCDetection.Count];
                            for (int i = 0; i < LstQCDetection.Count; i++)
                            {
                                x1[i] = i + 1;
                                y1[i] = int.Parse(LstQCDetection[i].TjResult);
                            }
                            var xDataSource1 = new EnumerableDataSource<int>(x1);
                            xDataSource1.SetXMapping(x => x);
                            var yDataSource1 = new EnumerableDataSource<int>(y1);
                            yDataSource1.SetYMapping(y => y);
                            DataSource dataSource = new DataSource(xDataSource1, yDataSource1);
                            linelist.Add(plotter.AddLineGraph(dataSource, new Pen(Brushes.Gray, 2), new CirclePointMarker { Size = 10.0, Fill = Brushes.Gray }, new PenDescription(vm.QCstandName)));
                            plotter.Viewport.FitToView();
                            // linese 2 sends the next new standard to the blue branch.
                            linese = 2;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }
                        else if (linese == 2 && !Num.Contains(vm.QCstandId) && StrdateTime.Date == vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // Third overlay, drawn in blue.
                            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x1 = new int[LstQCDetection.Count];
                            int[] y1 = new int[LstQCDetection.Count];
                            for (int i = 0; i < LstQCDetection.Count; i++)
                            {
                                x1[i] = i + 1;
                                y1[i] = int.Parse(LstQCDetection[i].TjResult);
                            }
                            var xDataSource1 = new EnumerableDataSource<int>(x1);
                            xDataSource1.SetXMapping(x => x);
                            var yDataSource1 = new EnumerableDataSource<int>(y1);
                            yDataSource1.SetYMapping(y => y);
                            DataSource dataSource = new DataSource(xDataSource1, yDataSource1);
                            linelist.Add(plotter.AddLineGraph(dataSource, new Pen(Brushes.Blue, 2), new CirclePointMarker { Size = 10.0, Fill = Brushes.Blue }, new PenDescription(vm.QCstandName)));
                            plotter.Viewport.FitToView();
                            // linese 3 sends the next new standard to the red branch.
                            linese = 3;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }
                        else if (linese == 3 && !Num.Contains(vm.QCstandId) && StrdateTime.Date == vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // Fourth and last overlay, drawn in red. Once linese is 4 no overlay
                            // branch matches, so a fifth standard triggers a full redraw with it
                            // as the new baseline.
                            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x1 = new int[LstQCDetection.Count];
                            int[] y1 = new int[LstQCDetection.Count];
                            for (int i = 0; i < LstQCDetection.Count; i++)
                            {
                                x1[i] = i + 1;
                                y1[i] = int.Parse(LstQCDetection[i].TjResult);
                            }
                            var xDataSource1 = new EnumerableDataSource<int>(x1);
                            xDataSource1.SetXMapping(x => x);
                            var yDataSource1 = new EnumerableDataSource<int>(y1);
                            yDataSource1.SetYMapping(y => y);
                            DataSource dataSource = new DataSource(xDataSource1, yDataSource1);
                            linelist.Add(plotter.AddLineGraph(dataSource, new Pen(Brushes.Red, 2), new CirclePointMarker { Size = 10.0, Fill = Brushes.Red }, new PenDescription(vm.QCstandName)));
                            plotter.Viewport.FitToView();
                            linese = 4;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }
                        else
                        {
                            // Reached for a changed search date, a standard already shown, or a
                            // fifth standard. Each result series is taken off the plotter, line
                            // and markers separately, and its line gets an empty data source.
                            if (linelist.Count > 0)
                            {
                                foreach (LineAndMarker<MarkerPointsGraph> l in linelist)
                                {
                                    plotter.Children.Remove(l.LineGraph);
                                    plotter.Children.Remove(l.MarkerGraph);
                                    l.LineGraph.DataSource = new ObservableDataSource<Point>();
                                }
                            }
                            // The reference lines from every earlier NewCurve are removed too, so
                            // only the new baseline's lines will be shown.
                            if (LineGraph.Count > 0)
                            {

                                foreach (LineGraph l in LineGraph)
                                {
                                    plotter.Children.Remove(l);
                                }
                            }
                            // Num gets a fresh list so that NewCurve records only the new baseline
                            // standard; NewCurve then sets IsShow back to false.
                            IsShow = true;
                            linese = 0;
                            Num = new List<int>();
                            NewCurve();
                        }
                    }
                    else
                    {
                        // A different item gets the same clearing, then a full redraw for that
                        // item.
                        if (linelist.Count > 0)
                        {
                            foreach (LineAndMarker<MarkerPointsGraph> l in linelist)
                            {
                                plotter.Children.Remove(l.LineGraph);
                                plotter.Children.Remove(l.MarkerGraph);
                                l.LineGraph.DataSource = new ObservableDataSource<Point>();
                            }
                        }
                        if (LineGraph.Count > 0)
                        {
                            foreach (LineGraph l in LineGraph)
                            {
                                plotter.Children.Remove(l);
                            }
                        }
                        IsShow = true;
                        linese = 0;
                        Num = new List<int>();
                        NewCurve();
                    }
                }
                else
                {
                    // With no rows to draw, the chart is cleared but NewCurve is skipped, since it
                    // needs at least one row. IsShow stays true, so the next call that returns
                    // rows goes straight to the redraw branch.
                    if (linelist.Count > 0)
                    {
                        foreach (LineAndMarker<MarkerPointsGraph> l in linelist)
                        {
                            plotter.Children.Remove(l.LineGraph);
                            plotter.Children.Remove(l.MarkerGraph);
                            l.LineGraph.DataSource = new ObservableDataSource<Point>();
                        }
                    }
                    if (LineGraph.Count > 0)
                    {
                        foreach (LineGraph l in LineGraph)
                        {
                            plotter.Children.Remove(l);
                        }
                    }
                    IsShow = true;
                    linese = 0;
                    Num = new List<int>();
                    IsShow = true;
                }

            }
            else if (vm.ListuspQCDetection.Count > 0)
            {
                // NewCurve indexes row 0, so it is reached only when the query returned rows; an
                // empty result on a fresh or cleared chart draws nothing.
                NewCurve();
            }
        }

        /// <summary>
        /// Draws a fresh chart from vm.ListuspQCDetection and resets the overlay state. It needs at
        /// least one row or indexing row 0 throws; every caller checks the count first.
        /// </summary>
        private void NewCurve()
        {
            // Sorting by OpenTime fixes the x order, and the sorted rows are kept for the TjItemId
            // comparison in later calls.
            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
            int[] x1 = new int[LstQCDetection.Count];
            int[] y1 = new int[LstQCDetection.Count];
            // Each reference value comes from the first sorted row and is repeated once per row,
            // giving a flat line over the results' x range. With 5 rows and Theaverage 100, avg is
            // {100,100,100,100,100}, drawn at x 1 to 5; other rows' values are not read.
            double[] z1 = Enumerable.Repeat(LstQCDetection[0].QCstandardadd1, LstQCDetection.Count).ToArray();
            double[] z2 = Enumerable.Repeat(LstQCDetection[0].QCstandardadd2, LstQCDetection.Count).ToArray();
            double[] z3 = Enumerable.Repeat(LstQCDetection[0].QCstandardadd3, LstQCDetection.Count).ToArray();

            double[] e1 = Enumerable.Repeat(LstQCDetection[0].QCstandardremove1, LstQCDetection.Count).ToArray();
            double[] e2 = Enumerable.Repeat(LstQCDetection[0].QCstandardremove2, LstQCDetection.Count).ToArray();
            double[] e3 = Enumerable.Repeat(LstQCDetection[0].QCstandardremove3, LstQCDetection.Count).ToArray();
            double[] avg = Enumerable.Repeat(LstQCDetection[0].Theaverage, LstQCDetection.Count).ToArray();

            for (int i = 0; i < LstQCDetection.Count; i++)
            {
                x1[i] = i + 1;
                y1[i] = int.Parse(LstQCDetection[i].TjResult);
            }

            var xDataSource1 = new EnumerableDataSource<int>(x1);
            xDataSource1.SetXMapping(x => x);
            var yDataSource1 = new EnumerableDataSource<int>(y1);
            yDataSource1.SetYMapping(y => y);

            // The double arrays are read by the y mapping, so every line shares xDataSource1 and
            // spans the same x range as the results.
            var zDataSource1 = new EnumerableDataSource<double>(z1);
            zDataSource1.SetYMapping(y => y);
            var zDataSource2 = new EnumerableDataSource<double>(z2);
            zDataSource2.SetYMapping(y => y);
            var zDataSource3 = new EnumerableDataSource<double>(z3);
            zDataSource3.SetYMapping(y => y);

            var eDataSource1 = new EnumerableDataSource<double>(e1);
            eDataSource1.SetYMapping(y => y);
            var eDataSource2 = new EnumerableDataSource<double>(e2);
            eDataSource2.SetYMapping(y => y);
            var eDataSource3 = new EnumerableDataSource<double>(e3);
            eDataSource3.SetYMapping(y => y);

            var avgDataSource1 = new EnumerableDataSource<double>(avg);
            avgDataSource1.SetYMapping(y => y);

            DataSource dataSource = new DataSource(xDataSource1, yDataSource1);
            DataSource dataSourcez1 = new DataSource(xDataSource1, zDataSource1);
            DataSource dataSourcez2 = new DataSource(xDataSource1, zDataSource2);
            DataSource dataSourcez3 = new DataSource(xDataSource1, zDataSource3);
            DataSource dataSourcee1 = new DataSource(xDataSource1, eDataSource1);
            DataSource dataSourcee2 = new DataSource(xDataSource1, eDataSource2);
            DataSource dataSourcee3 = new DataSource(xDataSource1, eDataSource3);
            DataSource dataSourceavg1 = new DataSource(xDataSource1, avgDataSource1);

            // Reference lines have no markers: plus and minus one are green, two yellow, three red
            // and the average black, each labelled in the legend.
            LineGraph.Add(plotter.AddLineGraph(dataSourcez1, Colors.Green, 2, "标准偏差+1"));
            LineGraph.Add(plotter.AddLineGraph(dataSourcez2, Colors.Yellow, 2, "标准偏差+2"));
            LineGraph.Add(plotter.AddLineGraph(dataSourcez3, Colors.Red, 2, "标准偏差+3"));
            LineGraph.Add(plotter.AddLineGraph(dataSourcee1, Colors.Green, 2, "标准偏差-1"));
            LineGraph.Add(plotter.AddLineGraph(dataSourcee2, Colors.Yellow, 2, "标准偏差-2"));
            LineGraph.Add(plotter.AddLineGraph(dataSourcee3, Colors.Red, 2, "标准偏差-3"));
            // Each reference line is kept in LineGraph so a later clear can take it off the
            // plotter.
            LineGraph.Add(plotter.AddLineGraph(dataSourceavg1, Colors.Black, 2, "平均值"));

            // A new list replaces the old one, so the black baseline series sits at index 0 and
            // later overlays follow it.
            linelist = new List<LineAndMarker<MarkerPointsGraph>>();
            linelist.Add(plotter.AddLineGraph(dataSource, new Pen(Brushes.Black, 2), new CirclePointMarker { Size = 10.0, Fill = Brushes.Black }, new PenDescription(vm.QCstandName)));
            plotter.Viewport.FitToView();

            // Recording the search dates and the baseline's QCstandId sets what ShowQCDetection
            // compares against. linese 0 lets the next new standard become the green overlay, and
            // IsShow false re-enables the overlay checks.
            StrdateTime = vm.SearchSendTime;
            EnddateTime = vm.SearchEndSendTime;
            Num.Add(vm.QCstandId);
            linese = 0;
            IsShow = false;
        }
    }
}
