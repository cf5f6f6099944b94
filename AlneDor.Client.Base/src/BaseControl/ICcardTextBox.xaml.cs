/*
 * Keeps an inner text box and the bindable ICText property in sync both ways, and fills both with
 * a value read through ICTookit when the box is double-clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.Base.BaseControl
{
    public partial class ICcardTextBox : UserControl
    {
        public ICcardTextBox()
        {
            InitializeComponent();
        }
       /// <summary>
       /// Binding two-way by default lets edits in tbx reach a bound source without setting a
       /// binding mode.
       /// </summary>
       public static readonly DependencyProperty ICTextProperty =
           DependencyProperty.Register("ICText", typeof(string), typeof(ICcardTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public string ICText
        {
            get { return (string)GetValue(ICTextProperty); }
            set { SetValue(ICTextProperty, value); }
        }
        /// <summary>
        /// Copies an ICText change into tbx, whose TextChanged handler writes the same value back;
        /// equal values raise no further change, so this stops.
        /// </summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ICcardTextBox mrg = d as ICcardTextBox;
           
            try
            {
                mrg.tbx.Text = mrg.ICText;
            }
            finally
            {
            }

        }
        private void TextBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ICTookit obj = new ICTookit();
            string piccard = "";
            piccard = obj.ReadICCrad(12);
            tbx.Text = piccard;
            ICText = piccard;
        }
        private void tbx_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Pushes typed text into ICText and from there to any bound source.
            ICText = tbx.Text;
        }
    }
}
