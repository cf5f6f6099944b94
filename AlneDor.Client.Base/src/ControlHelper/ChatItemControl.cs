using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace AlneDor.Client.Base.ControlHelper
{
    /// <summary>
    /// 聊天记录中的一条消息：发言人（及时间）一行，下面是RTF格式的内容
    /// </summary>
    public abstract class ChatItemControl : UserControl
    {
        /// <summary>
        /// 发言人编号
        /// </summary>
        public string UserID { get; private set; }

        protected ChatItemControl(string rtfText, string userID, string ownerName, DateTime time, bool isShowTime, HorizontalAlignment alignment, Brush background)
        {
            UserID = userID;
            StackPanel panel = new StackPanel { Margin = new Thickness(5), HorizontalAlignment = alignment };
            panel.Children.Add(new TextBlock
            {
                Text = isShowTime ? string.Format("{0}  {1:yyyy-MM-dd HH:mm:ss}", ownerName, time) : ownerName,
                Foreground = Brushes.Gray,
                HorizontalAlignment = alignment
            });
            RichTextBox rtb = new RichTextBox { IsReadOnly = true, BorderThickness = new Thickness(0), Background = background, MaxWidth = 400, IsDocumentEnabled = true };
            if (!string.IsNullOrEmpty(rtfText))
            {
                TextRange range = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
                using (MemoryStream ms = new MemoryStream(Encoding.Default.GetBytes(rtfText)))
                {
                    range.Load(ms, DataFormats.Rtf);
                }
            }
            panel.Children.Add(new Border { CornerRadius = new CornerRadius(4), Background = background, Padding = new Thickness(4), HorizontalAlignment = alignment, Child = rtb });
            Content = panel;
        }
    }

    /// <summary>
    /// 自己发出的消息（靠右）
    /// </summary>
    public class MyChatItemControl : ChatItemControl
    {
        public MyChatItemControl(string rtfText, string userID, string ownerName, DateTime time, bool isShowTime)
            : base(rtfText, userID, ownerName, time, isShowTime, HorizontalAlignment.Right, new SolidColorBrush(Color.FromRgb(0xD6, 0xF0, 0xFF)))
        {
        }
    }

    /// <summary>
    /// 对方发来的消息（靠左）
    /// </summary>
    public class OtherChatItemControl : ChatItemControl
    {
        public OtherChatItemControl(string rtfText, string userID, string ownerName, DateTime time, bool isShowTime)
            : base(rtfText, userID, ownerName, time, isShowTime, HorizontalAlignment.Left, new SolidColorBrush(Color.FromRgb(0xF0, 0xF0, 0xF0)))
        {
        }
    }
}
