/*
 * A control for printing EAN-13 barcodes. The user types up to twelve digits, or leaves the box
 * empty or "0" to get a generated number, and the control shows the computed thirteenth check
 * digit. tb12NumChanged cleans every edit down to digits and enables printing only for empty
 * input, "0" or exactly twelve digits. Printing turns the code into a 160 by 50 bitmap and opens a
 * print preview with the image centred on the page. Generated numbers come from a sequence service
 * keyed by NumTypeCode.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using AlneDor.Client.Base.BaseForm;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Drawing.Printing;
using DrawingBit = System.Drawing;
using DrawSizeF = System.Drawing.SizeF;
using XYHiss = AlneDor.Config;
using AlneDor.Config.Service;

namespace AlneDor.Client.Base.BaseControl
{
    public partial class ENA13CodeButton : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Matches text made only of digits, including the empty string, because * allows zero
        /// repetitions.
        /// </summary>
        static Regex intRg = new System.Text.RegularExpressions.Regex(@"^[0-9]*$");
        /// <summary>
        /// Matches exactly twelve digits, the only typed input that can be printed.
        /// </summary>
        static Regex int12Rg = new Regex(@"^[0-9]{12}$");
        public ENA13CodeButton()
        {
            InitializeComponent();
            tb12Num.TextChanged += new System.Windows.Controls.TextChangedEventHandler(tb12NumChanged);
        }

        /// <summary>
        /// The default "23" is the sequence type used when nothing else is set; GetAutoCode also
        /// restores it if the value is blank.
        /// </summary>
        public static readonly DependencyProperty NumTypeCodeProperty =
            DependencyProperty.Register("NumTypeCode", typeof(string), typeof(ENA13CodeButton), new PropertyMetadata(23.ToString()));

        public string NumTypeCode
        {
            get { return (string)GetValue(NumTypeCodeProperty); }
            set { SetValue(NumTypeCodeProperty, value); }
        }

        private void PrintCode(string code)
        {
            try
            {
                PrintDocument pd;
                // One bitmap is created and drawn on each PrintPage; it is disposed only after the
                // preview dialog closes, because pages are rendered while the dialog is open.
                DrawingBit.Bitmap imgtemp = XYHiss::ENA13Code.CreateBarCode(code, 160, 50);

                pd = new PrintDocument();
                pd.PrintPage += (s, args) =>
                {
                    args.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    args.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    // Centres the image: on a page 850 units wide, a 160-pixel image starts at
                    // (850 - 160) / 2 = 345.
                    args.Graphics.DrawImage(imgtemp
                        , new System.Drawing.Rectangle((args.PageBounds.Width - imgtemp.Width) / 2, (args.PageBounds.Height - imgtemp.Height) / 2, imgtemp.Width, imgtemp.Height)
                        , new System.Drawing.Rectangle(0, 0, imgtemp.Width, imgtemp.Height), DrawingBit.GraphicsUnit.Pixel);
                };
                PrintPreviewDialog dialog = new PrintPreviewDialog() { Document = pd };
                dialog.ShowDialog();
                dialog.Dispose();
                pd.Dispose();
                imgtemp.Dispose();
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex);
            }
        }

        /// <summary>
        /// 输入12位条形码，返回第13位校验码
        /// </summary>
        /// <param name="Numbers12bit"></param>
        /// <returns></returns>
        private static int GetThirteenthNum(string Numbers12bit)
        {
            // The input must have at least twelve leading digit characters, or int.Parse or the
            // indexing throws. The loop visits i = 0, 2, ..., 10, adds the digit at i to the first
            // sum and the digit at i + 1 to the second, and the second sum is later weighted by 3.
            int 偶数和 = 0;
            int 奇数和 = 0;
            for (int i = 0; i < 11; i = i + 2)
            {
                偶数和 = 偶数和 + int.Parse(Numbers12bit[i].ToString());
                奇数和 = 奇数和 + int.Parse(Numbers12bit[i + 1].ToString());
            }
            int 识别数字 = 偶数和 + 奇数和 * 3;
            // Integer division keeps only the last decimal digit. Example 400638133393: the sums
            // are 20 and 23, 20 + 69 = 89, 89 - 80 = 9, so the check digit is 10 - 9 = 1.
            识别数字 = 识别数字 - 识别数字 / 10 * 10;
            if (识别数字 == 0)
            {
                return 0;
            }
            else
            {
                return 10 - 识别数字;
            }
        }

        private void tbMouseDown_Click(object sender, RoutedEventArgs e)
        {
            // Opens popupMenu.
            popupMenu.IsOpen = true;
        }

        /// <summary>
        /// 改变12位条形码输入框的内容
        /// </summary>
        /// <param name="text"></param>
        private void Set12NumTextValue(string text)
        {
            //vertion1该改变输入框内容的方法会触发TextChanged事件，所以自动打印时会调用2次打印
            //vertion2用先移除再添加方式，暂时解决该问题
            tb12Num.TextChanged -= new System.Windows.Controls.TextChangedEventHandler(tb12NumChanged);
            tb12Num.Text = text;
            tb12Num.TextChanged += new System.Windows.Controls.TextChangedEventHandler(tb12NumChanged);
        }

        private string GetAutoCode()
        {
            if (string.IsNullOrWhiteSpace(NumTypeCode))
                NumTypeCode = 23.ToString();
            // The sequence value's string becomes the code; GetThirteenthNum needs its first
            // twelve characters to be digits.
            string code = CommonServices.GenernateSequenceNoLoactionID(NumTypeCode, "", 0).ToString();
            // Written through Set12NumTextValue so the box shows the code without running the
            // cleaning handler.
            Set12NumTextValue(code);
            tbk13thNum.Text = GetThirteenthNum(code).ToString();
            return code;
        }

        private void AutoPrintClick(object sender, RoutedEventArgs e)
        {
            // Always prints a newly generated number, ignoring whatever is typed.
            PrintCode(GetAutoCode());
        }

        /// <summary>
        /// 输入
        /// 12位生成13位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb12NumChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as System.Windows.Controls.TextBox;
            string text = textBox.Text.Trim();
            if (!intRg.IsMatch(text))//过滤非数字
            {
                StringBuilder sb = new StringBuilder();
                // Keeps the digits in order and stops at twelve; for example, "12a-34" becomes
                // "1234".
                for (int i = 0; i < text.Length; i++)
                {
                    if (intRg.IsMatch(text[i].ToString()))
                    {
                        sb.Append(text[i].ToString());
                        if (sb.Length == 12)//长度为12
                            break;
                    }
                }
                text = sb.ToString();
            }
            else if (text.Length > 12)//非数字的判断完毕；超长12
                text = text.Remove(12);
            Set12NumTextValue(text);
            // Replacing the text moves the caret, so it is put back at the end for continued
            // typing.
            textBox.SelectionStart = textBox.Text.Length;
            //根据输入的12位显示第13位，没有输入则不显示
            tbk13thNum.Text = "";
            // Empty input or "0" means a number will be generated at print time, so printing stays
            // enabled with no check digit shown; partial input disables it.
            if (string.IsNullOrWhiteSpace(text) || text == "0")
                tbPrint.IsEnabled = true;
            else
            {
                if (int12Rg.IsMatch(text))
                {
                    tbk13thNum.Text = GetThirteenthNum(text).ToString();
                    tbPrint.IsEnabled = true;
                }
                else
                    tbPrint.IsEnabled = false;
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void PrintClick(object sender, RoutedEventArgs e)
        {
            string code = tb12Num.Text.Trim();
            // Same rule as the TextChanged handler: empty or "0" generates a number, and anything
            // other than exactly twelve digits prints nothing.
            if (string.IsNullOrWhiteSpace(code) || code == "0")
                code = GetAutoCode();
            else if (!int12Rg.IsMatch(code))
                return;
            PrintCode(code);
        }
    }
}
