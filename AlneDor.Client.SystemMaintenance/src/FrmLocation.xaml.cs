/*
 * Manages a list of clinic locations in a WPF user control, with helpers for the control's
 * bindings and validation. Its view model is created once and used both as the DataContext and by
 * every click handler. Most handlers first check vm.SelectBsLocation and stop with a reminder if
 * nothing is selected. They then change the selected item, save it, or open a dialog and write its
 * result back. A bool-to-Visibility converter and regex validation rules, including one for mobile
 * numbers, are defined alongside the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
	/// <summary>
	/// FrmLocation.xaml 的交互逻辑
	/// </summary>
	public partial class FrmLocation : System.Windows.Controls.UserControl
	{
		FrmLocationViewModel vm;
		public FrmLocation()
		{
			InitializeComponent();

			// Assigning both in one statement means the handlers and the XAML bindings work on the
			// same view model instance.
			DataContext = vm = new FrmLocationViewModel();
		}

		private void btBack_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// The control removes itself only when its parent is a Panel; under any other parent
			// the back button does nothing.
			if (Parent is System.Windows.Controls.Panel)
			{
				((System.Windows.Controls.Panel)Parent).Children.Remove(this);
			}
		}

		private void check_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (vm.SelectBsLocation == null)
			{
				AlneDor.Client.Base.FrmMessageRemind.Show("请选择诊所！");
				return;
			}
			vm.SelectBsLocation.IsAudit = true;
			DBClientService.Update(vm.SelectBsLocation);
			// Wrapping the same items in a new ObservableCollection replaces the bound collection,
			// so the list shows the changed IsAudit value.
			vm.BsLocationObservableCollection = new System.Collections.ObjectModel.ObservableCollection<BsLocation>(vm.BsLocationObservableCollection);

		}

		private void CancelCheck_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (vm.SelectBsLocation == null)
			{
				AlneDor.Client.Base.FrmMessageRemind.Show("请选择诊所！");
				return;
			}
			vm.SelectBsLocation.IsAudit = false;
			DBClientService.Update(vm.SelectBsLocation);
			vm.BsLocationObservableCollection = new System.Collections.ObjectModel.ObservableCollection<BsLocation>(vm.BsLocationObservableCollection);
		}

		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Keeps locations whose IsActive equals the view model's flag and whose Name contains
			// SearchString.
			vm.BsLocationObservableCollection = vm.BsLocationList.Where(t => t.IsActive == vm.IsActive).Where
				(t => t.Name.Contains(vm.SearchString)).ToObservableCollection();
			// A blank search drops the name filter; without this, a search of two spaces would
			// keep only names that contain two spaces.
			if (string.IsNullOrWhiteSpace(vm.SearchString))
			{
				vm.BsLocationObservableCollection = vm.BsLocationList.Where(t => t.IsActive == vm.IsActive).ToObservableCollection();
			}
			// Clearing LicensePhoto on an empty result keeps the previous location's photo from
			// staying on screen.
			if (vm.BsLocationObservableCollection.Count == 0)
			{
				this.vm.LicensePhoto = null;
			}

		}


		private void Select_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (vm.SelectBsLocation == null)
			{
				AlneDor.Client.Base.FrmMessageRemind.Show("请选择诊所！");
				return;
			}
			// The dialog receives the current "|"-separated specialist IDs.
			SelectSpecial s = new SelectSpecial(vm.SelectBsLocation.BsSpecialistIDs);
			if (s.ShowDialog() == true)
			{
				List<BsSpecialist> t = s.Tag as List<BsSpecialist>;

				vm.SelectBsLocation.BsSpecialistNames = "";
				vm.SelectBsLocation.BsSpecialistIDs = "";
				// Each DeepClone hands the view model a new object so bindings see a change;
				// afterwards the selection is a copy, not the item held in BsLocationObservableCollection.
				vm.SelectBsLocation = vm.SelectBsLocation.DeepClone() as BsLocation;
				// For specialists with IDs 3 and 7, the IDs become "3|7" and the names are joined
				// with commas.
				vm.SelectBsLocation.BsSpecialistIDs = string.Join("|", t.Select(p => p.ID));
				vm.SelectBsLocation.BsSpecialistNames = string.Join(",", t.Select(p => p.Name));

				vm.SelectBsLocation = vm.SelectBsLocation.DeepClone() as BsLocation;
			}
		}

		private void SelectAdmin_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if (vm.SelectBsLocation == null)
			{
				AlneDor.Client.Base.FrmMessageRemind.Show("请选择诊所！");
				return;
			}
			SelectAdmin s = new SelectAdmin(vm.SelectBsLocation.UserId);
			if (s.ShowDialog() == true)
			{
				// Only the first user returned by the dialog is used; when the list is empty, the
				// location is left unchanged.
				BsUser user = (s.Tag as List<BsUser>).FirstOrDefault();
				if (user != null)
				{
					vm.SelectBsLocation.UserId = user.ID;
					vm.SelectBsLocation = vm.SelectBsLocation.DeepClone() as BsLocation;
				}
			}
		}

		private void Border_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Right-clicking the border opens the current license image in a modal viewer.
			FrmPicture f = new FrmPicture(imgLicensePhoto.Source);
			f.ShowDialog();
		}

		private void border1_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			FrmPicture f = new FrmPicture(imgPhoto1.Source);
			f.ShowDialog();
		}
	}

	#region 自定义转换器
	/// <summary>
	/// 把 bool 值转换成 Visibility 值
	/// <para />  true --> Visibility.Visible
	/// <para />  false --> Visibility.Collapsed
	/// </summary>
	public class Bool2VisibilityConverter : System.Windows.Data.IValueConverter
	{

		/// <summary>
		/// Returns Visible only for a true bool when the target type is Visibility; every other
		/// input gives Collapsed.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is bool && targetType == typeof(Visibility))
			{
				if ((bool)value == true)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
			else
				return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only Visible maps back to true; Hidden, Collapsed, or a non-Visibility value all
			// give false.
			if (value is Visibility && targetType == typeof(bool))
			{
				switch (((Visibility)value))
				{

					case Visibility.Collapsed:
						return false;

					case Visibility.Hidden:
						return false;

					case Visibility.Visible:
						return true;

					default:

						return false;
				}
			}

			return false;
		}
	}
	#endregion


	#region 自定义验证规则
	/// <summary>
	/// 自定义验证规则
	/// </summary>
	public abstract class BaseValidationRule : System.Windows.Controls.ValidationRule
	{
		/// <summary>
		/// 保存验证是否通过
		/// </summary>
		private bool m_IsPass;

		/// <summary>
		/// 存储验证失败时的错误消息
		/// </summary>
		private string m_ErrorMsg = "输入信息不匹配！";

		/// <summary>
		/// 获取和设置错误消息
		/// </summary>
		public string ErrorMsg
		{
			get { return m_ErrorMsg; }
			set { m_ErrorMsg = value; }
		}

		/// <summary>
		/// 获取和设置是否验证通过
		/// </summary>
		protected bool IsPass
		{
			// The setter is protected, so only derived rules set the result; RegexValidationRule
			// sets it on each Validate call.
			get { return m_IsPass; }
			set { m_IsPass = value; }
		}
	}

	/// <summary>
	/// 正则表达式验证规则
	/// </summary>
	public class RegexValidationRule : BaseValidationRule
	{
		/// <summary>
		/// 存储正则字符串模式
		/// </summary>
		private string m_RegPat;
		/// <summary>
		/// RegPat must be set before Validate runs, because the pattern is compiled from it on
		/// every call.
		/// </summary>
		public string RegPat
		{
			get { return m_RegPat; }
			set { m_RegPat = value; }
		}

		public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			if (value != null)
			{
				string inputString = value.ToString();
				// IsMatch finds the pattern anywhere in the text, so a pattern that must cover
				// the whole text is anchored with ^ and $.
				System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex(RegPat);
				if (reg1.IsMatch(inputString))
				{
					// 允许   
					IsPass = true;
				}
				else
				{
					// 禁止
					IsPass = false;
				}
			}
			else
			{
				// A null value fails and overwrites ErrorMsg on this rule instance, so the new
				// message also stays for later calls.
				IsPass = false;
				ErrorMsg = "参数不能为null!";
			}

			return new System.Windows.Controls.ValidationResult(IsPass, ErrorMsg);
		}
	}

	/// <summary>
	/// 手机号码验证规则
	/// </summary>
	public class MobileValidationRule : RegexValidationRule
	{
		public MobileValidationRule()
			: base()
		{
			// Requires exactly 11 digits that start with 1 followed by 3–8; "13812345678" passes,
			// while "12812345678" fails on its second digit.
			RegPat = "^1[345678][0-9]{9}$";
			ErrorMsg = "输入手机号格式不对！";
		}
	}
	#endregion


}
