/*
 * Builds a QR code for one patient and keeps it as a Base64 PNG string and as a WPF image. The
 * constructor loads the patient record and then calls Init. When the "IsEnableWebInterface"
 * setting is "1" and the patient has a web user code, the web interface is asked for a temporary
 * code, and that value is rendered into the image. The getters only return what Init produced, so
 * the results are fixed once construction finishes.
 */
using System;
using System.Linq;
using AlneDor.Model;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using AlneDor.Config.Common;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient.Common
{
    public class TwoDimensionCodeHelper
    {
        private BitmapImage _btmImgQRcode;

        /// <summary>
        /// Holds the value returned by the web interface. It stays null when that interface is off,
        /// the call fails or the patient has no web code, and then Init stores an empty string and
        /// a null image.
        /// </summary>
        public object Temp;

        string ImgCodeString { get; set; }

        public BitmapImage PhotoQRcode
        {
            get
            {
                return _btmImgQRcode;
            }
            set
            {
                _btmImgQRcode = value;
            }
        }

        uspBsPatient UspBsPatient { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TwoDimensionCodeHelper(int PatId)
        {
            UspBsPatient = Service.OuPatient.GetUspBsPatient(PatId, UserProfiles.LocationID);
            Init();
        }

        void Init()
        {
            //获取Web端信息
            if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
            {
                AlneDor.WebInterface.UserInterface _ub = new AlneDor.WebInterface.UserInterface();
                if (UspBsPatient != null)
                {
                    if (UspBsPatient.WebUserCode != "")
                    {
                        // The lifetime argument is 7*24*60*60 = 604800, the number of seconds in
                        // seven days. Only an ErrorCode of 0 is treated as success.
                        AlneDor.Model.Parameter.ReturnValue rv = _ub.TempQRcode(UspBsPatient.WebUserCode, 7 * 24 * 60 * 60);
                        if (rv.ErrorCode == 0)
                        {
                            string strImageGUID = rv.Returns.ToString();
                            Temp = strImageGUID;
                        }
                    }
                }
            }

            if (Temp != null)
            {
                // The QR image is rendered at a fixed 185 by 185 size from the string form of
                // Temp.
                Bitmap bm = QRCode.CreateQuickMark(Temp.ToString(), 185, 185);

                //获得图片的byte字节，转成string
                ImgCodeString = Convert.ToBase64String(ImageDatabytes(bm));
                //设置病人的二维码
                BitmapImage _PhotoQRcode = FileHelper.BitmapToBitmapImage(bm);
                // Both the Base64 bytes and the BitmapImage are made from bm first, because it
                // can't be used once it is disposed.
                bm.Dispose();
                PhotoQRcode = _PhotoQRcode;
            }
            else
            {
                ImgCodeString = "";
                PhotoQRcode = null;
            }
        }

        public string GetCodeString()
        {
            return ImgCodeString;
        }
        public BitmapImage GetCodeImage()
        {
            return PhotoQRcode;
        }
        public string GetIsPrintCode()
        {
            // Returns the stored value of the global "IsPrintCode" setting; without that row it
            // reads as "False", the seeded default.
            GblSetting setting = Service.DBClientService.GetList<GblSetting>("KeyNum = @0", new object[] { "IsPrintCode" }).FirstOrDefault();
            return setting == null ? "False" : setting.SetValue;
        }

        #region 扫描的二维码保存图片
        /// <summary>
        /// Encodes the bitmap as PNG into memory and returns those bytes, which Init turns into
        /// Base64.
        /// </summary>
        private static byte[] ImageDatabytes(Bitmap img)
        {
            Bitmap result = img;
            using (MemoryStream ms = new MemoryStream())
            {
                result.Save(ms, ImageFormat.Png);
                ms.Flush();
                byte[] imgdate = ms.ToArray();
                return imgdate;
            }
        }
        #endregion
    }
}
