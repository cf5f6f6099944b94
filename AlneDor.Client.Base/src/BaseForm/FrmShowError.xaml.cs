/*
 * A message and error window used through the static Show overloads, all of which pass into
 * ShowMethod. ShowMethod runs on the application dispatcher, builds the main text and the detail
 * text, and opens a new window without blocking on it. When an exception is given, its message
 * replaces the caller's text, and connection or name-resolution failures are replaced by a fixed
 * network hint. These failures are recognised whether thrown directly, wrapped once in
 * TargetInvocationException, or inside an AggregateException. The details panel starts hidden and
 * btnShow toggles it, switching the window between two fixed heights.
 */
using System;
using System.Windows;
using System.Windows.Input;
using AlneDor.Toolkit;
using AlneDor.Config.Common;
using AlneDor.Config;
using AlneDor.Framework.Services;
using System.Net;
using System.Reflection;

namespace AlneDor.Client.Base.BaseForm 
{
    /// <summary>
    /// FrmShowError
    /// </summary>
    public partial class FrmShowError : Window
    {
        /// <summary>
        /// MouseMove
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only when the event reaches the window with the left button held
            // down.
            if (sender is Window && e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }


        /// <summary>
        /// 异常
        /// </summary>
        private Exception exception = null;

        /// <summary>
        /// 构造
        /// </summary>
        private FrmShowError()
        {
            InitializeComponent();

            this.ContentRendered += (object sender, EventArgs e) =>
            {
            };
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Caption
        {
            // Write-only, so setting it sends the value straight to the caption text block. It
            // works in ShowMethod's object initializer because that runs after
            // InitializeComponent.
            set
            {
                this.tbkCaption.Text = value;
            }
        }

        /// <summary>
        /// 消息框内容
        /// </summary>
        public string MessageBoxText
        {
            set
            {
                this.tbkMessageBoxText.Text = value;
            }
        }

        /// <summary>
        /// 详细说明
        /// </summary>
        public string MessageBoxDetailedText
        {
            private get
            {
                return tbkMessageBoxDetailedText.Text;
            }
            set
            {
                this.tbkMessageBoxDetailedText.Text = value;
            }
        }

        public static void Show(string messageBoxText, string messageBoxDetailedText, string caption)
        {
            // Overloads that take an exception ignore messageBoxDetailedText, because ShowMethod
            // builds the details from the exception.
            ShowMethod(messageBoxText, messageBoxDetailedText, caption, null);
        }

        /// <summary>
        /// When both text and an exception are given, the exception's message is shown and
        /// messageBoxText is discarded.
        /// </summary>
        public static void Show(string messageBoxText, Exception ex, string caption)
        {
            ShowMethod(messageBoxText, null, caption, ex);
        }

        public static void Show(string messageBoxText)
        {
            // With no caption, ShowMethod falls back to the default caption 系统消息.
            ShowMethod(messageBoxText, null, null, null);
        }

        public static void Show(string messageBoxText, string caption)
        {
            ShowMethod(messageBoxText, null, caption, null);
        }

        public static void Show(Exception ex)
        {
            ShowMethod(null, null, null, ex);
        }

        public static void Show(Exception ex, string messageBoxText, string caption)
        {
            ShowMethod(messageBoxText, null, caption, ex);
        }

        public static void Show(Exception ex, string caption)
        {
            ShowMethod(null, null, caption, ex);
        }

        private static void ShowMethod(string messageBoxText, string messageBoxDetailedText, string caption, Exception ex)
        {
            // Dispatcher.Invoke runs the delegate synchronously on the UI thread, so Show can be
            // called from a worker thread. The arguments are passed through the delegate's
            // parameters.
            Application.Current.Dispatcher.Invoke(
            new Action<string, string, string, Exception>(
                        (string paramMessageBoxText, string paramMessageBoxDetailedText, string paramCaption, Exception paramEx) =>
                {
                    // For example, Show("保存失败", ex, null) displays ex.Message, not 保存失败.
                    string messageStr = paramEx == null ? paramMessageBoxText : paramEx.Message;

                    // Only ConnectFailure and NameResolutionFailure get the network hint. Other
                    // web errors keep their own message.
                    if (paramEx is WebException)
                    {
                        WebException webex = paramEx as WebException;

                        if (webex.Status == WebExceptionStatus.ConnectFailure || webex.Status == WebExceptionStatus.NameResolutionFailure)
                            messageStr = "无法连接到互联网！" + Environment.NewLine + "请检查网络连接情况，稍候再试！";

                    }

                    // Only one level of wrapping is unwrapped: the direct InnerException is
                    // checked, and nothing deeper.
                    if (paramEx is TargetInvocationException)
                    {
                        if ((paramEx as TargetInvocationException).InnerException is WebException)
                        {
                            WebException webex = (paramEx as TargetInvocationException).InnerException as WebException;

                            if (webex.Status == WebExceptionStatus.ConnectFailure || webex.Status == WebExceptionStatus.NameResolutionFailure)
                                messageStr = "无法连接到互联网！" + Environment.NewLine + "请检查网络连接情况，稍候再试！";

                        }
                    }

                    if (paramEx is AggregateException)
                    {
                        // The message is reset and rebuilt only from network failures among the
                        // inner exceptions. If none of them is a connect or DNS failure, the
                        // exception message is kept. If several are, the network text is repeated once
                        // per failure.
                        if ((paramEx as AggregateException).InnerExceptions != null && (paramEx as AggregateException).InnerExceptions.Count > 0)
                        {
                            messageStr = "";
                            foreach (var item in (paramEx as AggregateException).InnerExceptions)
                            {
                                if (item is WebException)
                                {
                                    WebException webex = item as WebException;

                                    if (webex.Status == WebExceptionStatus.ConnectFailure || webex.Status == WebExceptionStatus.NameResolutionFailure)
                                        messageStr = messageStr + "无法连接到互联网！" + Environment.NewLine + "请检查网络连接情况，稍候再试！";

                                }
                            }
                            // For example, inner exceptions [ConnectFailure WebException,
                            // InvalidOperationException] give the network text once. A list with
                            // no network failure falls back to the aggregate's own message.
                            if (messageStr == "")
                                messageStr = paramEx.Message;
                        }
                    }
                    

                    // Any failure while creating or showing the window is swallowed, so displaying
                    // an error never throws back to the caller.
                    try
                    {
                        new FrmShowError()
                        {
                            // Without an exception, the details are the caller's detailed text,
                            // which is null for every overload except the first. With one, they
                            // combine the message, source, target site, inner message and stack
                            // trace.
                            Caption = string.IsNullOrEmpty(paramCaption) ? "系统消息" : paramCaption,
                            MessageBoxText = messageStr,
                            MessageBoxDetailedText = paramEx == null ? paramMessageBoxDetailedText : string.Format(
                            "错误信息:{0}\r\n错误源:{1}\r\n异常方法:{2}\r\n{3}{4}", paramEx.Message, paramEx.Source, paramEx.TargetSite, paramEx.InnerException == null ? string.Empty : paramEx.InnerException.Message, paramEx.StackTrace == null ? "" : paramEx.StackTrace),
                            //转发异常使用
                            exception = paramEx
                        }.Show();
                    }
                    catch (Exception)
                    {

                    }
                }), messageBoxText, messageBoxDetailedText, caption, ex);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Launches a protocol URI through the shell with the constant appended. If no handler is
        /// registered, the exception's message is shown instead.
        /// </summary>
        private void btnContact_Click(object sender, EventArgs e)
        {
            const string QQ = "10001";
            try
            {
                //打开QQ对话框，连接目标 QQ
                System.Diagnostics.Process.Start("tencent://message/?Menu=yes&uin=" + QQ);
            }
            catch (Exception ex)
            {
                AlneDor.Toolkit.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The window height switches between two fixed values instead of fitting its content, so
        /// the expanded size must leave room for the details border.
        /// </summary>
        private void btnShow_Click(object sender, EventArgs e)
        {
            if (this.borderDetailedText.Visibility == Visibility.Collapsed)
            {
                this.borderDetailedText.Visibility = Visibility.Visible;
                this.Height = 503;
            }
            else
            {
                this.borderDetailedText.Visibility = Visibility.Collapsed;
                this.Height = 247.2;
            }
        }
    }
}
