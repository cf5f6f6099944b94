/*
 * Code-behind for a patient record entry form bound to a NewRegViewModel, which is either the
 * shared one from ViewModelManager or a private one. The constructor gives the view model
 * callbacks for closing, age calculation, camera and photo display, so the view model can drive
 * this view. On Loaded the form focuses the name box and sets the UseType filters of the
 * dictionary pickers. Leaving the ID box derives birth date, sex and age from the number, and a
 * camera capture passes through a file into the view model as bytes and as a bitmap. Back and
 * close reset view model flags and remove the form from its parent Panel.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using AlneDor.Utilities;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.Config.Common;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model;
using AlneDor.Config;
using System.Text;
using FileHelper = AlneDor.Config.Common.FileHelper;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 病人新增档案检查编辑界面
    /// </summary>
    public partial class Newarchives : UserControl
    {
        /// <summary>
        /// Every capture is written to this one file name in _directory and read straight back, so
        /// each capture reuses the same path.
        /// </summary>
        const string FILE_NAME = @"photo.png";
        const string FOLDERNAME = @"PatientPhoto";

        //main view model
        NewRegViewModel _newRegViewModel = null;

        //图片存放地址
        private string _directory = AppDomain.CurrentDomain.BaseDirectory + FOLDERNAME;

        public Newarchives() : this(true)
        {
        }

        /// <param name="isSington">是否是单例模式: false gives the form its own NewRegViewModel</param>
        public Newarchives(bool isSington)
        {
            this.InitializeComponent();

            // In design mode this returns before any view model is set, leaving _newRegViewModel
            // null and DataContext unset; the checkbox handlers test for null before use.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // With isSington the view model is a shared instance from ViewModelManager, so state
            // left on it here (edit flags, patient, birth date) is seen by the next screen that
            // uses it.
            this._newRegViewModel = isSington ? AlneDor.ViewModel.FrontDesk.ViewModelManager.Instance.RGViewModel : new NewRegViewModel();

            // These callbacks let the view model drive this view; on the shared view model they are
            // overwritten each time a new form is built, so only the latest instance receives them.
            this._newRegViewModel.SetBabyClick = SetBabyClick;
            this._newRegViewModel.CloseForm = CloseThisForm;
            // SetAgeYearMonth is also called directly from the ID box LostFocus handler, so both
            // paths fill the age fields the same way.
            this._newRegViewModel.SetAgeYearMonth = SetAgeYearMonth;
            // 上传照片、载入病人时关掉摄像头；载入后显示其照片（重置会换成摄像头）
            this._newRegViewModel.CloseCamera = () => { if (ctrlCamera.IsRunning) ctrlCamera.CloseCamera(); };
            // DisplayPhoto swaps the camera for the image box but leaves btnTakePhoto's caption as
            // it was.
            this._newRegViewModel.DisplayPhoto = () => { imgPhoto.Visibility = Visibility.Visible; ctrlCamera.Visibility = Visibility.Hidden; };

            this.DataContext = this._newRegViewModel;

            //设置默认焦点和焦点选中文字
            this.Loaded += delegate
            {
                txtName.Focus();
                txtName.SelectAll();

                // Loaded fires each time the form enters the visual tree, so re-adding it to a
                // panel sets the same filters again.
                DateLoad();

                //用于关闭点击新增进入该界面之前的快速检索病人下拉
                txtQuickSearchPatient.IsOpen = false;
            };
        }
        //加载字典数据
        private void DateLoad()
        {
            // Each picker gets the same parameterised Where, with its dictionary category passed
            // as @0 through WhereArgs; a new picker needs both properties set.
            disability.Where = "UseType = @0";
            disability.WhereArgs = new object[] { "残疾情况" };
            occupation.Where = "UseType = @0";
            occupation.WhereArgs = new object[] { "职业" };
            bloodGroup.Where = "UseType = @0";
            bloodGroup.WhereArgs = new object[] { "血型" };
            sensitive.Where = "UseType = @0";
            sensitive.WhereArgs = new object[] { "药物过敏" };
            exPosure.Where = "UseType = @0";
            exPosure.WhereArgs = new object[] { "暴露史" };
            genetic.Where = "UseType = @0";
            genetic.WhereArgs = new object[] { "遗传病史" };
            kitchenExhaust.Where = "UseType = @0";
            kitchenExhaust.WhereArgs = new object[] { "排风设施" };
            fuelType.Where = "UseType = @0";
            fuelType.WhereArgs = new object[] { "燃料类型" };
            drinkingWater.Where = "UseType = @0";
            drinkingWater.WhereArgs = new object[] { "饮水" };
            toilet.Where = "UseType = @0";
            toilet.WhereArgs = new object[] { "厕所" };
            livestock.Where = "UseType = @0";
            livestock.WhereArgs = new object[] { "禽畜栏" };

            payment.Where = "UseType = @0";
            payment.WhereArgs = new object[] { "费用支付" };
        }
        /// <summary>
        /// 返回至检索病人界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Patient, ID, birth date and age are reset before detaching because a shared view
            // model would otherwise carry them into the next form.
            _newRegViewModel._isEditState = false;

            _newRegViewModel.BsPatientInfo = new BsPatient();
            _newRegViewModel.CreaterBsPatDiseaseList();

            txtIDCrdNo.Text = string.Empty;
            // DateTime.MinValue is the "no birth date" value here, the same value the ID handler
            // treats as a failed read.
            _newRegViewModel.BirthDate = DateTime.MinValue;

            _newRegViewModel.IdCardNo = string.Empty;
            _newRegViewModel.Age = 0;

            // The form is removed only when its parent is a Panel; any other parent is left as it
            // is.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }

            //清除之前绑定的照片
            imgPhoto.Source = null;
            // PatientPhoto holds the image bytes and Photo the bitmap for the photo box; both are
            // reset so the next patient starts without a photo.
            _newRegViewModel.PatientPhoto = null;
            _newRegViewModel.Photo = null;

            //removed control to close window
            _newRegViewModel.RemoveControlCancelThePage();
        }
        /// <summary>
        /// 把婴儿切换成非婴儿状态后收起快速检索病人界面中的新增界面
        /// </summary>
        private void SetBabyClick()
        {
            // Called by the view model through its SetBabyClick callback; it only closes the
            // quick-search popup.
            txtQuickSearchPatient.IsOpen = false;
        }

        /// <summary>
        /// 拍照 保存的图片信息
        /// </summary>
        /// <param name="imgSource"></param>
        /// <param name="fileName"></param>
        private void SaveImage(BitmapSource imgSource, string fileName)
        {
            // The photo folder is cleared through FileHelper.DeleteFiles if it exists, or created
            // if not, before the new image is written.
            if (Directory.Exists(_directory))
            {
                FileHelper.DeleteFiles(_directory);
            }
            else
            {
                Directory.CreateDirectory(_directory);
            }

            // fileName is a full path; the caller builds it from _directory and FILE_NAME, so it
            // lies in the folder just prepared.
            FileHelper.SaveImageFile(imgSource, fileName);
        }
        /// <summary>
        /// 身份证文本框编辑限制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIDCrdNo_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern is unanchored, so text with at least one letter or digit passes: "7" or
            // "X" is accepted, while "-" or a space is blocked.
            Regex regex = new Regex(@"[0-9a-zA-Z]");
            if (regex.IsMatch(e.Text))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 身份证文本框获取焦点前去掉空格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIDCrdNo_GotFocus(object sender, RoutedEventArgs e)
        {
            this.txtIDCrdNo.Text = this.txtIDCrdNo.Text.Trim();
        }
        /// <summary>
        /// 患者档案卡文本框回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter moves focus on to the name box; Handled stops the key event from going
            // further.
            if (e.Key == Key.Return)
            {
                txtName.Focus();
                e.Handled = true;
            }
        }
        /// <summary>
        /// 病患电话文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Handled is true whenever the text contains a non-digit, so "a" or "-" is blocked and
            // only digits reach the box.
            Regex regex = new Regex(@"[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }
       
        /// <summary>
        /// 打开照相页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTakePhoto_Click(object sender, RoutedEventArgs e)
        {
            // 同一按钮先开摄像头，再拍下当前画面存为照片
            if (!this.ctrlCamera.IsRunning)
            {
                // First press: the live camera replaces the photo and the button becomes the
                // capture button.
                this.imgPhoto.Visibility = Visibility.Hidden;
                this.ctrlCamera.Visibility = Visibility.Visible;
                this.btnTakePhoto.Content = "拍照";
                this.ctrlCamera.OpenCamera();
            }
            else
            {
                // Second press: the mirrored frame is saved to disk, read back as bytes, then
                // turned into the displayed bitmap; each step reads the result of the one before,
                // so the order must stay.
                SaveImage(this.ctrlCamera.CaptureImageReverse(), _directory + "\\" + FILE_NAME);
                _newRegViewModel.PatientPhoto = FileHelper.FileContentToByteArray(_directory + "\\" + FILE_NAME);
                // 照片框绑定视图模型的照片：换病人时随之更换
                _newRegViewModel.Photo = FileHelper.ByteArrayToBitmapImage(_newRegViewModel.PatientPhoto);
                this.imgPhoto.Visibility = Visibility.Visible;
                this.ctrlCamera.Visibility = Visibility.Hidden;
                // Closing the camera makes IsRunning false, so the next press takes the first
                // branch and reopens it.
                this.btnTakePhoto.Content = "重拍";
                this.ctrlCamera.CloseCamera();
            }
        }
        /// <summary>
        /// 用于最后关闭界面
        /// </summary>
        private void CloseThisForm()
        {
            // Both flags are cleared so a shared view model does not stay in edit or save mode for
            // the next form; unlike btnBack_Click, patient data is left in place.
            _newRegViewModel._isEditState = false;
            _newRegViewModel._isSaveState = false;

            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 设置病人档案卡号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {

            // The settings dialog is modal and nothing is read back from it here.
            FrmCardNoSetting Dlg = new FrmCardNoSetting();
            Dlg.ShowDialog();
            return;
        }
        /// <summary>
        /// 电话文本框只保留数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPhone1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Strips non-digits after a change: " 13a8-9 " trims to "13a8-9", fails ^[0-9]*$, and
            // becomes "1389" with the caret at the end. Setting Text raises TextChanged again, but
            // "1389" matches, so no further rewrite happens.
            TextBox text = sender as TextBox;
            Regex regex = new Regex("^[0-9]*$");
            string t = text.Text.Trim();
            StringBuilder SBuild = new StringBuilder();
            if (!regex.IsMatch(t))
            {
                for (int i = 0; i < t.Length; i++)
                {
                    if (regex.IsMatch(t[i].ToString()))
                    {
                        SBuild.Append(t[i].ToString());
                    }
                }
                text.Text = SBuild.ToString();
                text.SelectionStart = text.Text.Length;
            }
        }
        /// <summary>
        /// 身份证文本框失去焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIDCrdNo_LostFocus(object sender, RoutedEventArgs e)
        {
            // Blank input leaves birth date, sex and age untouched.
            string idCardNo = txtIDCrdNo.Text.Trim();
            if (string.IsNullOrWhiteSpace(idCardNo))
            {
                return;
            }
            else
            {
                //验证身份证格式
                bool IsIdCard = ValidationHelper.IsIDCard(idCardNo);
                if (!IsIdCard)
                {
                    FrmMessageRemind.Show("请核对身份证是否有误！");
                    return;
                }

                // The birth date is read as the view model reads it: yyyyMMdd at index 6 for an
                // 18-digit ID, "19" + yyMMdd at index 6 for a 15-digit one.
                if (idCardNo.Length > 13)
                {
                    // A result of DateTime.MinValue is treated as an unreadable date: it is
                    // reported, and sex and age are not set.
                    DateTime birthDay = idCardNo.GetBirthdayByIdCard();
                    if (birthDay == DateTime.MinValue)
                    {
                        FrmMessageRemind.Show("身份证格式不正确");
                        return;
                    }
                    _newRegViewModel.BirthDate = birthDay;
                }
                // In an 18-character ID the 17th character (index 16), in a 15-character one the
                // last (index 14), sets sex: even means female, odd means male. The earlier format
                // check is relied on for this character being a digit.
                if (idCardNo.Length == 18 || idCardNo.Length == 15)
                {
                    string sexStr = idCardNo.Substring(idCardNo.Length == 18 ? 16 : 14, 1);
                    int sexInt = Convert.ToInt32(sexStr);
                    // For example, a '4' gives 4 % 2 = 0 and checks rbFemal, while a '7' gives 1
                    // and checks rbMan.
                    if (sexInt % 2 == 0)
                    {
                        rbFemal.IsChecked = true;
                    }
                    else
                    {
                        rbMan.IsChecked = true;
                    }
                }

                if (!string.IsNullOrWhiteSpace(idCardNo))
                {
                    // Age comes from the view model's BirthDate, which this handler sets only for
                    // IDs longer than 13 characters; for shorter ones it keeps its earlier value.
                    SetAgeYearMonth(_newRegViewModel.BirthDate);
                }

                //规整身份证号码
                txtIDCrdNo.Text = idCardNo;
            }

        }

        /// <summary>
        /// 根据出生日期计算并显示病人年龄
        /// </summary>
        private void SetAgeYearMonth(DateTime dateTime)
        {
            // CalBirthday measures from the birth date to the view model's _currentDate. An Age of
            // 0 years marks a baby, and both branches copy years, months, days and the age text
            // into BsPatientInfo.
            CalBirthday birthday = new CalBirthday(dateTime, _newRegViewModel._currentDate);
            if (birthday.Age == 0)
            {
                _newRegViewModel.BsPatientInfo.IsBaby = true;
                if (_newRegViewModel.BsPatientInfo == null)
                {
                    _newRegViewModel.BsPatientInfo = new BsPatient();
                }
                _newRegViewModel.BsPatientInfo.Age = birthday.Age;
                _newRegViewModel.BsPatientInfo.AgeMonth = birthday.Months;
                _newRegViewModel.BsPatientInfo.AgeDay = birthday.Days;
                _newRegViewModel.BsPatientInfo.AgeString = birthday.AgeString;
            }
            else
            {
                _newRegViewModel.BsPatientInfo.IsBaby = false;

                _newRegViewModel.BsPatientInfo.Age = birthday.Age;
                _newRegViewModel.BsPatientInfo.AgeMonth = birthday.Months;
                _newRegViewModel.BsPatientInfo.AgeDay = birthday.Days;
                _newRegViewModel.BsPatientInfo.AgeString = birthday.AgeString;
            }
        }
         
        /// <summary>
        /// 勾选婴儿复选框之后将年龄清零
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The null checks cover design mode, where no view model is set, and a patient not yet
            // created.
            if (_newRegViewModel != null && _newRegViewModel.BsPatientInfo != null)
            {
                _newRegViewModel.BsPatientInfo.IsBaby = true;
                _newRegViewModel.BsPatientInfo.Age = 0;
                _newRegViewModel.Age = 0;
                // The patient is edited in place, then replaced by a deep clone, so BsPatientInfo
                // receives a new instance rather than the one just changed.
                _newRegViewModel.BsPatientInfo = _newRegViewModel.BsPatientInfo.DeepClone() as BsPatient;
            }
        }

        /// <summary>
        /// 取消婴儿复选框之后将天数清零
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_newRegViewModel != null && _newRegViewModel.BsPatientInfo != null)
            {
                _newRegViewModel.BsPatientInfo.IsBaby = false;
                _newRegViewModel.BsPatientInfo.AgeDay = 0;
                // The mirror of CheckBox_Checked: days are zeroed on both the patient and the view
                // model, then the patient is replaced by a clone.
                _newRegViewModel.Days = 0;
                _newRegViewModel.BsPatientInfo = _newRegViewModel.BsPatientInfo.DeepClone() as BsPatient;
            }
        }

    }
}
