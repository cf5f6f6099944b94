/*
 * Backs a desktop-selection user control that holds its own collection of DisplayModule items and
 * exposes a command for acting on one of them. Assigning ItemsSource either adopts an
 * ObservableCollection<DisplayModule> instance outright or copies any other DisplayModule sequence
 * into the current collection. Construction builds a default OpenBoundaryClickCommand. A later
 * ICommand assigned to PerformOperationCommand replaces it, so OpenBoundaryClickCommand holds
 * whichever was set last.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;


namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// 选择桌面 
    /// </summary>
    public partial class ModuleDesktopControl : UserControl
    {
        #region 构造函数
        public ModuleDesktopControl()
        {
            InitializeComponent();
            Init();
        }
        #endregion

        #region 实体属性
        /// <summary>
        /// Starts non-null, so the copy branch of ItemsSource handling can clear and fill it
        /// without a null check.
        /// </summary>
        private ObservableCollection<DisplayModule> _displayModuleInfoes = new ObservableCollection<DisplayModule>();
        public ObservableCollection<DisplayModule> DisplayModuleInfoes
        {
            get { return _displayModuleInfoes; }
            set
            {
                _displayModuleInfoes = value;
            }
        }
        #endregion

        #region 附加属性
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ModuleDesktopControl), new PropertyMetadata(OnItemsSourceChanged));
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ModuleDesktopControl instance = (ModuleDesktopControl)d;
            if (e.OldValue != e.NewValue)
            {
                instance.OnItemsSourceChanged(e.OldValue, e.NewValue);
            }
        }
        /// <summary>
        /// A null new value, or a sequence whose items are not DisplayModule, leaves
        /// DisplayModuleInfoes unchanged.
        /// </summary>
        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (newValue != null)
            {
                // Checked first because an ObservableCollection<DisplayModule> is also an
                // IEnumerable<DisplayModule>. Taking it here shares the caller's instance, so the
                // caller's later edits show up directly.
                if (newValue is ObservableCollection<DisplayModule>)
                {
                    this.DisplayModuleInfoes = newValue as ObservableCollection<DisplayModule>;
                    return;
                }
                else if (newValue is IEnumerable<DisplayModule>)
                {
                    // Clears and refills the current collection instead of replacing it. If an
                    // earlier ObservableCollection was adopted, that caller's collection is
                    // emptied and refilled as well.
                    this.DisplayModuleInfoes.Clear();
                    foreach (var item in newValue as IEnumerable<DisplayModule>)
                    {
                        this.DisplayModuleInfoes.Add(item);
                    }
                }
            }
        }


        /// <summary>
        /// 执行操作行的操作
        /// </summary>
        public ICommand PerformOperationCommand
        {
            get { return (ICommand)GetValue(PerformOperationCommandProperty); }
            set { SetValue(PerformOperationCommandProperty, value); }
        }
        public static readonly DependencyProperty PerformOperationCommandProperty =
            DependencyProperty.Register("PerformOperationCommand", typeof(ICommand), typeof(ModuleDesktopControl), new PropertyMetadata(null, OnPerformOperationChanged));
        private static void OnPerformOperationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ModuleDesktopControl).OnPerformOperationChanged(e.OldValue, e.NewValue);
        }
        private void OnPerformOperationChanged(object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                // Only a non-null command replaces OpenBoundaryClickCommand. Setting the property
                // back to null keeps the previously assigned command.
                if (newValue is ICommand)
                {
                    this.OpenBoundaryClickCommand = (newValue as ICommand);
                }
            }
        }
          #endregion

        #region 属性
        public ICommand OpenBoundaryClickCommand { get; private set; }
        #endregion

        #region 方法
        private void Init()
        {
            this.InitCommands();
        }
        private void InitCommands()
        {
            // The parameter is cast with as, so a command parameter that is not a DisplayModule
            // arrives as null.
            this.OpenBoundaryClickCommand = new ViewModelCommand(parameter => this.OpenBoundaryClickExecute(parameter as DisplayModule));
        }
        #endregion
        
        private void OpenBoundaryClickExecute(DisplayModule parameter)
        {

        }
    }
}
