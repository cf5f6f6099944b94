/*
 * A WPF user control that holds the 12-digit body of an EAN-13 barcode in a text box, shows its
 * check digit beside it, and prints the barcode through a print preview. Setting the Text property
 * pushes the value into tb12Num, and every change to tb12Num runs tb12NumChanged. That handler
 * keeps only digits, caps them at 12, computes the check digit and enables or disables printing.
 * When printing with an empty or "0" entry, a sequence number is fetched from the common service
 * using NumTypeCode. That number is written back through Set12NumTextValue, so the filter does not
 * run again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Text;
using AlneDor.IServices.Common;
using AlneDor.Framework.Services;
using AlneDor.Client.Base.BaseForm;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// ENA13CodeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ENA13CodeControl : System.Windows.Controls.UserControl
    {
        public ENA13CodeControl()
        {
            InitializeComponent();
            // The handler is attached after InitializeComponent, since tb12Num only exists once
            // the XAML has loaded.
            tb12Num.TextChanged += tb12NumChanged;
        }

        public String NumTypeCode
        {
            get
            {
                return (String)this.GetValue(NumTypeCodeProperty);
            }
            set
            {
                this.SetValue(NumTypeCodeProperty, value);

            }

        }

        /// <summary>
        /// The default is "23", and GetAutoCode falls back to the same value when NumTypeCode is
        /// blank.
        /// </summary>
        public static readonly DependencyProperty NumTypeCodeProperty = DependencyProperty.Register("NumTypeCode", typeof(String), typeof(ENA13CodeControl), new PropertyMetadata((23).ToString()));

        /// <summary>
        /// 条码前12位内容
        /// </summary>
        public String Text
        {
            get
            {
                return (String)this.GetValue(TextProperty);
            }
            set
            {
                this.SetValue(TextProperty, value);

            }

        }

        /// <summary>
        /// Setting Text makes OnTextChanged assign tb12Num.Text, which fires tb12NumChanged, so
        /// bound values are filtered exactly like typed ones.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(ENA13CodeControl), new FrameworkPropertyMetadata("",
            new PropertyChangedCallback(OnTextChanged)));

        /// <summary>
        /// ENA13Code按钮的内容
        /// </summary>
        public String BtContent
        {
            get
            {
                return (String)this.GetValue(BtContentProperty);
            }
            set
            {
                this.SetValue(BtContentProperty, value);

            }

        }

        public static readonly DependencyProperty BtContentProperty = DependencyProperty.Register("BtContent", typeof(string), typeof(ENA13CodeControl), new PropertyMetadata(""));

        /// <summary>
        /// ENA13Code按钮的背景色
        /// </summary>
        public System.Windows.Media.Brush BtBackground
        {
            get
            {
                return (System.Windows.Media.Brush)this.GetValue(BtBackgroundProperty);
            }
            set
            {
                this.SetValue(BtBackgroundProperty, value);

            }

        }

        /// <summary>
        /// The default brush comes from converting the colour name "Transparent" with
        /// BrushConverter.
        /// </summary>
        public static readonly DependencyProperty BtBackgroundProperty
            = DependencyProperty.Register("BtBackground", typeof(System.Windows.Media.Brush), typeof(ENA13CodeControl),
            new PropertyMetadata((new BrushConverter()).ConvertFromString(System.Drawing.Color.Transparent.Name)));

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null new value is shown as an empty string.
            if (e.NewValue != e.OldValue)
            {
                (d as ENA13CodeControl).tb12Num.Text = e.NewValue == null ? "" : e.NewValue.ToString();
            }
        }

        /// <summary>
        /// 打印条码
        /// </summary>
        /// <param name="code"></param>
        private void PrintCode(string code)
        {
            try
            {
                // The image size in pixels is 160 by 50.
                var Width = 160;
                var Height = 50;
                using (Bitmap imgtemp = AlneDor.Config.ENA13Code.CreateBarCode(code, Width, Height))
                using (PrintDocument p = new PrintDocument())
                using (PrintPreviewDialog preViewDialog = new PrintPreviewDialog())
                {
                // Draws the image centred on the page: on a page 850 wide, the 160-wide image
                // starts at x = (850 - 160) / 2 = 345.
                p.PrintPage += (s, args) =>
                {
                    args.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    args.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    args.Graphics.DrawImage(imgtemp,
                    new System.Drawing.Rectangle((args.PageBounds.Width - imgtemp.Width) / 2, (args.PageBounds.Height - imgtemp.Height) / 2, imgtemp.Width, imgtemp.Height),
                        new System.Drawing.Rectangle(0, 0, imgtemp.Width, imgtemp.Height), GraphicsUnit.Pixel);
                };

                preViewDialog.Document = p;
                // ShowDialog blocks until the preview closes, and only then do the using blocks
                // dispose the image, document and dialog the PrintPage handler relies on.
                preViewDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
            }
        }

        /// <summary>
        /// 计算12位数字的第十三位（国际13位条码的校验位）
        /// </summary>
        /// <returns></returns>
        private static int GetThirteenthNum(string Numbers12bit)
        {
            // Needs at least 12 digit characters, otherwise int.Parse or the indexer throws.
            // Indexes 0, 2, …, 10 are summed plainly, and indexes 1, 3, …, 11 are summed and
            // weighted by 3.
            var sum_odd = 0;    //奇数之和
            var sum_even = 0;   //偶数之和

            for (int i = 0; i < 11; i += 2)
            {
                sum_odd += int.Parse(Numbers12bit[i].ToString());
                sum_even += int.Parse(Numbers12bit[i + 1].ToString());
            }

            // Example with "400638133393": the plain sum is 4+0+3+1+3+9 = 20 and the weighted sum
            // is (0+6+8+3+3+3)*3 = 69, giving 89.
            var all = sum_odd + sum_even * 3;

            // Keeps the last decimal digit, so 89 becomes 9 and the result is 10 - 9 = 1.
            all -= (all / 10) * 10;
            // A remainder of 0 yields 0 instead of 10, keeping the check digit a single digit.
            if (all == 0)
            {
                return 0;
            }
            return 10 - all;
        }

        /// <summary>设置12位内容文本框值，避免触发TextChanged事件</summary>
        /// <param name="text"></param>
        private void Set12NumTextValue(string text)
        {
            // Detaching the handler keeps this write from re-entering tb12NumChanged.
            tb12Num.TextChanged -= tb12NumChanged;
            tb12Num.Text = text;
            tb12Num.TextChanged += tb12NumChanged;
        }

        /// <summary>获取生成的条码</summary>
        /// <returns></returns>
        private string GetAutoCode()
        {
            if (string.IsNullOrWhiteSpace(NumTypeCode)) NumTypeCode = (23).ToString();
            ICommonServices commonServices = ServiceTaker.GetService<ICommonServices>();
            // The service's number is used as the 12-digit body, and its check digit is computed
            // from it directly.
            string code = commonServices.GenernateSequenceNoLoactionID(NumTypeCode, "", 0).ToString();
            Set12NumTextValue(code);
            tbk13thNum.Text = GetThirteenthNum(code).ToString();
            return code;
        }

        #region 内容输入限制
        /// <summary>
        /// intRg also matches the empty string, while int12Rg accepts exactly twelve digits.
        /// </summary>
        static Regex intRg = new Regex(@"^[0-9]*$");
        static Regex int12Rg = new Regex(@"^[0-9]{12}$");
        private void tb12NumChanged(object sender, TextChangedEventArgs e)
        {
            System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
            string text = tb.Text.Trim();
            // If any non-digit is present, the digits are kept in order up to twelve, for example
            // "12a34" becomes "1234".
            if (!intRg.IsMatch(text))
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < text.Length; i++)
                {
                    if (intRg.IsMatch(text[i].ToString()))
                    {
                        sb.Append(text[i].ToString());
                        if (sb.Length == 12)
                        {
                            break;
                        }
                    }
                }

                text = sb.ToString();

            }
            else if (text.Length > 12) text = text.Remove(12);
            Set12NumTextValue(text);
            // Rewriting the text resets the caret, so it is moved back to the end.
            tb.SelectionStart = tb.Text.Length;
            tbk13thNum.Text = "";
            // An empty or "0" entry keeps Print enabled because PrintClick then generates a
            // number. Otherwise only exactly twelve digits enable printing and show a check digit.
            if (string.IsNullOrWhiteSpace(text) || text == "0") tbPrint.IsEnabled = true;
            else
            {
                if (int12Rg.IsMatch(text))
                {
                    tbk13thNum.Text = GetThirteenthNum(text).ToString();
                    tbPrint.IsEnabled = true;
                }
                else tbPrint.IsEnabled = false;
            }
        }
        #endregion

        private void PrintClick(object sender, RoutedEventArgs e)
        {
            string code = tb12Num.Text.Trim();
            // Uses the same empty-or-"0" rule as the input filter to decide on auto-generation.
            if (string.IsNullOrWhiteSpace(code)||code=="0") code = GetAutoCode();
            else
            {
                // Any other entry must be exactly twelve digits, or a message is shown and nothing
                // is printed.
                if (!int12Rg.IsMatch(code))
                {
                    FrmMessageRemind.Show("请输入12位整数！", "系统提示");
                    return;
                }
            }
            PrintCode(code);
        }
    }
}
