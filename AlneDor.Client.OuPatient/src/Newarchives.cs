/*
 * A WPF user control for entering or editing a patient's basic record, bound to a NewRegViewModel
 * that is either the shared one from ViewModelManager or a new one. The constructors hand the view
 * model three callbacks (close the card-number popup, close the camera, close the form), and each
 * Loaded event puts focus on the name box and sets the category filters on the lookup controls.
 * Input handlers limit what the ID-card and phone boxes accept, and leaving the ID-card box fills
 * in the birth date and sex. A camera toggle shows, captures and saves a photo. Closing resets the
 * view model's state and removes the control from its parent Panel.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model;
using System.Text.RegularExpressions;
using AlneDor.ViewModel.Settings;
using System.Windows.Interop;
using AlneDor.Config.Common;
using WinForms = System.Windows.Forms;
using AlneDor.Model.Custom;
using AlneDor.Toolkit;
using System.Windows.Media.Effects;
using MarkupConverter;

namespace AlneDor.Client.OuPatient
{
    public partial class Newarchives : UserControl
    {
        /// <summary>
        /// Set in the constructors and set to null at the end of btnBack_Click, so any handler that
        /// uses it must run before that.
        /// </summary>
        private NewRegViewModel _viewmodel = null;

        /// <summary>
        /// Folder for the captured photo; SaveImage empties it or creates it before each save.
        /// </summary>
        private string _directory = AppDomain.CurrentDomain.BaseDirectory + "PatientPhoto";
        /// <summary>
        /// The name is fixed, so each new capture takes the place of the previous file.
        /// </summary>
        private string FILE_NAME = "photo.png";//拍照时指定的文件名

        //重载构造函数/// <param name="isSington">是否是单例模式</param>
        public Newarchives(bool isSington = true)
        {
            InitializeComponent();
            // In the designer this returns before the view model is touched, leaving only the
            // initialized XAML.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            this.btnDel.IsEnabled = isSington;
            if (isSington)
                _viewmodel = ViewModelManager.Instance.RGViewModel;
            else
                _viewmodel = new NewRegViewModel();
            // These delegates let the view model close the popup, the camera or the whole form
            // without holding a reference to the control.
            _viewmodel.SetBabyClick = new Action(SetBabyClick);
            _viewmodel.CloseCamera = new Action(CloseCameraControl);//关闭摄像头控件
            _viewmodel.CloseForm = new Action(CloseThisForm);
            this.DataContext = this._viewmodel;

            // Loaded can fire again whenever the control is re-added to the tree, and this handler
            // then runs again, including DateLoad.
            this.Loaded += (sender, e) =>
            {
                this.txtName.Focus();
                this.txtName.SelectAll();

                DateLoad();
                this.txtCardNo.IsOpen = false;
            };
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        private void DateLoad()
        {
            //残疾情况
            disability.Where = "UseType = @0";
            // Each lookup control gets the same Where text. Its @0 placeholder takes the first
            // WhereArgs element, which is the category label, so every control lists only the rows
            // whose UseType equals that label.
            disability.WhereArgs = new object[] { "残疾情况" };            

            //职业 
            occupation.Where = "UseType = @0";
            occupation.WhereArgs = new object[] { "职业" };

            //血型 
            bloodGroup.Where = "UseType = @0";
            bloodGroup.WhereArgs = new object[] { "血型" };

            //药物过敏
            sensitive.Where = "UseType = @0";
            sensitive.WhereArgs = new object[] { "药物过敏" };

            //暴露史 
            exPosure.Where = "UseType = @0";
            exPosure.WhereArgs = new object[] { "暴露史" };

            //遗传病史 
            genetic.Where = "UseType = @0";
            genetic.WhereArgs = new object[] { "遗传病史" };

            //排风设施
            kitchenExhaust.Where = "UseType = @0";
            kitchenExhaust.WhereArgs = new object[] { "排风设施" };

            //燃料类型
            fuelType.Where = "UseType = @0";
            fuelType.WhereArgs = new object[] { "燃料类型" };

            //饮水
            drinkingWater.Where = "UseType = @0";
            drinkingWater.WhereArgs = new object[] { "饮水" };

            //厕所
            toilet.Where = "UseType = @0";
            toilet.WhereArgs = new object[] { "厕所" };

            //禽畜栏
            livestock.Where = "UseType = @0";
            livestock.WhereArgs = new object[] { "禽畜栏" };

            //费用支付
            payment.Where = "UseType = @0";
            payment.WhereArgs = new object[] { "费用支付" };
        }

        /// <summary>
        /// 由新建病历过来的构造函数
        /// </summary>
        public Newarchives()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            this._viewmodel = ViewModelManager.Instance.RGViewModel;
            _viewmodel.SetBabyClick = new Action(SetBabyClick);
            _viewmodel.CloseCamera = new Action(CloseCameraControl);//关闭摄像头控件
            _viewmodel.CloseForm = new Action(CloseThisForm);
            this.DataContext = this._viewmodel;

            this.Loaded += (sender, e) =>
            {
                this.txtName.Focus();
                this.txtName.SelectAll();

                DateLoad();
                this.txtCardNo.IsOpen = false;
            };
        }

        /// <summary>
        /// 点击关闭按钮的响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this._viewmodel._EditState = false;
            this._viewmodel.BsPatientInfo = new BsPatient();
            // Puts back a list of six blank disease records, each with ID 0, empty name and the
            // current time as date.
            _viewmodel.LstPatDisease = new List<BsPatDisease>()
            {
                new BsPatDisease{ ID = 0, DhName = "", Dhid = 0, DhType = 0, Patid = 0, DhDate=System.DateTime.Now },
                new BsPatDisease{ ID = 0, DhName = "", Dhid = 0, DhType = 0, Patid = 0, DhDate=System.DateTime.Now }
                ,new BsPatDisease{ ID = 0, DhName = "", Dhid = 0, DhType = 0, Patid = 0, DhDate=System.DateTime.Now }
                ,new BsPatDisease{ ID = 0, DhName = "", Dhid = 0, DhType = 0, Patid = 0, DhDate=System.DateTime.Now }
                ,new BsPatDisease{ ID = 0, DhName = "", Dhid = 0, DhType = 0, Patid = 0, DhDate=System.DateTime.Now }
                ,new BsPatDisease{ ID = 0, DhName = "", Dhid = 0, DhType = 0, Patid = 0, DhDate=System.DateTime.Now }};

            _viewmodel.Opertion1 = new BsPatDisease();
            _viewmodel.Opertion2 = new BsPatDisease();
            _viewmodel.Traumatic1 = new BsPatDisease();
            _viewmodel.Traumatic2 = new BsPatDisease();
            _viewmodel.TransFusionHistory1 = new BsPatDisease();
            _viewmodel.TransFusionHistory2 = new BsPatDisease();

            txtIDCrdNo.Text = "";
            // MinValue, an empty ID number and age 0 clear the values that the ID-card box
            // derived.
            this._viewmodel.BirthDate = DateTime.MinValue;
            this._viewmodel.IdCardNo = string.Empty;
            this._viewmodel.Age = 0;

            // The control removes itself only when its parent is a Panel; under any other parent
            // it stays in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
            this.imgPhoto.Source = null;

            // CancelThePage runs while the reference is still set. In singleton mode the shared
            // view model has already been reset above, so the next control that uses it starts out
            // blank.
            _viewmodel.CancelThePage();
            _viewmodel = null;
        }

        /// <summary>
        /// 关闭卡号查询下拉框
        /// </summary>
        private void SetBabyClick()
        {
            this.txtCardNo.IsOpen = false;
        }

        #region

        /// <summary>
        /// 保存图片到文件
        /// </summary>
        /// <param name="imageSource"></param>
        private void SaveImage(BitmapSource imgSource, string fileName)
        {
            // An existing folder is passed to FileHelper.DeleteFiles, and a missing one is
            // created, so the folder exists before the save.
            if (Directory.Exists(_directory))
            {
                FileHelper.DeleteFiles(_directory);
            }
            else
            {
                Directory.CreateDirectory(_directory);
            }
            //保存患者图片
            FileHelper.SaveImageFile(imgSource, fileName);
        }

        #endregion

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            CloseCameraControl();
        }

        /// <summary>
        /// 身份证的PreviewTextInput事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIDCrdNo_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern has no anchors, so it matches if any character of e.Text is a letter or
            // digit. Setting Handled to true discards the input.
            Regex regex = new Regex("[0-9a-zA-Z]");
            if(regex.IsMatch(e.Text))
                e.Handled = false;
            else
                e.Handled = true;
        }

        //递归迭代获取所有文本框
        private List<DependencyObject> GetVisulChildren(DependencyObject visual)
        {
            // Descends only into TextBox and ComboBox children. A text box nested inside a Grid or
            // another panel is therefore not reached.
            List<DependencyObject> children = new List<DependencyObject>();
            if (visual == null) return children;
            //使模板应用，否则混合属性中的ElementName绑定通过VisualTreeHelper取得的子对象为null，因为未应用模板时视觉树为空
            if (visual is FrameworkElement) (visual as FrameworkElement).ApplyTemplate();
            int count = VisualTreeHelper.GetChildrenCount(visual);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(visual, i);
                if (child is TextBox || child is ComboBox) 
                {
                    children.Add(child);
                    children.AddRange(GetVisulChildren(child));
                }
            }
            return children;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }
        
        /// <summary>
        /// txtIDCrdNo_GotFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIDCrdNo_GotFocus(object sender, RoutedEventArgs e)
        {
            // Removes surrounding spaces as soon as the box gets focus.
            txtIDCrdNo.Text = this.txtIDCrdNo.Text.Trim();            
        }
        
        /// <summary>
        /// 关闭摄像头控件
        /// </summary>
        private void CloseCameraControl()
        {
        }

        /// <summary>
        /// 回车跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            // Return moves focus from the card number to the name box.
            if (e.Key == Key.Return)
                txtName.Focus();
        }

        /// <summary>
        /// 只能输入0-9的数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any non-digit. For example, "5" is let through and "a" is
            // rejected.
            Regex reg = new Regex("[^0-9]");
            e.Handled = reg.IsMatch(e.Text);
        }

        /// <summary>
        /// 拍照
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTakePhoto_Click(object sender, RoutedEventArgs e)
        {
            // The button toggles. If the camera is not running, the photo is hidden and the camera
            // is shown and opened. If it is running, the current frame is captured, saved and
            // shown, and the camera is closed.
            if (!this.ctrlCamera.IsRunning)
            {
                this.imgPhoto.Visibility = Visibility.Hidden;
                this.ctrlCamera.Visibility = Visibility.Visible;
                this.btnTakePhoto.Content = "拍照";
                //开启摄像头
                this.ctrlCamera.OpenCamera();
            }
            else
            {
                // The captured image is shown first, and its Source is then cast to BitmapSource
                // for SaveImage, with the path built as folder plus backslash plus FILE_NAME.
                imgPhoto.Source = this.ctrlCamera.CaptureImageReverse();
                SaveImage((BitmapSource)imgPhoto.Source, _directory + "\\" + FILE_NAME);
                this.imgPhoto.Visibility = Visibility.Visible;
                this.ctrlCamera.Visibility = Visibility.Hidden;
                this.btnTakePhoto.Content = "重拍";
                //关闭摄像头
                this.ctrlCamera.CloseCamera();
            }
        }

        /// <summary>
        /// 关闭病人基本信息界面
        /// </summary>
        private void CloseThisForm()
        {
            // Unlike btnBack_Click, this clears only the edit and save flags and keeps the view
            // model and its data.
            this._viewmodel._EditState = false;
            this._viewmodel._SaveState = false;

            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 设置卡号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks here until the card-number settings window closes.
            FrmCardNoSetting frmCardNo = new FrmCardNoSetting();
            frmCardNo.ShowDialog();            
        }

        private void TxtPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tbox = sender as TextBox;
            Regex reg = new Regex("^[0-9]*$");
            // The check runs on the trimmed text. Surrounding spaces such as " 12 " pass the
            // match, so the box keeps them.
            string str = tbox.Text.Trim();
            StringBuilder sb = new StringBuilder();

            // Any non-digit rebuilds the text from its digits alone, so " 13a8 " becomes "138".
            // Assigning Text raises TextChanged again, but the new text matches, so the handler
            // stops there.
            if (!reg.IsMatch(str))
            {
                for (int i = 0; i < str.Length; i++)
                {
                    if (reg.IsMatch(str[i].ToString()))
                    {
                        sb.Append(str[i].ToString());
                    }
                }
                tbox.Text = sb.ToString();
                // Moves the caret to the end after the text is replaced.
                tbox.SelectionStart = tbox.Text.Length;
            }
        }

        /// <summary>
        /// 根据身份证号得到年龄,性别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtIDCrdNo_LostFocus(object sender, RoutedEventArgs e)
        {
            string idCardNo = this.txtIDCrdNo.Text.Trim();
            string birthday;
            // Any length over 13 takes the 8 characters starting at index 6 as yyyyMMdd. For
            // example, "19900307" becomes "1990-03-07". If the conversion fails, the exception is
            // swallowed and BirthDate keeps its old value.
            if(idCardNo.Length > 13)
            {
                try
                {
                    birthday = idCardNo.Substring(6, 8);
                    birthday = birthday.Insert(4, "-");
                    birthday = birthday.Insert(7, "-");
                    this._viewmodel.BirthDate = Convert.ToDateTime(birthday);                    
                }
                catch (Exception)
                {                    
                }
            }
            // Only an 18-character number sets sex, from the character at index 16: even selects
            // the female button and odd the male one. A non-digit there throws, and the exception
            // is swallowed.
            if (idCardNo.Length == 18)
            {
                try
                {
                    birthday = idCardNo.Substring(16, 1);
                    int sex = Convert.ToInt32(birthday);
                    if (sex % 2 == 0)
                    {
                        this.rabFemal.IsChecked = true;                        
                    }
                    else
                    {
                        this.rabMan.IsChecked = true;
                    } 
                }
                catch (Exception)
                {
                }
            }
            // Writes the trimmed number back to the box.
            this.txtIDCrdNo.Text = idCardNo;
        }
    }
}
