/*
 * Declares P/Invoke bindings into the native PPSignToolSDK.dll for three families of signature
 * pads: PPNature_, PPL398_ and PPL10B_ functions, each taking a DEVICE_TYPE_ID as its first
 * argument and each using the Cdecl convention. The doc comments pair InitialDevice with
 * UnInitialDevice. Captured ink comes back either by asking GetTotalPacketsNumber for a count and
 * then reading tagPACKETS records through getPackets, or by saving an image. Pointers returned by
 * PacketsBase64Encode and GetInkPointTime come back as raw IntPtr values, so the marshaller never
 * frees them, and each must go to its family's matching Free function. The CallBackMyFun1 delegate
 * passed to PPL398_SignatureStatusCallback must stay referenced from managed code for as long as
 * native code may call it, or the garbage collector can reclaim it.
 */
using System;
using System.Text;

namespace PPSignSDKDemoSharp
{
    /// <summary>
    /// 导入dll文件的封装类。
    /// </summary>
    public static class ImportDll
    {

        #region 枚举定义
        /// <summary>
        /// Selects which device the native library addresses, and every binding below takes it as
        /// its first parameter. It has no explicit base type, so it is backed by int and the
        /// marshaller passes the raw 32-bit member value, not a name. For example, PPL398_DEVICE
        /// reaches native code as 2. Any integer cast to this type, including one outside 0 to 4,
        /// is passed through unchecked. Nothing in the signatures ties a function prefix to a
        /// member, so passing PPL10B_DEVICE to a PPNature_ binding compiles without complaint.
        /// Keeping the prefix and the member consistent rests entirely with the caller.
        /// </summary>
        public enum DEVICE_TYPE_ID        //设备类型ID
        {
            /// <summary>
            /// Value 0. This is also what default(DEVICE_TYPE_ID) and an unassigned field of this
            /// type hold, so a deviceID that was never set reaches native code as this empty id
            /// rather than as a real device. A value of 0 is the quickest sign that the caller
            /// never picked a device before calling into the library.
            /// </summary>
            NONE_DEVICE = 0,       /* 1、该枚举项表示空设备ID；*/
            /// <summary>
            /// Reaches native code as 1. The number in the trailing comment is a position in a list
            /// that starts at 1, not the marshalled value; for every member here the marshalled
            /// value is one less than that position.
            /// </summary>
            PPNature_DEVICE = 1,         /* 2、该枚举项表示液晶板设备 */
            /// <summary>
            /// Reaches native code as 2. This is the id named after the PPL398_ family. That family
            /// has the only binding in this class that registers a managed callback
            /// (PPL398_SignatureStatusCallback), and it is also the only family with LED,
            /// calibration, hardware-ID and on-device image storage functions.
            /// </summary>
            PPL398_DEVICE = 2,           /* 3、该枚举项表示PPL398对接设备；*/
            /// <summary>
            /// Reaches native code as 3. As with every member, only this integer, not the member
            /// name, is visible to the library through the deviceID parameter.
            /// </summary>
            PPMouse = 3,        /* 4、该枚举项表示鼠标设备ID；*/
            /// <summary>
            /// Reaches native code as 4, the highest value in the enum. The PPL10B_ bindings named
            /// after this member have no getDeviceInfo, LED, calibration, hardware-ID or
            /// device-data functions in this class, so device queries available for PPL398 have no
            /// PPL10B counterpart here.
            /// </summary>
            PPL10B_DEVICE = 4           /* 5、该枚举项表示PPL10B设备；*/

        }

        //!>  动态库导出函数 windows函数 CallBack
        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void CallBackMyFun1(Int32 lParam);


        #endregion


        #region 结构体定义
        /// <summary>
        /// Receives an axis range through the getDeviceInfoPPAXIS overloads of the PPNature and
        /// PPL398 families; PPL10B has no such binding here. Without a StructLayout attribute, a C#
        /// struct is laid out sequentially, so this one marshals as two consecutive 32-bit ints
        /// with no padding: eight bytes in all, axMin at offset 0 and axMax at offset 4. Both
        /// fields are plain ints, so the struct is blittable and the out parameter can be handed to
        /// native code as the address of this storage. Adding a field, or changing a field's type,
        /// changes the size the native side is assumed to write.
        /// </summary>
        public struct tagPPAXIS
        {
            /// <summary>
            /// Occupies bytes 0 to 3 of the native block. Its value is whatever the library wrote
            /// there, so read it only after checking the return code. The doc comments disagree by
            /// family: PPNature calls 0 success, while PPL398 calls non-zero success and 0 not
            /// found. The same test therefore cannot be reused blindly across the two families.
            /// </summary>
            public int axMin;
            /// <summary>
            /// Occupies bytes 4 to 7. Because the layout follows declaration order, swapping the
            /// two field declarations would swap which native value each one receives, without any
            /// compile error or runtime check.
            /// </summary>
            public int axMax;
        }
        /// <summary>
        /// One ink sample, filled by the getPackets bindings of all three families through a ref
        /// parameter. The bool field makes the struct non-blittable: by default the marshaller
        /// converts it to a 4-byte Win32 BOOL. The native view is therefore five 32-bit fields (btn
        /// at offset 0, X at 4, Y at 8, Press at 12 and bStrokeEnd at 16), twenty bytes in all. As
        /// a ref non-blittable struct, it is copied into a native buffer before the call and copied
        /// back afterwards. Values set beforehand are visible to the native function, and results
        /// are seen only in the variable passed by ref.
        /// </summary>
        public struct tagPACKETS
        {
            /// <summary>
            /// First 32-bit field, at offset 0. No enumeration or constants are defined here to
            /// interpret its values, so its meaning comes solely from what the native library
            /// writes.
            /// </summary>
            public int btn;
            /// <summary>
            /// Horizontal coordinate at offset 4, in the device's own units. HW_GET_AXIS_X is the
            /// info index documented as the x-axis resolution, so converting this value to canvas
            /// pixels depends on querying that first.
            /// </summary>
            public int X;
            /// <summary>
            /// Vertical coordinate at offset 8. It pairs with HW_GET_AXIS_Y in the same way X pairs
            /// with HW_GET_AXIS_X.
            /// </summary>
            public int Y;
            /// <summary>
            /// Pressure at offset 12, the third reading alongside X and Y. Its documented
            /// counterpart among the info indexes is HW_GET_PRESSURE, described as the z-axis
            /// resolution.
            /// </summary>
            public int Press;
            /// <summary>
            /// Marshalled as a 4-byte BOOL at offset 16, so any non-zero int written by native code
            /// becomes true in the managed copy and zero becomes false. For example, a native 1 and
            /// a native 255 both read as true. The field therefore must not be compared against a
            /// specific integer after the call.
            /// </summary>
            public bool bStrokeEnd;
        }
        #endregion

        #region pp_sign_info.h文件定义
        /// <summary>
        /// The constants from 1 to 8 in this block are the nIndex selectors for the getDeviceInfo
        /// bindings of the PPNature and PPL398 families. They are compile-time consts, so dependent
        /// assemblies copy the values into their own code and must be rebuilt if a value changes.
        /// All three overloads in each family call the same native export, so the selector and the
        /// overload must agree on the output's shape. The IntPtr overload receives one
        /// pointer-sized value, the tagPPAXIS overload an eight-byte pair, and the StringBuilder
        /// overload ANSI text. No size travels with any of the calls.
        /// </summary>
        public const int HW_GET_STATUS = 1;
        /// <summary>
        /// axis x resolution 
        /// </summary>
        public const int HW_GET_AXIS_X = 2;
        /// <summary>
        /// axis Y resolution
        /// </summary>
        public const int HW_GET_AXIS_Y = 3;
        /// <summary>
        /// axis z resolution
        /// </summary>
        public const int HW_GET_PRESSURE = 4;
        /// <summary>
        /// device vendor id
        /// </summary>
        public const int HW_GET_VENDOR = 5;
        /// <summary>
        ///device product id 
        /// </summary>
        public const int HW_GET_PRODUCT = 6;
        /// <summary>
        ///device driver version
        /// </summary>
        public const int HW_GET_DRV_VER = 7;
        /// <summary>
        ///最后一次获取signopen的错误信息代码
        /// </summary>
        public const int HW_CLOSE = 8;
        #endregion

       
        #region devices.h文件定义(PPNature)
        //publics.h(common part for Nature eSign executable files)(PPNatue)
        /// <summary>
        /// 获取设备初始化
        /// </summary>
        /// <param name="deviceID"> 获取设备初始化的设备类型</param>
        /// <param name="hWnd"> PP设备所对应的应用程序窗口句柄</param>
        /// <returns>成功返回0;失败返回</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_InitialDevice", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPNature_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd);
        /// <summary>
        /// 关闭初始化
        /// </summary>
        /// <param name="deviceID">关闭初始化的设备类型</param>
        /// <returns>成功返回0;失败返回</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_UnInitialDevice", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern long PPNature_UnInitialDevice(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 设置签名认证时的画布大小
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="x">x坐标的起始位置</param>
        /// <param name="y">y坐标的起始位置</param>
        /// <param name="ulCanvasWidth">PPSign签名违规宽度</param>
        /// <param name="ulCanvasHeight">PPSign签名违规高度</param>
        /// <returns>成功返回0;失败返回相应错误代码值</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_SetCanvasSize", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern long PPNature_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="nIndex">获取的信息类型（对应pp_sign_info.h 文件 HW_GET_VENDOR等定义）</param>
        /// <param name="lpOutput">返回的Uint指针</param>
        /// <returns>成功返回0;失败-1</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_getDeviceInfo", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_getDeviceInfo(DEVICE_TYPE_ID deviceID, int nIndex, out IntPtr lpOutput);
        /// <summary>
        /// Binds the same native getDeviceInfo export under a second managed name. EntryPoint picks
        /// the export, so the C# name can differ, and ExactSpelling stops the runtime from looking
        /// for A- or W-suffixed variants. The out tagPPAXIS is blittable, so the marshaller passes
        /// the address of an eight-byte block for the native code to fill. For example, a call with
        /// HW_GET_AXIS_X hands over that block and returns the status as an int. The native side is
        /// not told the block's size, so it must write no more than the eight bytes tagPPAXIS
        /// holds.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_getDeviceInfo", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_getDeviceInfoPPAXIS(DEVICE_TYPE_ID deviceID, int nIndex, out tagPPAXIS lpOutput);
        /// <summary>
        /// Third view of the same native export, for indexes that produce text. With CharSet.Ansi,
        /// the StringBuilder is passed as a char buffer sized from its Capacity and converted back
        /// into managed characters on return. No length argument accompanies it, so the caller must
        /// create the builder with enough room, for example new StringBuilder(256), before calling.
        /// A default builder offers only sixteen characters, and text longer than the buffer has
        /// nowhere to go.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_getDeviceInfo", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_getDeviceInfoString(DEVICE_TYPE_ID deviceID, int nIndex, System.Text.StringBuilder lpOutput);
        /// <summary>
        /// 保存笔迹图像
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulFormat">图像文件格式标识（设备文件格式（1）；黑白格式(2)  ；灰度格式（3）；256彩色格式（4；其它格式（5； 压缩格式 可加6 比如设备压缩6）``</param>
        /// <param name="ImageName">图片文件名(必须包含扩展名；绝对路径;bmp/jpg/png/gif)</param>
        /// <param name="dpi">图像分辨率</param>
        /// <returns>成功返回0;失败返回相应错误代码值</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_SaveDrawingImage", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_SaveDrawingImage(DEVICE_TYPE_ID deviceID, UInt32 ulFormat, System.Text.StringBuilder ImageName, int dpi);
        /// <summary>
        /// 获取笔点的数量
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <returns>返回笔点的数量</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_GetTotalPacketsNumber", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 获取笔点信息
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="InputReport">PP结构体</param>
        /// <returns>成功返回0;失败返回</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_getPackets", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);
        /// <summary>
        /// 清除屏幕上的笔迹
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <returns>成功返回0;失败返回</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_Clear", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_Clear(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 字符串编码
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulFormat">编码格式</param>
        /// <returns>编码后的指针</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_PacketsBase64Encode", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPNature_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, uint ulFormat);
        /// <summary>
        /// 释放内存
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="pMem">指针 包括编码和解码先前</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_PacketsBase64EncodeFree", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPNature_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        /// <summary>
        /// 字符串解码
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulFormat">格式</param>
        /// <param name="EncodeStr">编码的字符串</param>
        /// <param name="SaveFileStr">要保存的路径</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_Base64Decode", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_Base64Decode(DEVICE_TYPE_ID deviceID, UInt32 ulFormat, System.Text.StringBuilder EncodeStr, System.Text.StringBuilder SaveFileStr);
        /// <summary>
        /// 获取解码笔点数量
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_GetTotalDecodePacketsNumber", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 获取解码笔笔信息
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="lIndex">第m个点（1、2、3。。。。）</param>
        /// <param name="lGetInkDataType">取数据的方式，允许为1（绝对坐标），2（计算坐标）</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_GetDecodePacketsData", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, Int32 lGetInkDataType);
        /// <summary>
        /// 设置笔的颜色
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulR">RGB三原色中的R</param>
        /// <param name="ulG">RGB三原色中的G</param>
        /// <param name="ulB">RGB三原色中的B</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_SetPenColor", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_SetPenColor(DEVICE_TYPE_ID deviceID, UInt32 ulR, UInt32 ulG, UInt32 ulB);
        /// <summary>
        /// 设置笔的风格
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulPenID">笔的风格（0:圆形;1:方形;2:左向45度;3:右向45度;4:横向;5:垂直方向）</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_SetPenStyle", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_SetPenStyle(DEVICE_TYPE_ID deviceID, UInt32 ulPenID);
        /// <summary>
        /// 设置笔的宽度
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulWidth">笔的宽度</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_SetPenWidth", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_SetPenWidth(DEVICE_TYPE_ID deviceID, UInt32 ulWidth);
        /// <summary>
        /// 设置保存笔轨时照片裁剪
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="bClipBlank">允许1表示裁剪照片中有效内容的最大距离的范围(rectLastSignatureDraw)；0是按签名区域保存;默认为0。</param>
        /// <param name="ulHorMargin">水平裁剪边距</param>
        /// <param name="ulVerMargin">垂直裁剪边距</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_SetSaveCenterImageClip", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPNature_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, UInt32 ulHorMargin, UInt32 ulVerMargin);
        /// <summary>
        /// Unlike the other PPNature bindings, it takes no device id and returns nothing. There is
        /// no status code to check, and the call cannot be directed at one of the DEVICE_TYPE_ID
        /// members. The PPL398 and PPL10B families each declare an AboutBox with the same
        /// parameterless void shape, pointing at their own export names in the same library.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_AboutBox", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPNature_AboutBox();
        /// <summary>
        /// 获取签名数据带时间
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="lIndex">笔点的索引</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_GetInkPointTime", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPNature_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        /// <summary>
        /// 获取数据后释放
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="pTimeString">获取后的指针</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPNature_FreeInkPointTime", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPNature_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        #endregion

        #region ppl398dll.h文件定义（ppl398）
        //PPL398DLL.h（ppl398）
        /// <summary>
        /// 版本信息的长度
        /// </summary>
        public const int PPL398_SIGN_API_VERSION_LENGTH = 8;
        /// <summary>
        /// pad序列号的长度
        /// </summary>
        public const int PPL398_SIGN_API_PAD_ID_LENGTH = 10;
        /// <summary>
        /// ID缓冲区的长度
        /// </summary>
        public const int PPL398_SIGN_API_ID_BUFFER_LENGTH = 32;
        /// <summary>
        /// A compile-time constant with the value 7. Like the other consts in this class, its value
        /// is copied into every caller when compiled, so changing it takes effect only after
        /// rebuilding those callers.
        /// </summary>
        public const int ff = 7;
        /// <summary>
        /// 设备初始化
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="hWnd">PP设备所对应的应用程序窗口句柄</param>
        /// <param name="x">x坐标的起始位置</param>
        /// <param name="y">y坐标的起始位置</param>
        /// <param name="ulCanvasWidth"> PPSign签名违规宽度</param>
        /// <param name="ulCanvasHeight">PPSign签名违规高度</param>
        /// <returns>成功返回true;失败false</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_InitialDevice", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern bool PPL398_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd, int x,
                                                                                                        int y, int ulCanvasWidth, int ulCanvasHeight);
        /// <summary>
        /// 关闭设备初始化
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <returns>成功返回0;失败非0</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_UnInitialDevice", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPL398_UnInitialDevice(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 设置签名违规时画布的大小
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="x">x坐标的起始位置</param>
        /// <param name="y">y坐标的起始位置</param>
        /// <param name="ulCanvasWidth">PPSign签名违规宽度</param>
        /// <param name="ulCanvasHeight">PPSign签名违规高度</param>
        /// <returns>成功返回true;失败false</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SetCanvasSize", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern long PPL398_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="nIndex">获取的信息类型（对应pp_sign_info.h 文件 HW_GET_VENDOR等定义）</param>
        /// <param name="lpOutput">返回的Uint指针</param>
        /// <returns>成功返回非0;没有找到返回0</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_getDeviceInfo", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_getDeviceInfo(DEVICE_TYPE_ID deviceID, int nIndex, out IntPtr lpOutput);
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="nIndex">获取的信息类型（对应pp_sign_info.h 文件 HW_GET_VENDOR等定义）</param>
        /// <param name="lpOutput">返回的tagPPAXIS结果体</param>
        /// <returns>成功返回非0;没有找到返回0</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_getDeviceInfo", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_getDeviceInfoPPAXIS(DEVICE_TYPE_ID deviceID, int nIndex, out tagPPAXIS lpOutput);
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="nIndex">获取的信息类型（对应pp_sign_info.h 文件 HW_GET_VENDOR等定义）</param>
        /// <param name="lpOutput">返回的StringBuilder指针</param>
        /// <returns>成功返回非0;没有找到返回0</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_getDeviceInfo", ExactSpelling = true,
                                  CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_getDeviceInfoString(DEVICE_TYPE_ID deviceID, int nIndex, System.Text.StringBuilder lpOutput);

        /// <summary>
        /// 获取硬件pad的随机序列号
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="padID">传入一个StringBuilder类型的数据</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_GetHWPadID", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_GetHWPadID(DEVICE_TYPE_ID deviceID, System.Text.StringBuilder padID);
        /// <summary>
        /// 获取硬件ID
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="buffer">传入一个StringBuilder类型的数据</param>
        /// <param name="bufferLen">缓冲区的长度</param>
        /// <param name="idLen">返回ID的实际长度(应大于等于PPL398_SIGN_API_ID_BUFFER_LENGTH)</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_GetHWPenID", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_GetHWPenID(DEVICE_TYPE_ID deviceID, System.Text.StringBuilder buffer, UInt32 bufferLen, ref UInt32 idLen);
        /// <summary>
        /// 获取PAD版本date信息
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="version">传入一个StringBuilder类型的数据</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_GetHWVersionID", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_GetHWVersionID(DEVICE_TYPE_ID deviceID, System.Text.StringBuilder version);
        /// <param name="deviceID">设备类型标识</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_DisplayHWVersion", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_DisplayHWVersion(DEVICE_TYPE_ID deviceID, int bVal);
        /// <summary>
        /// 打开LED
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_OpenLed", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_OpenLed(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 关闭LED
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_CloseLed", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_CloseLed(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 获取笔点的数量
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <returns>成功返回-1;失败返回0</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_GetTotalPacketsNumber", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 获取笔点信息
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="InputReport">PP结构体</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_getPackets", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);
        /// <summary>
        ///  保存设备的笔迹图像
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="ImageName">需要保存的路径(含后缀格式jpg/gif/png/bmp) 比如 @"d:\11\1.jpg"</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SaveDeviceImage", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SaveDeviceImage(DEVICE_TYPE_ID deviceID, System.Text.StringBuilder ImageName);
        /// <summary>
        /// 笔迹图像存到本地
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="ulFormat">图像文件格式标识（设备文件格式（1）；黑白格式(2)  ；灰度格式（3）；256彩色格式（4；其它格式（5； 压缩格式 可加6 比如设备压缩6）</param>
        /// <param name="ImageName">图片文件名(必须包含扩展名；绝对路径;bmp/jpg/png/gif)</param>
        /// <param name="dpi">图像分辨率</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SaveDrawingImage", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SaveDrawingImage(DEVICE_TYPE_ID deviceID, UInt32 ulFormat, System.Text.StringBuilder ImageName, int dpi);
        /// <summary>
        /// windows函数CallBack
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="myFun">动态库导出函数</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SignatureStatusCallback", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SignatureStatusCallback(DEVICE_TYPE_ID deviceID, CallBackMyFun1 myFun);
        /// <summary>
        /// 清除屏幕上的笔迹
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_Clear", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_Clear(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 字符串编码
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="ulFormat">编码格式</param>
        /// <returns>编码后的指针</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_PacketsBase64Encode", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPL398_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, int ulFormat);
        /// <summary>
        /// 释放内存
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="pMem">指针 包括编码和解码先前</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_PacketsBase64EncodeFree", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPL398_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        /// <summary>
        /// 字符串解码
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="ulFormat">格式</param>
        /// <param name="EncodeStr">编码的字符串</param>
        /// <param name="SaveFileStr">要保存的路径</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_Base64Decode", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_Base64Decode(DEVICE_TYPE_ID deviceID, UInt32 ulFormat, System.Text.StringBuilder EncodeStr, System.Text.StringBuilder SaveFileStr);
        /// <summary>
        /// 获取解码笔点数量
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_GetTotalDecodePacketsNumber", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 获取解码笔点信息
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="lIndex">第m个点（1、2、3。。。。）</param>
        /// <param name="lGetInkDataType">取数据的方式，允许为1（绝对坐标），2（计算坐标）</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_GetDecodePacketsData", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, int lGetInkDataType);
        /// <summary>
        /// 设定压感笔的颜色
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="ulR">RGB三原色中的R</param>
        /// <param name="ulG">RGB三原色中的G</param>
        /// <param name="ulB">RGB三原色中的B</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SetPenColor", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SetPenColor(DEVICE_TYPE_ID deviceID, UInt32 ulR, UInt32 ulG, UInt32 ulB);
        /// <summary>
        /// 设定笔的类型
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="ulPenID">笔的风格（0:圆形;1:方形;2:左向45度;3:右向45度;4:横向;5:垂直方向）</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SetPenStyle", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SetPenStyle(DEVICE_TYPE_ID deviceID, UInt32 ulPenID);
        /// <summary>
        /// 设置笔的宽度
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="ulWidth">笔的宽度</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SetPenWidth", ExactSpelling = true,
         CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SetPenWidth(DEVICE_TYPE_ID deviceID, UInt32 ulWidth);
        /// <summary>
        /// 读取设备保存的签名的图片数据
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="CertPathOut">图片路径(只包含图片名)如"d://xxx"</param>
        /// <param name="nIndex">第几张图片</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_ReadDeviceData", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_ReadDeviceData(DEVICE_TYPE_ID deviceID, System.Text.StringBuilder CertPathOut, Int32 nIndex);
        /// <summary>
        /// 保存设备的签名图片到设备
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="CertPath">图片路径(只包含图片名)如"d://xxx"</param>
        /// <param name="nIndex">第几张图片</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SaveDeviceData", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SaveDeviceData(DEVICE_TYPE_ID deviceID, System.Text.StringBuilder CertPath, int nIndex);
        /// <summary>
        /// 清除保存在设备里面的签名图片
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="index">第几张图片</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_ClearDeviceData", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_ClearDeviceData(DEVICE_TYPE_ID deviceID, int index);

        /// <summary>
        /// 设置保存笔轨时照片裁剪
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="bClipBlank">允许1表示裁剪照片中有效内容的最大距离的范围(rectLastSignatureDraw)；0是按签名区域保存;默认为0。</param>
        /// <param name="ulHorMargin">水平裁剪边距</param>
        /// <param name="ulVerMargin">垂直裁剪边距</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_SetSaveCenterImageClip", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, UInt32 ulHorMargin, UInt32 ulVerMargin);
        /// <summary>
        /// 开始校准
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_BeginCalibrate", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_BeginCalibrate(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 结束校准
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="bCalibrate">令1覆盖设备中保存的校准参数，设为0则恢复到设备存储参数；默认为1</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_EndCalibrate", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL398_EndCalibrate(DEVICE_TYPE_ID deviceID, bool bCalibrate);
        /// <summary>
        /// 设置驱动版权
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_AboutBox", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPL398_AboutBox();
        /// <summary>
        ///  获取签名数据带时间
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="lIndex">第几个笔点</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_GetInkPointTime", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPL398_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        /// <summary>
        /// 释放PPL398_GetInkPointTime释放指针内存
        /// </summary>
        /// <param name="deviceID">设备类型标识</param>
        /// <param name="pTimeString">指针 传入PPL398_GetInkPointTime返回的指针</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL398_FreeInkPointTime", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPL398_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        #endregion

        #region ppl10bdll.h文件定义(ppl10b)
        //PPL10BDLL.h（ppl10b）
        /// <summary>
        /// 获取设备初始化
        /// </summary>
        /// <param name="deviceID">获取设备初始化的设备类型</param>
        /// <param name="hWnd">PP设备所对应的应用程序窗口句柄</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_InitialDevice", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPL10B_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd);
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="deviceID">关闭初始化的设备类型</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_UnInitialDevice", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPL10B_UnInitialDevice(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 设置违规后显示中画布大小
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="x">x坐标的起始位置</param>
        /// <param name="y">y坐标的起始位置</param>
        /// <param name="ulCanvasWidth">PPSign签名违规宽度</param>
        /// <param name="ulCanvasHeight">PPSign签名违规高度</param>
        /// <returns>成功返回0</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_SetCanvasSize", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern long PPL10B_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <returns>S_OK</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_Clear", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_Clear(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 保存笔迹图像
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulFormat">图像文件格式标识（设备文件格式（1）；黑白格式(2)  ；灰度格式（3）；256彩色格式（4；其它格式（5； 压缩格式 可加6 比如设备压缩6）</param>
        /// <param name="ImageName">图片文件名(必须包含扩展名；绝对路径;bmp/jpg/png/gif)</param>
        /// <param name="dpi">图像分辨率</param>
        /// <returns>成功返回0;失败返回相应错误代码值</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_SaveDrawingImage", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_SaveDrawingImage(DEVICE_TYPE_ID deviceID, UInt32 ulFormat, System.Text.StringBuilder ImageName, int dpi);
        /// <summary>
        /// 设置笔的颜色
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulR">RGB三原色中的R</param>
        /// <param name="ulG">RGB三原色中的G</param>
        /// <param name="ulB">RGB三原色中的B</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_SetPenColor", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_SetPenColor(DEVICE_TYPE_ID deviceID, UInt32 ulR, UInt32 ulG, UInt32 ulB);
        /// <summary>
        /// 设置笔的宽度
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulWidth">笔的宽度</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_SetPenWidth", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_SetPenWidth(DEVICE_TYPE_ID deviceID, UInt32 ulWidth);
        /// <summary>
        /// 设置保存笔轨时照片裁剪
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="bClipBlank">允许1表示裁剪照片中有效内容的最大距离的范围(rectLastSignatureDraw)；0是按签名区域保存;默认为0。</param>
        /// <param name="ulHorMargin">水平裁剪边距</param>
        /// <param name="ulVerMargin">垂直裁剪边距</param>
        /// <returns>成功返回0</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_SetSaveCenterImageClip", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, UInt32 ulHorMargin, UInt32 ulVerMargin);
        /// <summary>
        /// 字符串编码
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulFormat">编码格式</param>
        /// <returns>编码后的指针</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_PacketsBase64Encode", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPL10B_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, uint ulFormat);
        /// <summary>
        /// 释放内存
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="pMem">指针 包括编码和解码先前</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_PacketsBase64EncodeFree", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPL10B_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        /// <summary>
        /// 字符串解码
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulFormat">格式</param>
        /// <param name="EncodeStr">编码的字符串</param>
        /// <param name="SaveFileStr">要保存的路径</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_Base64Decode", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Unicode,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_Base64Decode(DEVICE_TYPE_ID deviceID, UInt32 ulFormat, System.Text.StringBuilder EncodeStr, System.Text.StringBuilder SaveFileStr);
        /// <summary>
        /// 获取解码笔点数量
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_GetTotalDecodePacketsNumber", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 获取解码笔笔信息
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="lIndex">第几个点</param>
        /// <param name="lGetInkDataType">取数据的方式，允许为1（绝对坐标），2（计算坐标）</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_GetDecodePacketsData", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, Int32 lGetInkDataType);
        /// <summary>
        /// 获取笔点的数量
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <returns>返回点点的数量</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_GetTotalPacketsNumber", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// 获取笔点信息
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="InputReport">PP结构体</param>
        /// <returns>成功返回0;失败返回</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_getPackets", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);

        /// <summary>
        /// 设置驱动版权
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_AboutBox", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPL10B_AboutBox();
        /// <summary>
        /// 获取签名数据带时间
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="lIndex">笔点的索引</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_GetInkPointTime", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr PPL10B_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        /// <summary>
        /// 释放PPL10B_GetInkPointTime释放指针内存
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="pTimeString">指针 传入PPL10B_GetInkPointTime返回的指针</param>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_FreeInkPointTime", ExactSpelling = true,
                                                                                                        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
                                                                                                        CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void PPL10B_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        /// <summary>
        /// 设置笔的样式
        /// </summary>
        /// <param name="deviceID">PP设备类型标识</param>
        /// <param name="ulPenID">笔的风格（0:圆形;1:方形;2:左向45度;3:右向45度;4:横向;5:垂直方向）</param>
        /// <returns>成功返回0;失败</returns>
        [System.Runtime.InteropServices.DllImport("PPSignToolSDK.dll", EntryPoint = "PPL10B_SetPenStyle", ExactSpelling = true,
        CharSet = System.Runtime.InteropServices.CharSet.Ansi,
                                   CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int PPL10B_SetPenStyle(DEVICE_TYPE_ID deviceID, UInt32 ulPenID);
        #endregion

    }
}
