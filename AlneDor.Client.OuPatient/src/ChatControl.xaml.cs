using Microsoft.Win32;
using MarkupConverter;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using ESPlus.Application.CustomizeInfo.Passive;
using ESPlus.Application.Group.Passive;
using Telemedicine;
using AlneDor.Config;
using ESBasic.Helpers;
using ESPlus.Application;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.Client.Base.ControlHelper;
using RisCaptureLib;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// ChatControl.xaml 的交互逻辑
    /// </summary>
    public partial class ChatControl : UserControl
    {
        private MarkupConverter.IMarkupConverter markupConverter;
        private string _UserID = "";
        private string _DestUserID = "";
        private string _GroupID = "";

        private ICustomizeOutter _CustomizeInfoOutter = null;
        private IGroupOutter _GroupOutter = null;

        readonly ScreenCaputre screenCaputre = new ScreenCaputre();
        Size? lastSize = null;
        /// <summary>
        /// Screen captures and received chat images are stored here.
        /// </summary>
        private string PATH = AppDomain.CurrentDomain.BaseDirectory + "temp\\";

        private DateTime LastChatTime = DateTime.Now;
        private bool _IsShowTime = true;
        public ChatControl()
        {
            this.InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            markupConverter = new MarkupConverter.MarkupConverter();
            this.screenCaputre.ScreenCaputred += new EventHandler<ScreenCaputredEventArgs>(this.OnScreenCaputred);

            this.screenCaputre.ScreenCaputreCancelled += new EventHandler<EventArgs>(this.OnScreenCaputreCancelled);

            this.LastChatTime = AlneDor.Config.Service.DBClientService.GetServerTime();
        }
        private void OnScreenCaputreCancelled(object sender, EventArgs e)
        { }
        private void OnScreenCaputred(object sender, ScreenCaputredEventArgs e)
        {
            // A GUID name keeps captures from overwriting each other in the shared temp folder.
            var fileName = Guid.NewGuid().ToString() + ".png";
            var image_path = PATH + fileName;
            if (!Directory.Exists(PATH)) Directory.CreateDirectory(PATH);

            Telemedicine.FileHelper.SaveImage(e.Bmp, image_path);
            PasteImage(image_path);
        }
        private void PasteImage(string fileName)
        {
            HtmlImage image = new HtmlImage();
            BitmapImage bmp = new BitmapImage();
            // OnLoad reads the whole file during EndInit, so the file is not held open afterwards.
            bmp.CacheOption = BitmapCacheOption.OnLoad;
            bmp.BeginInit();
            bmp.UriSource = new Uri(fileName, UriKind.RelativeOrAbsolute);
            bmp.EndInit();

            image.Source = bmp;
            // Keeps only the file name after the last backslash, e.g. "C:\app\temp\a.png" gives
            // "a.png"; with no backslash the whole string is kept.
            image.RelativeSource = fileName.Substring(fileName.LastIndexOf("\\") + 1, fileName.Length - 1 - fileName.LastIndexOf("\\"));
            image.Stretch = Stretch.Uniform;
            // Creating the container with a TextPointer inserts the image at the caret.
            new System.Windows.Documents.InlineUIContainer(image, this.rtbSendText.Selection.Start);
        }


        /// <summary>
        /// One-to-one mode; the group outter stays null, so sending goes to friendID.
        /// </summary>
        public void Initialize(string userID, string friendID, ICustomizeOutter customizeInfoOutter)
        {

            this._UserID = userID;
            this._DestUserID = friendID;

            this._CustomizeInfoOutter = customizeInfoOutter;
        }

        /// <summary>
        /// Group mode; a non-null group outter makes every send a broadcast to groupID.
        /// </summary>
        public void Initialize(string userID, string groupID, IGroupOutter groupOutter, ICustomizeOutter customizeInfoOutter)
        {
            this._UserID = userID;
            this._GroupID = groupID;

            this._CustomizeInfoOutter = customizeInfoOutter;
            this._GroupOutter = groupOutter;
        }

        public void ShowOtherTextChat(string userID, TextChatContract contract)
        {
            // Network callbacks can arrive off the UI thread; the call is re-run synchronously on
            // the dispatcher before any control is touched.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ESBasic.CbGeneric<string, TextChatContract>(this.ShowOtherTextChat), userID, contract);
                return;
            }
            // Uses the same one-minute rule as sending, so incoming and outgoing messages share
            // one LastChatTime.
            TimeSpan ts = AlneDor.Config.Service.DBClientService.GetServerTime() - LastChatTime;
            if (ts.TotalMinutes >= 1)
            {
                this._IsShowTime = true;
                LastChatTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            }
            else this._IsShowTime = false;

            // Image sources in the incoming HTML are rewritten to point into the local temp
            // folder, and the image bytes from the contract are written there before the HTML is
            // turned into RTF.
            string text = Telemedicine.FileHelper.ReplaceImgURL(contract.Text, PATH);
            var imgArr = contract.LocalEmotionArray;
            if (contract.ImageURL != null)
            {
                    string[] imgUrl = contract.ImageURL;
                    Telemedicine.FileHelper.SaveContractImage(imgArr, imgUrl);
            }

            string rtfText = markupConverter.ConvertHtmlToRtf(text);
            this.spnlContent.Children.Add(new OtherChatItemControl(rtfText, userID, contract.OwnerName, DateTime.Now,this._IsShowTime));
            this.ConversationScrollViewer.ScrollToBottom();
        }

        public void ShowSystemMessage(string message)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new ESBasic.CbGeneric<string>(this.ShowSystemMessage), message);
                return;
            }
        }

        private void HandleSentResult(bool succeed, object tag)
        {
            // The counter is clamped so it never goes below zero.
            this.sendingCount--;
            if (this.sendingCount <= 0)
            {
                this.sendingCount = 0;
            }

            if (!succeed)
            {
                FrmMessageRemind.Show("因为网络原因，刚才的消息尚未发送成功！");
            }
        }

        private int sendingCount = 0;
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {

            // A time header is shown only when at least one minute of server time has passed since
            // the last shown header; LastChatTime moves forward only then.
            TimeSpan ts = AlneDor.Config.Service.DBClientService.GetServerTime() - LastChatTime;
            if (ts.TotalMinutes >= 1)
            {
                this._IsShowTime = true;
                LastChatTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            }
            else this._IsShowTime = false;

            TextChatContract contract = new TextChatContract();
            MarkupConverter.ValidationResult result = new MarkupConverter.ValidationResult();
            contract.OwnerName = UserProfiles.UserName;
            contract.Text = markupConverter.RichTextBoxToHtml(rtbSendText.Document,result);
            if (contract.Text.Trim() == "") return;

            string newText = "";
            string s = contract.Text;
            int indexS = s.Length;
            while (indexS > 0)
            {
                // Splits the HTML into paragraphs and keeps only non-empty ones; each paragraph is
                // assumed to start with the three characters "<p>" and end with "</p>". The loop
                // stops when no "</p>" remains or it sits before index 3.
                int indexSub = s.IndexOf("</p>");
                if (indexSub < 3) break;
                string str1 = s.Substring(3, indexSub - 3);
                if (str1.Trim().Length > 0)
                {
                    newText = newText + "<p>" + str1 + "</p>";
                    // Skips the 3 opening and 4 closing tag characters plus the kept text, e.g.
                    // "<p>hi</p>" removes 2 + 3 + 4 = 9 characters.
                    s = s.Substring(str1.Length + 3 + 4);
                }
                else s = s.Substring(3 + 4);
                indexS = s.Length;
            }

            // A message made only of empty paragraphs is never shown or sent.
            if (newText.Length > 0) contract.Text = newText;
            else return;

            string text = Telemedicine.FileHelper.ReplaceImgURL(contract.Text, PATH);
            string[] imgUrl = Telemedicine.FileHelper.GetHtmlImageUrlList(contract.Text);
            contract.ImageURL = imgUrl;
            contract.LocalEmotionArray = Telemedicine.FileHelper.GetImageArr(imgUrl);

            // The message is echoed locally and the input cleared before the network send, so it
            // shows even if the send fails.
            string rtfText = markupConverter.ConvertHtmlToRtf(text);
            this.spnlContent.Children.Add(new MyChatItemControl(rtfText, _UserID, contract.OwnerName, DateTime.Now, _IsShowTime));
            this.ConversationScrollViewer.ScrollToBottom();
            rtbSendText.Document.Blocks.Clear();

            byte[] bytes = SerializeHelper.SerializeObject(contract);
            ResultHandler handler = new ResultHandler(HandleSentResult);
            // A group ID set through the four-argument Initialize sends to the whole group;
            // otherwise the message goes to the single friend and needs the customize outter to be
            // set.
            if (this._GroupOutter != null)
                this._GroupOutter.Broadcast(this._GroupID, 100, SerializeHelper.SerializeObject(contract), ESFramework.ActionTypeOnChannelIsBusy.Continue);
            else
                this._CustomizeInfoOutter.Send(_DestUserID, 0, SerializeHelper.SerializeObject(contract));

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Short pause before the capture starts.
            System.Threading.Thread.Sleep(300);
            screenCaputre.StartCaputre(30, lastSize);
        }


        private void btnSend_KeyDown(object sender, KeyEventArgs e)
        {
            TextChatContract contract = new TextChatContract();
            MarkupConverter.ValidationResult result = new MarkupConverter.ValidationResult();
            contract.Text = markupConverter.RichTextBoxToHtml(rtbSendText.Document, result);

            string text = Telemedicine.FileHelper.ReplaceImgURL(contract.Text, PATH);
            string[] imgUrl = Telemedicine.FileHelper.GetHtmlImageUrlList(contract.Text);
            contract.ImageURL = imgUrl;
            contract.LocalEmotionArray = Telemedicine.FileHelper.GetImageArr(imgUrl);

            string rtfText = markupConverter.ConvertHtmlToRtf(text);
            this.spnlContent.Children.Add(new MyChatItemControl(rtfText, _UserID, contract.OwnerName, DateTime.Now,this._IsShowTime));
            this.ConversationScrollViewer.ScrollToBottom();
            rtbSendText.Document.Blocks.Clear();

            byte[] bytes = SerializeHelper.SerializeObject(contract);
            ResultHandler handler = new ResultHandler(HandleSentResult);
            if (this._GroupOutter != null)
                this._GroupOutter.Broadcast(this._GroupID, 100, SerializeHelper.SerializeObject(contract), ESFramework.ActionTypeOnChannelIsBusy.Continue);
            else
                this._CustomizeInfoOutter.Send(_DestUserID, 0, SerializeHelper.SerializeObject(contract));
        }

        private void rtbSendText_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void rtbSendText_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (cbEnter.IsChecked == true)
            {
                if (e.Key == Key.Return)
                {
                    // Passing null sender and args works because btnSend_Click reads neither.
                    this.btnSend_Click(null, null);
                    this.rtbSendText.Document.Blocks.Clear();
                    this.rtbSendText.Focus();
                    e.Handled = true;
                }
            }
            else
            {
                // Without the Enter option, only Ctrl+Enter with either Ctrl key sends; a plain
                // Enter still adds a new line.
                if ((e.Key == Key.Return) && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl)
                 || (e.Key == Key.Return) && e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
                {
                    this.btnSend_Click(null, null);
                    this.rtbSendText.Document.Blocks.Clear();
                    this.rtbSendText.Focus();
                    e.Handled = true;
                }
            }
        }
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
         
        }
    }


}
