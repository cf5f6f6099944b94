/*
 * A window that edits a patient record through its view model. The constructor hands the passed
 * record to the view model and binds it. Closing asks for confirmation when the view model reports
 * unsaved changes, then runs the view model's unload command before the window closes. A
 * left-button press on the window drags it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmAddAdPatInfo : Window
    {
        private FrmAddAdPatInfoViewModel _vm;
        public FrmAddAdPatInfo(object obj)
        {
            InitializeComponent();
            // An argument of any other type becomes null here, and the view model is still built
            // with it.
            _vm = new FrmAddAdPatInfoViewModel(obj as uspHisOuPatientQry);
            this.DataContext =_vm;
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // CanCloes returning false means edits are unsaved, and only then is the user asked.
            if (!_vm.CanCloes())
            {
                var result = FrmMessageBox.ShowDialog("修改的信息未保存，是否退出", "提示");
                // Only an answer of false keeps the window open; any other result falls through to
                // unload and close.
                if (result == false)
                {
                    return;
                }
            }
            // The unload command runs before Close on both paths: when nothing was unsaved and
            // when the user confirmed.
            _vm.UnLoadCommand.Execute(null);
            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {

            // DragMove throws when the left button is not down, so it is called only for a pressed
            // left button on the window itself.
            if (sender is Window)
            {
                // Begin dragging the window 
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
        }
    }
}
