// 代替外部库 MarkupConverter 的聊天框标记转换：RichTextBox 文档转 HTML（段落、文字、图片），HTML 转 RTF。
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MarkupConverter
{
    /// <summary>
    /// 标记转换
    /// </summary>
    public interface IMarkupConverter
    {
        string ConvertHtmlToRtf(string htmlText);

        string RichTextBoxToHtml(FlowDocument document, ValidationResult result);
    }

    /// <summary>
    /// 转换时发现的问题
    /// </summary>
    public class ValidationResult
    {
    }

    /// <summary>
    /// 聊天框中的图片；RelativeSource 为 HTML 中 img 的地址
    /// </summary>
    public class HtmlImage : Image
    {
        public string RelativeSource { get; set; }
    }

    /// <summary>
    /// 标记转换：只处理段落、文字、换行和图片
    /// </summary>
    public class MarkupConverter : IMarkupConverter
    {
        private static readonly Regex Paragraph = new Regex("<p[^>]*>(.*?)</p>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Part = new Regex("<img[^>]*?src\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>|<br\\s*/?>|<[^>]*>|[^<]+", RegexOptions.IgnoreCase);

        /// <summary>
        /// 每个段落转为 &lt;p&gt;…&lt;/p&gt;
        /// </summary>
        public string RichTextBoxToHtml(FlowDocument document, ValidationResult result)
        {
            StringBuilder html = new StringBuilder();
            foreach (Block block in document.Blocks)
            {
                System.Windows.Documents.Paragraph p = block as System.Windows.Documents.Paragraph;
                if (p == null) continue;
                html.Append("<p>");
                AppendInlines(html, p.Inlines);
                html.Append("</p>");
            }
            return html.ToString();
        }

        private static void AppendInlines(StringBuilder html, InlineCollection inlines)
        {
            foreach (Inline inline in inlines)
            {
                if (inline is Run)
                    html.Append(WebUtility.HtmlEncode(((Run)inline).Text));
                else if (inline is LineBreak)
                    html.Append("<br/>");
                else if (inline is Span)
                    AppendInlines(html, ((Span)inline).Inlines);
                else if (inline is InlineUIContainer && ((InlineUIContainer)inline).Child is HtmlImage)
                    html.AppendFormat("<img src=\"{0}\"/>", ((HtmlImage)((InlineUIContainer)inline).Child).RelativeSource);
            }
        }

        /// <summary>
        /// 段落转为 \par，文字按 Unicode 写出，PNG 图片文件嵌入
        /// </summary>
        public string ConvertHtmlToRtf(string htmlText)
        {
            StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Microsoft YaHei;}}\\f0 ");
            foreach (Match p in Paragraph.Matches(htmlText))
            {
                foreach (Match part in Part.Matches(p.Groups[1].Value))
                {
                    if (part.Groups[1].Success)
                        AppendPicture(rtf, part.Groups[1].Value);
                    else if (part.Value.StartsWith("<br", StringComparison.OrdinalIgnoreCase))
                        rtf.Append("\\line ");
                    else if (!part.Value.StartsWith("<"))
                        AppendText(rtf, WebUtility.HtmlDecode(part.Value));
                }
                rtf.Append("\\par ");
            }
            return rtf.Append("}").ToString();
        }

        private static void AppendText(StringBuilder rtf, string text)
        {
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c < 128)
                    rtf.Append(c);
                else
                    rtf.AppendFormat("\\u{0}?", (short)c);
            }
        }

        private static void AppendPicture(StringBuilder rtf, string fileName)
        {
            if (!File.Exists(fileName) || !fileName.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return;
            rtf.Append("{\\pict\\pngblip ");
            foreach (byte b in File.ReadAllBytes(fileName))
                rtf.Append(b.ToString("x2"));
            rtf.Append("}");
        }
    }
}
