/*
 * WPF window whose second constructor passes patID, mzregID, ItemID, recipedtlID and days to a new
 * FrmScheduleViewModel and binds it as DataContext; the back button closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using AlneDor.Client.Base.BaseForm.ViewModel.FrmSchedule;

namespace AlneDor.Client.Base.BaseForm
{
	public partial class FrmSchedule : Window
	{
		private FrmScheduleViewModel vm;

		/// <summary>
		/// This constructor leaves vm null and sets no DataContext.
		/// </summary>
		public FrmSchedule()
		{
			this.InitializeComponent();
		}

		public FrmSchedule(int patID, int mzregID, int ItemID, int recipedtlID, int days)
		{
			this.InitializeComponent();
			this.DataContext = vm = new FrmScheduleViewModel(patID, mzregID, ItemID, recipedtlID, days);
		}

		private void BtnBack_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
	}
}
