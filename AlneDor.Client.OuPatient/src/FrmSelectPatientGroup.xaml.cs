using System.Linq;
using System.Windows;
using AlneDor.Config.Service;
using AlneDor.Model;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 选择疾病的患者分组（治疗界面按名称打开）：确定后 Tag 为所选分组
    /// </summary>
    public partial class FrmSelectPatientGroup : Window
    {
        public FrmSelectPatientGroup(string illName)
        {
            this.InitializeComponent();
            this.txtIllName.Text = illName;
            // 分组取自疾病表中同名疾病的患者分组
            this.lstGroup.ItemsSource = DBClientService.GetList<BsIll>("Name=@0", illName)
                .Select(t => t.PatientGroup).Where(t => !string.IsNullOrWhiteSpace(t)).Distinct().ToList();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Tag = this.lstGroup.SelectedItem as string ?? "";
            this.DialogResult = true;
        }
    }
}
