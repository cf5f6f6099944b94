/*
 * View model for the simplified treatment index screen. At construction it builds one menu module,
 * "问诊", whose icon is a Path style from parsed geometry, and it wires a Loaded command. When the
 * control loads with nothing displayed, the first module is opened: its view is looked up through
 * the role module tree, and the view model receives MenuId and HelpAddress before the view becomes
 * LayoutDisplayContent. If the lookup returns null, a no-permission message is shown and the
 * content stays empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using AlneDor.Client.Base;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Treatment
{
    public class TreatmentSimpleIndexViewModel : ViewModelBase
    {
        #region 事件聚合

        /// <summary>
        /// Event aggregator that the shared AggregateMediator keys by this view model's type.
        /// </summary>
        readonly IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(TreatmentSimpleIndexViewModel));

        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public TreatmentSimpleIndexViewModel()
        {
            // The module list is built in the constructor, so it exists before the Loaded command
            // can read it.
            InitInformation();       
            InitCommand();
        }
        #endregion
        protected override void InitCommand()
        {
            UserControlLoadedCommand =
                new ViewModelCommand(obj =>
                {
                    // The lambda ignores the command parameter.
                    UserControlLoadedExecute();
                }
                    );
        }
        private void InitInformation()
        {
            List<DisplayModule> displayModules = new List<DisplayModule>();

            // WPF path markup that CreatePathStyle turns into the icon's geometry with
            // Geometry.Parse.
            string wenzhen = "M10.292014,49.182995 L36.775145,49.182995 C36.243143,50.913998 36.903147,52.723999 36.779146,54.591003 L10.292014,54.591003 z M78.786821,39.308987 C77.526819,39.308987 75.929812,39.651985 74.081812,40.048988 71.308802,40.644985 67.859797,41.385986 63.655783,41.385986 60.696776,41.385986 58.091768,40.751987 55.793764,40.192986 54.084761,39.776985 52.609755,39.416988 51.397753,39.416988 50.31875,39.416988 48.512747,39.416988 46.758741,44.458988 43.599733,53.541988 46.417738,56.251987 49.141745,58.87299 49.407747,59.128986 49.667749,59.378986 49.91675,59.627987 51.580751,61.291988 51.952753,64.304985 52.464754,69.487991 52.872755,73.593986 53.538759,80.318993 55.633764,81.318993 57.132765,80.442993 57.613768,74.86599 57.90777,71.44799 58.455771,65.091988 59.075769,57.887989 64.918787,57.887989 65.051783,57.887989 65.184786,57.891987 65.322786,57.901989 70.674799,58.258987 71.438799,65.681992 72.176806,72.860992 72.458803,75.58699 72.914805,80.019989 73.649805,81.36599 75.942812,80.672989 77.48382,72.223991 78.240816,68.074989 79.287821,62.333988 79.968821,59.01199 81.813829,57.474987 85.948839,54.030987 86.388842,50.087986 83.385828,43.413986 81.679827,39.622986 80.236826,39.308987 78.786821,39.308987 z M10.29102,38.702007 L41.470003,38.702007 C39.801004,40.302002 40.365004,42.122997 39.200003,44.109989 L10.29102,44.109989 z M78.786821,34.308987 C82.92483,34.308987 85.750841,36.484985 87.945841,41.361988 90.399851,46.816986 92.767855,54.809986 85.067835,61.271988 84.403833,62.15099 83.655832,66.249992 83.15983,68.971992 81.667826,77.145988 79.977823,86.411987 73.34881,86.411987 73.247805,86.366989 73.140802,86.408989 73.034807,86.403992 68.521792,86.176987 67.910791,80.243988 67.203791,73.371986 66.878794,70.214989 66.202791,63.644989 64.922785,62.869987 63.663782,62.887989 63.121782,69.186989 62.888781,71.875992 62.33478,78.318993 61.706778,85.620987 55.981764,86.384987 55.754763,86.414993 55.524763,86.412987 55.297762,86.380989 49.026747,85.484993 48.173742,76.887993 47.489744,69.979988 47.249743,67.555992 46.88674,63.89399 46.331739,63.10799 46.154738,62.937988 45.917738,62.709988 45.675737,62.47699 42.548731,59.46999 37.824717,54.924988 42.03673,42.816986 43.291731,39.210987 45.625738,34.416988 51.397753,34.416988 53.209757,34.416988 55.039763,34.862987 56.976767,35.333988 59.099772,35.851986 61.295778,36.385986 63.655783,36.385986 67.328791,36.385986 70.357798,35.735989 73.030809,35.161987 75.158808,34.703987 76.996813,34.308987 78.786821,34.308987 z M26.402016,11.909009 L31.809012,11.909009 31.809012,17.739004 37.63801,17.739004 37.63801,23.146002 31.809012,23.146002 31.809012,28.974998 26.402016,28.974998 26.402016,23.146002 20.572018,23.146002 20.572018,17.739004 26.402016,17.739004 z M45.147009,8.2010193 L45.380011,11.588014 48.761999,11.530001 z M2.5000001,3.0198066E-13 L42.647009,3.0198066E-13 C43.275,-3.0851585E-07 43.879004,0.23600741 44.340002,0.66101036 L57.404001,12.69101 C57.918009,13.165009 58.210001,13.830995 58.210001,14.53 L58.210001,29.446018 C58.210001,30.827 57.091009,31.946018 55.709997,31.946018 54.329992,31.946018 53.209997,30.827 53.209997,29.446018 L53.209997,16.455996 40.717993,16.668001 39.915014,5.0000005 5.0000015,5.0000005 5.0000015,62.887001 40.196997,62.887001 C41.578009,62.887001 42.696997,64.00602 42.696997,65.387001 42.696997,66.767006 41.578009,67.887001 40.196997,67.887001 L2.5000001,67.887001 C1.1189891,67.887001 8.7729131E-07,66.767006 0,65.387001 L0,2.5000002 C8.7729131E-07,1.1190032 1.1189891,-3.0851585E-07 2.5000001,3.0198066E-13 z";
            // Fixed icon size, 44.317 wide by 42.401 high, applied as Width and Height in the Path
            // style.
            System.Windows.Size wenzhenSize = new System.Windows.Size { Height = 42.401, Width = 44.317 };
            displayModules.Add(new DisplayModule { Title = "问诊", EntityName = "FrmTreatmentSimple", PathStyle = CreatePathStyle(wenzhen, wenzhenSize) });

            // Assigned through the property so SetProperty notifies the bound menu.
            DisplayModuleList = displayModules;
        }
        private void UserControlLoadedExecute()
        {
            // WPF can raise Loaded more than once, for example when the control is re-shown.
            // Opening only while LayoutDisplayContent is null keeps the view already displayed
            // instead of replacing it.
            if (LayoutDisplayContent == null && DisplayModuleList!=null)
            {
                // FirstOrDefault returns null on an empty list, which OpenBoundaryClickExecute
                // ignores.
                OpenBoundaryClickExecute(DisplayModuleList.FirstOrDefault());
            }
        }


        /// <summary>
        /// Opens a module's view in the display area and passes the module's menu and help data to
        /// that view's view model.
        /// </summary>
        private void OpenBoundaryClickExecute(DisplayModule parameter)
        {
            if (parameter == null) return;
            // The view is resolved from the EntityName of the first module in DisplayModuleList.
            // With the single module built here, that is "FrmTreatmentSimple".
            FrameworkElement element = Config.RoleModuleTreeHelper.SelectFrameworkElement(DisplayModuleList.FirstOrDefault().EntityName);
            // A null element is treated as the user's role lacking access. The existing content is
            // left unchanged.
            if (element == null)
            {
                FrmMessageRemind.Show("您没有权限访问此页面，请与管理员联系。", "系统提示");
            }
            else
            {
                //展现时，为控件设置MenuId、HelpAddress
                if (element.DataContext is ViewModelBase)
                {
                    (element.DataContext as ViewModelBase).MenuId = parameter.MenuId;
                    (element.DataContext as ViewModelBase).HelpAddress = parameter.HelpAddress;
                }
                //设置展现控件
                LayoutDisplayContent = element;
            }
        }

        #region 命令绑定属性
        /// <summary>
        /// 界面加载命令
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        #endregion
        #region 属性
        /// <summary>
        /// 门诊导诊展现界面
        /// </summary>
        private object _layoutDisplayContent;
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            // SetProperty notifies the view so the hosted content is swapped.
            set { SetProperty(ref _layoutDisplayContent, value); }
        }

        /// <summary>
        /// 门诊导诊菜单按钮
        /// </summary>
        private List<DisplayModule> _displayModuleList;
        public List<DisplayModule> DisplayModuleList
        {
            get { return _displayModuleList; }
            set { SetProperty(ref _displayModuleList, value); }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 创建Path的样式
        /// </summary>
        /// <param name="geometry">路径</param>
        /// <param name="size">路径大小</param>
        /// <param name="stretch">拉伸方式</param>
        /// <returns></returns>
        private Style CreatePathStyle(string geometry, Size size, Stretch stretch = Stretch.Fill)
        {
            // Builds a Style targeting Path with four setters: Data from the parsed geometry, then
            // Width, Height and Stretch. Geometry.Parse throws on malformed markup.
            Style style = new Style { TargetType = typeof(Path) };
            style.Setters.Add(new Setter() { Property = Path.DataProperty, Value = Geometry.Parse(geometry) });
            style.Setters.Add(new Setter() { Property = Path.WidthProperty, Value = size.Width });
            style.Setters.Add(new Setter() { Property = Path.HeightProperty, Value = size.Height });
            // With the default Stretch.Fill, the geometry is scaled to fill the given Width and
            // Height exactly, even if that changes its proportions.
            style.Setters.Add(new Setter() { Property = Path.StretchProperty, Value = stretch });
            return style;
        }
        #endregion
    }
}
