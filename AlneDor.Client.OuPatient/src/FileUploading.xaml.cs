/*
 * Binds a file-upload panel to the shared FileUploadingViewModel and keeps that view model on the
 * current patient: whenever the CurrentPat dependency property changes, the new patient is handed
 * to the view model and its file list is reloaded.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FileUploading : UserControl
    {
        /// <summary>
        /// This field is static because the static change callback has no instance to reach; each
        /// constructor overwrites it with the shared view model.
        /// </summary>
        private static FileUploadingViewModel vm;

        public FileUploading()
        {
            InitializeComponent();
            this.DataContext = vm = ViewModelManager.Instance.FileUploadingViewModel;
        } 

        #region 通用依赖属性 当前患者信息
         [Description("获取或设置文本框的Text")]
        public uspHisOuPatientQry CurrentPat
        {
            get { return (uspHisOuPatientQry)GetValue(TextContentProperty); }
            set {
                SetValue(TextContentProperty, value);
                vm.CurrentPatient = value;
                vm.RefreshFileList();
            }
        }

        /// <summary>
        /// The default value is null, and any change, whether from a binding or from code, runs
        /// TextContentChanged.
        /// </summary>
        public static readonly DependencyProperty TextContentProperty =
          DependencyProperty.Register("CurrentPat",
          typeof(uspHisOuPatientQry), typeof(FileUploading),
          new FrameworkPropertyMetadata(
                        new PropertyChangedCallback(TextContentChanged)));

        public static void TextContentChanged(DependencyObject d,
                                             DependencyPropertyChangedEventArgs e)
        {
            vm.CurrentPatient = (uspHisOuPatientQry)e.NewValue;
            vm.RefreshFileList();
        }
        #endregion
    }
}
