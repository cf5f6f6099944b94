/*
 * Builds a QR code image for one patient when the web interface is enabled. The constructor loads
 * the patient record and then requests temporary QR content for the patient's web user code. It
 * renders that content into a 185×185 bitmap and keeps it both as a Base64 PNG string and as a WPF
 * BitmapImage, which the getters return. A separate method reads whether printing the code is
 * switched on.
 */
using System.Linq;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.WebInterface;
using System.Windows;
namespace AlneDor.ViewModel.FrontDesk.Common
{
    public class TwoDimensionCodeHelper
    {
        private string ImgCodeString { get; set; }
        private System.Windows.Media.Imaging.BitmapImage _btmImgQRcode;
        public System.Windows.Media.Imaging.BitmapImage PhotoQRcode
        {
            get { return _btmImgQRcode; }
            set { _btmImgQRcode = value; }
        }
        public object Temp;

        private AlneDor.Model.Custom.uspBsPatient UspBsPatient { get; set; }
        public TwoDimensionCodeHelper(int PatId)
        {
            // Init runs straight after this lookup, so both outputs are ready once the constructor
            // returns.
            UspBsPatient = OuPatient.GetUspBsPatient(PatId, Config.UserProfiles.LocationID);
            Init();
        }
        /// <summary>
        /// 生成二维码
        /// </summary>
        private void Init()
        {
            #region 判断是否启用接口
            if (Config.Common.Utils.GetSystemSetting("IsEnableWebInterface") == "1")
            {

                UserInterface temp = new UserInterface();
                /*过期时间 【时间秒数】*/
             
                /*请求接口获取二维码图片*/
                if (UspBsPatient != null)
                {
                    if (UspBsPatient.WebUserCode != string.Empty)
                    {
                        // The lifetime is 7 × 24 × 3600 = 604,800 seconds, which is seven days.
                        var result = temp.TempQRcode(UspBsPatient.WebUserCode, 7 * 24 * 3600);
                        // Only error code 0 stores content; any other result leaves Temp null, so
                        // no image is built.
                        if (result.ErrorCode == 0)
                        {
                              string mystr = result.Returns.ToString();
                            Temp = mystr;
                        }
                    }
                }


            }


            #endregion
            // Temp is null when the interface is off, no patient is found, the request fails or no
            // content comes back.
            if (Temp != null)
            {
                /*自定义的内容大小185X185个像素的大小*/
                System.Drawing.Bitmap img = Config.QRCode.CreateQuickMark(Temp.ToString(), 185, 185);
                // The PNG bytes must be taken before img is disposed two lines below.
                ImgCodeString = System.Convert.ToBase64String(ImageDatabytes(img));
                System.Windows.Media.Imaging.BitmapImage bt = FileHelper.BitmapToBitmapImage(img);
                img.Dispose();
                PhotoQRcode = bt;
            }
            else
            {
                // Clearing both outputs means GetCodeString returns an empty string and
                // GetCodeImage returns null.
                ImgCodeString = string.Empty;
                PhotoQRcode = null;
            }
        }

        /// <summary>
        /// 获取是否需要打印二维码
        /// </summary>
        /// <returns></returns>
        public string GetIsPrintCode()
        {
            // FirstOrDefault gives null when no IsPrintCode row exists; that reads as "False", the
            // seeded default.
            AlneDor.Model.GblSetting setting = Config.Service.DBClientService.GetList<AlneDor.Model.GblSetting>("KeyNum = @0", "IsPrintCode").FirstOrDefault();
            return setting == null ? "False" : setting.SetValue;
        }
        /// <summary>
        /// 获取二维码
        /// </summary>
        /// <returns></returns>
        public string GetCodeString()
        {
            return ImgCodeString;
        }

        public System.Windows.Media.Imaging.BitmapImage GetCodeImage()
        {
            return PhotoQRcode;
        }
        /// <summary>
        /// 图片转为PNG字节数组
        /// </summary>
        private static byte[] ImageDatabytes(System.Drawing.Bitmap img)
        {
            System.Drawing.Bitmap imagedata = img;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // ToArray copies the whole buffer whatever the stream position is, so the stream
                // needs no rewind.
                imagedata.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Flush();
                return ms.ToArray();
            }
        }
    }
}
