/*
 * Builds a QR code for a patient's web account when the IsEnableWebInterface setting is "1", and
 * keeps it both as a WPF BitmapImage and as a Base64 PNG string. The constructor loads the patient
 * for the current location and runs Init at once. Init asks the web service for a temporary code,
 * draws it at 185×185 and fills both outputs, and the getters only return what Init stored. A
 * missing setting, patient or web user code, or a failed call, leaves an empty string and a null
 * image.
 */
using System.IO;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using AlneDor.Config;
using System.Net.Sockets;
using System.Windows.Media;
using AlneDor.Client.Base;


using AlneDor.Model;
using AlneDor.Utilities;

using AlneDor.Config.Service;
using AlneDor.Model.Custom;
using AlneDor.Config.Common;
using AlneDor.WebInterface;
using AlneDor.Model.Parameter;

namespace AlneDor.Client.CommonActive
{
    public class TwoDimensionCodeHelper
    {
        /// <summary>
        /// 患者扫描二维码
        /// </summary>
        BitmapImage _btmImgQRcode;
        private string ImgCodeString { get; set; }
        public BitmapImage PhotoQRcode { get { return _btmImgQRcode; } set { _btmImgQRcode = value; } }
        /// <summary>
        /// Holds the code text returned by the web service. It stays null unless the request
        /// succeeds, and that decides whether the code is drawn or the outputs are cleared.
        /// </summary>
        public object Temp;

        private uspBsPatient UspBsPatient { get; set; }

        public TwoDimensionCodeHelper(int PatId)
        {
            UspBsPatient = AlneDor.Config.Service.OuPatient.GetUspBsPatient(PatId, AlneDor.Config.UserProfiles.LocationID);
            Init();
        }
        /// <summary>
        /// 初始化方法
        /// </summary>
        private void Init()
        {
            //暂存一个WebUserCode的二维码
            if (AlneDor.Config.Common.Utils.GetSystemSetting("IsEnableWebInterface") == "1")//存在Setting的时候才生成二维码
            {
                UserInterface webService = new UserInterface();
                if (UspBsPatient != null)
                {
                    if (UspBsPatient.WebUserCode != "")
                    {
                        // The second argument is 7*24*3600 = 604800.
                        ReturnValue sn = webService.TempQRcode(UspBsPatient.WebUserCode, 7 * 24 * 3600);
                        // A nonzero ErrorCode leaves Temp null, so the branch that clears the
                        // outputs runs.
                        if (sn.ErrorCode == 0)
                        {
                            string result = sn.Returns.ToString();
                            Temp = result;
                        }
                    }
                }
                
            }
            //展示二维码
            if (Temp != null)
            {
                System.Drawing.Bitmap bp = AlneDor.Config.QRCode.CreateQuickMark(Temp.ToString(), 185, 185);                                          

                ImgCodeString =
                   System.Convert.ToBase64String(
                   ImageDatabytes(bp));
                BitmapImage bim = AlneDor.Config.Common.FileHelper.BitmapToBitmapImage(bp);
                // Disposed only after both the PNG bytes and the BitmapImage have been produced
                // from it.
                bp.Dispose();
                this.PhotoQRcode = bim;
            }
            else
            {
                this.ImgCodeString = "";
                this.PhotoQRcode = null;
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
            // Returns the stored text of the IsPrintCode global setting unchanged; callers
            // interpret the value. Without that row it reads as "False", the seeded default.
            GblSetting setting = DBClientService.GetList<GblSetting>("KeyNum = @0", new object[] { "IsPrintCode" }).FirstOrDefault();
            return setting == null ? "False" : setting.SetValue;
        }

        /// <summary>
        /// Encodes the bitmap as PNG in memory and returns the stream's contents as a byte array;
        /// the using block disposes the stream.
        /// </summary>
        private static byte[] ImageDatabytes(System.Drawing.Bitmap img)
        {
            System.Drawing.Bitmap image = img;
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                ms.Flush();
                return ms.ToArray();
            }
        }
    }
}
