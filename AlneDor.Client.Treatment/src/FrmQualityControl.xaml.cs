/*
 * Plots quality-control results for a test item on a chart and shows a printable report, both
 * through callbacks that the shared view model invokes. The constructor hands ShowQCDetection and
 * ShowReportViewer to the view model, which then calls them. The first load draws a base curve
 * through NewCurve: the results in OpenTime order plus flat lines for the average and for plus or
 * minus one to three deviations. Later loads for the same TjItemId and search days overlay up to
 * four more result series, one per new QCstandId; anything else clears the chart and redraws from
 * scratch. Fields holding the last query's dates, the plotted ids and the overlay count carry this
 * state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base;
using ESFramework;
using AlneDor.ViewModel.Treatment;
using AlneDor.Config;
using Microsoft.Reporting.WinForms;
using AlneDor.Model.Custom;
using AlneDor.Reports;
using AlneDor.Model;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;
using Microsoft.Research.DynamicDataDisplay.Charts.Axes;
using FrmQualityControlViewModel = AlneDor.ViewModel.OuPatient.FrmQualityControlViewModel;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 质控统计界面绑定
    /// </summary>
    public  partial class FrmQualityControl : UserControl
    {
        /// <summary>
        /// Shared view model from ViewModelManager; each chart update reads its ListuspQCDetection,
        /// QCstandId, QCstandName and search dates.
        /// </summary>
        FrmQualityControlViewModel vm;
        /// <summary>
        /// Result series drawn with circle markers: entry 0 is the black base series from NewCurve
        /// and later entries are overlays. It stays null until the first NewCurve, which is how
        /// ShowQCDetection tells a first load from a later one.
        /// </summary>
        List<LineAndMarker<MarkerPointsGraph>> linelist = null;
        /// <summary>
        /// Number of overlays already on top of the base series, 0 to 4; it picks the next overlay
        /// colour, and at 4 it sends the next call to the clear-and-redraw path.
        /// </summary>
        int linese = 0;
        /// <summary>
        /// Set true when the chart is cleared; while true, ShowQCDetection skips the overlay logic
        /// and redraws through NewCurve once the view model has results, and NewCurve sets it back
        /// to false.
        /// </summary>
        bool IsShow = false ;
        /// <summary>
        /// DataContext and both callbacks are wired here, so the view model can drive chart and
        /// report updates through ShowQCDetection and ShowReportViewer.
        /// </summary>
        public FrmQualityControl()
        {
            InitializeComponent();
            DataContext = vm = ViewModelManager.Instance.FrmQualityControlViewModel;
            vm.ShowQCDetection = ShowQCDetection;
            vm.ReportShow = ShowReportViewer;
        }
        /// <summary>
        /// Start and end of the query last plotted; only their date parts are compared, so a new
        /// search on the same days with different times still counts as the same range.
        /// </summary>
        private DateTime StrdateTime;
        private DateTime EnddateTime;
        /// <summary>
        /// QCstandId values already on the chart; a repeated id triggers a full redraw instead of a
        /// duplicate overlay.
        /// </summary>
        private List<int> Num = new List<int>();
        /// <summary>
        /// Flat reference lines added by NewCurve, kept so they can be taken off the plotter when
        /// the chart is cleared.
        /// </summary>
        List<LineGraph> LineGraph=new List<LineGraph>();
        /// <summary>
        /// Sorted results of the last series stored here; its first element's TjItemId is compared
        /// with new data to detect a change of test item.
        /// </summary>
        List<uspQCDetection> LstQCDetection = new List<uspQCDetection>();
        /// <summary>
        /// 显示图表
        /// </summary>
        private void ShowReportViewer(int index, List<ReportDataSource> dataSourse, List<ReportParameter> reportParameters, System.Collections.IEnumerable detailDataSource)
        {
            // Reset returns the viewer to its defaults before the path, data sources and
            // parameters are set again for this call.
            reportViewer.Reset();
            reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath("QCDetectionReport");  //根据当前操作显示报表文件路径
            foreach (var item in dataSourse)
            {
                reportViewer.LocalReport.DataSources.Add(item);  //加载数据源
            }
            // SetParameters checks the parameters against the loaded report definition, so the
            // report path must be set before this line.
            reportViewer.LocalReport.SetParameters(reportParameters);    //加载报表参数
            reportViewer.SetDisplayMode(DisplayMode.PrintLayout);       //设置数据源打印视图
            reportViewer.ZoomMode = ZoomMode.PageWidth;           //设置页面视图
            reportViewer.ZoomPercent = 100;                        //设置页面显示比例
            reportViewer.RefreshReport();                            //刷新报表
        }
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            // The control closes itself by leaving its parent panel; with any other kind of parent
            // the click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void ShowQCDetection()
        {
            // Overlay logic runs only once a base curve exists and the chart hasn't just been
            // cleared; otherwise any available data starts a new base curve.
            if(linelist!=null && !IsShow)
            {
                // An empty list on either side leaves nothing to compare or draw and leads to the
                // clear-only branch at the end.
                if (LstQCDetection.Count > 0 && vm.ListuspQCDetection.Count > 0)
                {
                    // Same test item as the series on the chart: try to add an overlay. A
                    // different item clears and redraws.
                    if (LstQCDetection[0].TjItemId == vm.ListuspQCDetection[0].TjItemId)
                    {
                        // First overlay: allowed when none exists yet, this QCstandId isn't
                        // plotted and the search days match the stored range. Example: base A,
                        // then B with the same dates, draws B in green and leaves linese 1 and Num
                        // [A, B].
                        if(linese == 0&& !Num.Contains(vm.QCstandId)&&StrdateTime.Date==vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // The sorted list stays local here, so LstQCDetection still holds the
                            // base series for the item check; the later overlays overwrite it.
                            List<uspQCDetection> lstQCDetections = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x = new int[lstQCDetections.Count];
                            int[] y = new int[lstQCDetections.Count];
                            for (int i = 0; i < lstQCDetections.Count; i++)
                            {
                                // X is the 1-based position in OpenTime order, not a time, so
                                // series of different lengths line up by index; results 5, 7, 6
                                // become points (1,5), (2,7), (3,6).
                                x[i] = i + 1;
                                // Each TjResult must be whole-number text; int.Parse throws
                                // FormatException for anything else, such as a decimal value.
                                y[i] = int.Parse(lstQCDetections[i].TjResult);
                            }
                            var Xdate = new EnumerableDataSource<int>(x);
                            Xdate.SetXMapping(x1 => x1);
                            var Ydate = new EnumerableDataSource<int>(y);
                            Ydate.SetYMapping(y1 => y1);
                            var compositeDataSource = new CompositeDataSource(Xdate, Ydate);
                            // The returned line-and-marker pair is kept in linelist so the next
                            // clear can remove it.
                            linelist.Add(this.plotter.AddLineGraph(compositeDataSource, new Pen(Brushes.Green, 2),
                                new CirclePointMarker
                                {
                                    Size = 10,
                                    Fill = Brushes.Green
                                },
                                new PenDescription(vm.QCstandName)));
                            // FitToView rescales the axes so the new series fits alongside the
                            // existing ones.
                            this.plotter.Viewport.FitToView();
                            linese = 1;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }else if(linese == 1 && !Num.Contains(vm.QCstandId) && StrdateTime.Date == vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // Second overlay, drawn in gray; from here on LstQCDetection is
                            // replaced by the overlay's sorted results.
                            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x = new int[LstQCDetection.Count];
                            int[] y = new int[LstQCDetection.Count];
                            for (int i = 0; i < LstQCDetection.Count; i++)
                            {
                                x[i] = i + 1;
                                y[i] = int.Parse(LstQCDetection[i].TjResult);
                            }
                            var Xdate = new EnumerableDataSource<int>(x);
                            Xdate.SetXMapping(x1 => x1);
                            var Ydate = new EnumerableDataSource<int>(y);
                            Ydate.SetYMapping(y1 => y1);
                            var compositeDataSource = new CompositeDataSource(Xdate, Ydate);
                            linelist.Add(this.plotter.AddLineGraph(compositeDataSource, new Pen(Brushes.Gray, 2),
                                new CirclePointMarker
                                {
                                    Size = 10,
                                    Fill = Brushes.Gray
                                },
                                new PenDescription(vm.QCstandName)));
                            this.plotter.Viewport.FitToView();
                            linese = 2;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }else if(linese == 2 && !Num.Contains(vm.QCstandId) && StrdateTime.Date == vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // Third overlay, blue, built the same way as the gray one.
                            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x = new int[LstQCDetection.Count];
                            int[] y = new int[LstQCDetection.Count];
                            for (int i = 0; i < LstQCDetection.Count; i++)
                            {
                                x[i] = i + 1;
                                y[i] = int.Parse(LstQCDetection[i].TjResult);
                            }
                            var Xdate = new EnumerableDataSource<int>(x);
                            Xdate.SetXMapping(x1 => x1);
                            var Ydate = new EnumerableDataSource<int>(y);
                            Ydate.SetYMapping(y1 => y1);
                            var compositeDataSource = new CompositeDataSource(Xdate, Ydate);
                            linelist.Add(this.plotter.AddLineGraph(compositeDataSource, new Pen(Brushes.Blue, 2),
                                new CirclePointMarker
                                {
                                    Size = 10,
                                    Fill = Brushes.Blue
                                },
                                new PenDescription(vm.QCstandName)));
                            this.plotter.Viewport.FitToView();
                            linese = 3;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }else if(linese == 3 && !Num.Contains(vm.QCstandId) && StrdateTime.Date == vm.SearchSendTime.Date && EnddateTime.Date == vm.SearchEndSendTime.Date)
                        {
                            // Fourth and last overlay, red; linese becomes 4, so the next new
                            // standard falls through to the clear branch.
                            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
                            int[] x = new int[LstQCDetection.Count];
                            int[] y = new int[LstQCDetection.Count];
                            for (int i = 0; i < LstQCDetection.Count; i++)
                            {
                                x[i] = i + 1;
                                y[i] = int.Parse(LstQCDetection[i].TjResult);
                            }
                            var Xdate = new EnumerableDataSource<int>(x);
                            Xdate.SetXMapping(x1 => x1);
                            var Ydate = new EnumerableDataSource<int>(y);
                            Ydate.SetYMapping(y1 => y1);
                            var compositeDataSource = new CompositeDataSource(Xdate, Ydate);
                            linelist.Add(this.plotter.AddLineGraph(compositeDataSource, new Pen(Brushes.Red, 2),
                                new CirclePointMarker
                                {
                                    Size = 10,
                                    Fill = Brushes.Red
                                },
                                new PenDescription(vm.QCstandName)));
                            this.plotter.Viewport.FitToView();
                            linese = 4;
                            Num.Add(vm.QCstandId);
                            StrdateTime = vm.SearchSendTime;
                            EnddateTime = vm.SearchEndSendTime;
                        }else
                        {
                            // Reached on a fifth new standard, a repeated QCstandId or a changed
                            // date range: every result series and reference line is removed and
                            // each result line gets an empty data source, then the current data is
                            // drawn alone.
                            if (linelist.Count > 0)
                            {
                                foreach (LineAndMarker<MarkerPointsGraph> item in linelist)
                                {
                                    plotter.Children.Remove(item.LineGraph);
                                    plotter.Children.Remove(item.MarkerGraph);
                                    item.LineGraph.DataSource = new ObservableDataSource<Point>();
                                }
                            }
                            if (LineGraph.Count > 0)
                            {
                                foreach (LineGraph item in LineGraph)
                                {
                                    plotter.Children.Remove(item);
                                }
                            }
                            // NewCurve ends by setting IsShow back to false; Num is emptied first
                            // so the id NewCurve adds is the only one recorded.
                            IsShow = true;
                            linese = 0;
                            Num = new List<int>();
                            NewCurve();
                        }
                    }else
                    {
                        // Different test item: the same clearing as above, then a base curve for
                        // the new item.
                        if (linelist.Count > 0)
                        {
                            foreach (LineAndMarker<MarkerPointsGraph> item in linelist)
                            {
                                plotter.Children.Remove(item.LineGraph);
                                plotter.Children.Remove(item.MarkerGraph);
                                item.LineGraph.DataSource = new ObservableDataSource<Point>();
                            }
                        }
                        if (LineGraph.Count > 0)
                        {
                            foreach (LineGraph item in LineGraph)
                            {
                                plotter.Children.Remove(item);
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
                    // No data on one side: the chart is cleared but nothing is drawn. IsShow stays
                    // true, so the next call with results goes straight to NewCurve.
                    if (linelist.Count > 0)
                    {
                        foreach (LineAndMarker<MarkerPointsGraph> item in linelist)
                        {
                            plotter.Children.Remove(item.LineGraph);
                            plotter.Children.Remove(item.MarkerGraph);
                            item.LineGraph.DataSource = new ObservableDataSource<Point>();
                        }
                    }
                    if (LineGraph.Count > 0)
                    {
                        foreach (LineGraph item in LineGraph)
                        {
                            plotter.Children.Remove(item);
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
                // First load, or a call after a clear: a base curve is started only if there is
                // data.
                NewCurve();
            }
        }
        /// <summary>
        /// 新建曲线
        /// </summary>
        private void NewCurve()
        {
            // At least one result is needed, since the reference values come from the first record
            // after sorting by OpenTime.
            LstQCDetection = vm.ListuspQCDetection.OrderBy(t => t.OpenTime).ToList();
            int[] x = new int[LstQCDetection.Count];
            int[] y = new int[LstQCDetection.Count];
            // Each reference value is repeated once per result so that, paired with the same X
            // positions, it draws a flat line; an average of 6.0 with three results gives (1,6),
            // (2,6), (3,6).
            double[] add1 = Enumerable.Repeat(LstQCDetection[0].QCstandardadd1, LstQCDetection.Count).ToArray();
            double[] add2 = Enumerable.Repeat(LstQCDetection[0].QCstandardadd2, LstQCDetection.Count).ToArray();
            double[] add3 = Enumerable.Repeat(LstQCDetection[0].QCstandardadd3, LstQCDetection.Count).ToArray();
            double[] remove1 = Enumerable.Repeat(LstQCDetection[0].QCstandardremove1, LstQCDetection.Count).ToArray();
            double[] remove2 = Enumerable.Repeat(LstQCDetection[0].QCstandardremove2, LstQCDetection.Count).ToArray();
            double[] remove3 = Enumerable.Repeat(LstQCDetection[0].QCstandardremove3, LstQCDetection.Count).ToArray();
            double[] average = Enumerable.Repeat(LstQCDetection[0].Theaverage, LstQCDetection.Count).ToArray();
            for (int i = 0; i < LstQCDetection.Count; i++)
            {
                x[i] = i + 1;
                y[i] = int.Parse(LstQCDetection[i].TjResult);
            }
            var Xdate = new EnumerableDataSource<int>(x);
            Xdate.SetXMapping(x1 => x1);
            var Ydate = new EnumerableDataSource<int>(y);
            Ydate.SetYMapping(y1 => y1);
            var add1Date = new EnumerableDataSource<double>(add1);
            add1Date.SetYMapping(y1 => y1);
            var add2Date = new EnumerableDataSource<double>(add2);
            add2Date.SetYMapping(y1 => y1);
            var add3Date = new EnumerableDataSource<double>(add3);
            add3Date.SetYMapping(y1 => y1);
            var remove1Date = new EnumerableDataSource<double>(remove1);
            remove1Date.SetYMapping(y1 => y1);
            var remove2Date = new EnumerableDataSource<double>(remove2);
            remove2Date.SetYMapping(y1 => y1);
            var remove3Date = new EnumerableDataSource<double>(remove3);
            remove3Date.SetYMapping(y1 => y1);
            var averageDate = new EnumerableDataSource<double>(average);
            averageDate.SetYMapping(y1 => y1);

            // Every composite source shares Xdate, so all eight lines span the same positions 1 to
            // n.
            var compositeDataSource = new CompositeDataSource(Xdate, Ydate);
            var add1DateSource = new CompositeDataSource(Xdate, add1Date);
            var add2DateSource = new CompositeDataSource(Xdate, add2Date);
            var add3DateSource = new CompositeDataSource(Xdate, add3Date);
            var remove1DateSource = new CompositeDataSource(Xdate, remove1Date);
            var remove2DateSource = new CompositeDataSource(Xdate, remove2Date);
            var remove3DateSource = new CompositeDataSource(Xdate, remove3Date);
            var averageDateSource = new CompositeDataSource(Xdate, averageDate);

            // Each reference line is stored in LineGraph for later removal; plus and minus one are
            // green, two yellow, three red, and the average black.
            LineGraph.Add(this.plotter.AddLineGraph(add1DateSource, Colors.Green, 2, "标准偏差+1"));
            LineGraph.Add(this.plotter.AddLineGraph(add2DateSource, Colors.Yellow, 2, "标准偏差+2"));
            LineGraph.Add(this.plotter.AddLineGraph(add3DateSource, Colors.Red, 2, "标准偏差+3"));
            LineGraph.Add(this.plotter.AddLineGraph(remove1DateSource, Colors.Green, 2, "标准偏差-1"));
            LineGraph.Add(this.plotter.AddLineGraph(remove2DateSource, Colors.Yellow, 2, "标准偏差-2"));
            LineGraph.Add(this.plotter.AddLineGraph(remove3DateSource, Colors.Red, 2, "标准偏差-3"));
            LineGraph.Add(this.plotter.AddLineGraph(averageDateSource, Colors.Black, 2, "平均值"));
            // A new linelist drops references to older series; the base series becomes entry 0,
            // drawn in black.
            linelist = new List<LineAndMarker<MarkerPointsGraph>>();
            linelist.Add(this.plotter.AddLineGraph(compositeDataSource, new Pen(Brushes.Black, 2),
                        new CirclePointMarker
                        {
                            Size = 10,
                            Fill = Brushes.Black
                        },
                        new PenDescription(vm.QCstandName)));
            // The query state later calls compare against is stored here: the date range, this
            // QCstandId, zero overlays and IsShow false, which re-enables overlays.
            this.plotter.Viewport.FitToView();
            StrdateTime=vm.SearchSendTime;
            EnddateTime=vm.SearchEndSendTime;
            Num.Add(vm.QCstandId);
            linese=0;
            IsShow=false;
        }
    }
}
