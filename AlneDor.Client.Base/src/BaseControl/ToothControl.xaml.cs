/*
 * A user control that keeps four text boxes in step with one Text string of the form
 * "1-a|2-b|3-c|4-d". Setting Text splits it on '|' and writes each keyed value into its box, while
 * editing a box rebuilds Text from the non-empty trimmed boxes. The two directions feed each
 * other, and the trimmed comparison stops a matching box from being rewritten. An event-args type
 * derives an old and new star state from the current one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// Interaction logic for ToothControl.xaml
    /// </summary>
    public partial class ToothControl : UserControl
    {
        public ToothControl()
        {
            this.InitializeComponent();
        }
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ToothControl), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(ToothControl.OnTextChanged)));
        public string Text
        {
            get
            {
                return (string)this.GetValue(ToothControl.TextProperty);
            }
            set
            {
                this.SetValue(ToothControl.TextProperty, value);
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToothControl c = (ToothControl)d;
            // Null or whitespace-only text clears all four boxes, and each clear fires
            // txt_TextChanged, which sets Text to "".
            if (e.NewValue == null || e.NewValue.ToString().Trim() == string.Empty)
            {
                c.txt1.Text = "";
                c.txt2.Text = "";
                c.txt3.Text = "";
                c.txt4.Text = "";
                return;
            }

            string text = e.NewValue.ToString();
            // A piece with no '-' is skipped. Any other key is ignored.
            string[] text1s = text.Split('|');
            foreach (string text1 in text1s)
            {
                // A split limited to two parts keeps any later '-' in the value: "2-a-b" gives key
                // "2" and value "a-b".
                string[] text2 = text1.Split(new char[] { '-' }, 2);
                if (text2.Length < 2)
                    continue;
                // A box whose key is absent from non-empty text keeps its previous content.
                switch (text2[0])
                {
                    case "1":
                        if (c.txt1.Text.Trim() != text2[1]) c.txt1.Text = text2[1];
                        break;
                    case "2":
                        if (c.txt2.Text.Trim() != text2[1]) c.txt2.Text = text2[1];
                        break;
                    case "3":
                        if (c.txt3.Text.Trim() != text2[1]) c.txt3.Text = text2[1];
                        break;
                    case "4":
                        if (c.txt4.Text.Trim() != text2[1]) c.txt4.Text = text2[1];
                        break;
                }
            }
        }

        /// <summary>
        /// All four boxes share this handler, so every keystroke rebuilds Text, which runs
        /// OnTextChanged; a box is written again only when its trimmed text differs.
        /// </summary>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = "";
            if(txt1.Text.Trim()!=string.Empty)
                text="1-"+txt1.Text.Trim();
            if(txt2.Text.Trim()!=string.Empty)
                text=text+"|2-"+txt2.Text.Trim();
            if(txt3.Text.Trim()!=string.Empty)
                text=text+"|3-"+txt3.Text.Trim();
            if(txt4.Text.Trim()!=string.Empty)
                text=text+"|4-"+txt4.Text.Trim();
            // Trimming '|' removes the leading separator left when box 1 is empty: boxes 2 and 4
            // holding "x" and "y" give "|2-x|4-y", which becomes "2-x|4-y".
            this.Text = text.Trim(new char[]{'|'});
        }
    }
    public class StarStateChangedEventArgs : EventArgs
    {
        public StarState OldState { get; private set; }
        public StarState NewState { get; private set; }
        /// <summary>
        /// Only the current state is passed in, and the old state is taken to be its opposite, so
        /// any value other than On gives On to Off.
        /// </summary>
        public StarStateChangedEventArgs(StarState current)
        {
            if (current == StarState.On)
            {
                this.OldState = StarState.Off;
                this.NewState = StarState.On;
            }
            else
            {
                this.OldState = StarState.On;
                this.NewState = StarState.Off;
            }
        }
    }
}
