/*
 * Extends the AxEHREditor control with helpers for electronic medical record documents. Documents
 * move in and out as byte arrays or XML text through a temporary EmrTemp file in a hidden Temp
 * folder under the application base directory. The control saves to that file, or opens it, and
 * the helper reads or writes it and then deletes it. Patient data is filled by walking htMapping,
 * resolving each value from the query object or the patient record, and writing it into the
 * template field named by the mapping; fields and the outline tree are then refreshed. Most other
 * members pass a numeric selector to UniversalBoolFunction or UniversalStringFunction and return
 * what the control reports.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms;
using AxEHREDITORLib;
using AlneDor.Model;
using System.IO;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Utilities;
using AlneDor.Config.Service;
using AlneDor.Model.Custom;

namespace AlneDor.Client.Base.BaseControl
{
    public class EMREditor : AxEHREditor
    {
        #region 全局变量
        //{主变量}
        String _path = AppDomain.CurrentDomain.BaseDirectory + @"Temp\";
        /// <summary>
        /// Base name for every temporary file: GetBinary and FileOpen both use EmrTemp.emr and
        /// GetXml uses EmrTemp.xml, so calls on these methods reuse the same files and must not
        /// overlap.
        /// </summary>
        String _fileName = "EmrTemp";
        /// <summary>
        /// Maps a property name, or a key handled specially, to the name of the template field that
        /// receives its value; filled once in the constructor and read by both InitData overloads.
        /// </summary>
        Hashtable htMapping = new Hashtable();
        /// <summary>
        /// Holds the container created in InitializeComponent and released in Dispose.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        #endregion //全局变量

        #region 构建模板输入数据字典
        public EMREditor()
        {
            InitializeComponent();
            // The mapping must be filled before InitData runs, because InitData only visits the
            // keys present in htMapping.
            this.InitHashTable();
        }

        private void InitHashTable()
        {
            //病人信息
            htMapping.Add("PatientName", "姓名");
            // Hashtable.Add throws on a duplicate key, so each property name can appear only once;
            // Hashtable enumeration does not follow insertion order, so fields are later filled in
            // no fixed order.
            htMapping.Add("Sex", "性别");
            htMapping.Add("Age", "年龄");
            htMapping.Add("LocationName", "诊所");
            htMapping.Add("CardNo", "卡号");
            htMapping.Add("NationId", "民族");
            htMapping.Add("PatTypeName", "病人类别");
            htMapping.Add("MedicareNo", "医疗证号");
            // BirthDate, Mobile and NationId are special-cased in InitData and read from the
            // patient record rather than from the query object.
            htMapping.Add("BirthDate", "出生日期");
            htMapping.Add("Mobile", "电话");
        }
        #endregion //构建模板输入数据字典

        #region 保存文件操作
        /// <summary>
        /// 保存文件为二进制流
        /// </summary>
        /// <returns></returns>
        public Byte[] GetBinary()
        {
            // Stays null if the control fails to save; otherwise it is sized to the whole temp
            // file.
            byte[] bytes = null;
            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
            }
            //取消显示该临时目录
            File.SetAttributes(_path, FileAttributes.Hidden);
            // The control writes the current document to the temp file with format argument 0; if
            // that fails the method returns null before any file is touched.
            if (!FileSaveAs(_path + _fileName + ".emr", 0, 0)) return null;

            // FileShare.ReadWrite lets the open succeed even if another handle to the file is
            // still open for reading or writing.
            FileStream fs = new FileStream(_path + _fileName + ".emr", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                bytes = new byte[fs.Length];
                // Convert.ToInt32 throws for a length above int.MaxValue; any exception here is
                // shown through FrmShowError instead of being thrown, and the array allocated
                // above is still returned.
                fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                //文件读取后删除文件
            }
            catch (Exception ex)
            {
                FrmShowError.Show("系统更新出现异常", ex, "系统信息");
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
                // Deletion sits in finally, after Close releases the stream, so the temp file is
                // removed whether or not the read succeeded.
                File.Delete(_path + _fileName + ".emr");
            }
            return bytes;
        }

        /// <summary>
        /// 保存xml字符串
        /// </summary>
        /// <returns></returns>
        public string GetXml()
        {
            // Starts as an empty string and stays empty if reading throws; a failed save returns
            // null instead.
            string xml = string.Empty;

            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
            }
            //取消显示该临时目录
            File.SetAttributes(_path, FileAttributes.Hidden);
            // Same flow as GetBinary, but format argument 4 is passed and the .xml file name is
            // used.
            if (!FileSaveAs(_path + _fileName + ".xml", 4, 0)) return null;

            FileStream fs = new FileStream(_path + _fileName + ".xml", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                byte[] bytes = new byte[Convert.ToInt32(fs.Length)];
                fs.Read(bytes, 0, Convert.ToInt32(fs.Length));
                // The whole file is decoded as UTF-8 text.
                xml = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                //文件读取后删除文件
            }
            catch (Exception ex)
            {
                FrmShowError.Show("系统更新出现异常", ex, "系统信息");
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
                File.Delete(_path + _fileName + ".xml");
            }
            return xml;
        }

        /// <summary>
        /// 动态生成nemr文件
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public bool FileOpen(byte[] bytes)
        {
            // Reverse of GetBinary: the bytes are written to EmrTemp.emr and then loaded by the
            // base control's string-path FileOpen overload.
            if (!Directory.Exists(_path))
            {
                Directory.CreateDirectory(_path);
            }
            //取消显示该临时目录
            File.SetAttributes(_path, FileAttributes.Hidden);
            // FileMode.Create overwrites any temp file left from an earlier call.
            var fs = new FileStream(_path + _fileName + ".emr", FileMode.Create);
            var w = new BinaryWriter(fs);
            try
            {
                w.Write(bytes);
            }
            catch (Exception ex)
            {
                // A write failure is only reported; the method goes on and tries to load whatever
                // was written.
                FrmShowError.Show("系统更新出现异常", ex, "系统信息");
            }
            finally
            {
                // Closing the writer flushes its buffer and also closes fs, so the file is
                // complete before the control opens it, and the following fs.Close has no further
                // effect.
                w.Close();
                fs.Close();
            }
            //文件创建成功
            if (!FileOpen(string.Format("{0}{1}.emr", _path, _fileName), 0))
            {
                // On a failed load the error is shown and false returned; the temp file stays
                // until the next FileMode.Create overwrites it.
                FrmShowError.Show("系统更新出现异常", "系统发生异常，请联系管理员！", "系统信息");
                return false;
            }
            //文件加载成功删除文件
            File.Delete(string.Format("{0}{1}.emr", _path, _fileName));
            return true;
        }
        #endregion //保存文件操作

        #region 设置电子病例保存状态
        /// <summary>
        ///  设置电子病例保存状态    
        /// </summary>
        ///<param name="iMode">
        ///0-none,
        ///1-save, 
        ///2-edit, 
        ///3-btWriteFile,
        ///4-btReadFile,
        ///5-SaveAsFile, 
        ///6-others, 
        ///7-cannoteditnow, 
        ///8-sharemode, 
        ///9-tempmode, 
        ///10-formalmode, 
        ///11-onlyFirstSaveMode
        ///12-ScanningEdit</param>
        /// <returns></returns>
        public bool SetDocumentStatus(int iMode)
        {
            try
            {
                // The int is narrowed to short, and every mode listed above fits; any exception
                // from the control becomes false, so callers only need to test the result.
                return SetDocumentMode((short)iMode);
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion //设置电子病例保存状态

        #region 工具栏和状态栏
        /// <summary>
        /// 显示工具栏
        /// </summary>
        /// <param name="show"></param>
        public void ShowToolbar(bool show)
        {
            // Selector 34 with 1 or 0; the control's return value is discarded, so callers cannot
            // tell whether the change took effect.
            if (show) UniversalBoolFunction(string.Empty, string.Empty, 34, 1);
            else UniversalBoolFunction(string.Empty, string.Empty, 34, 0);
        }
        #endregion

        #region 表单中查找域
        public bool FindField(string strFindText)
        {
            // Forwards to the base control's four-argument FindField with the fixed arguments -1,
            // 1 and true; SetFieldObjectValue and GetFieldObjectValue rely on it moving the cursor
            // to the match.
            return FindField(strFindText, -1, 1, true);
        }
        #endregion

        #region 初始化住院病人数据
        /// <summary>
        /// 初始化住院病人数据
        /// </summary>
        /// <param name="hisInPatientQry"></param>
        /// <param name="SubTitle"></param>
        public void InitData(uspHisOuPatientQry hisInPatientQry, string SubTitle)
        {
            //循环对字段进行赋值
            foreach (DictionaryEntry de in htMapping)
            {
                // The patient record is looked up by PatId. NationId, BirthDate and Mobile take
                // their values from it, while Sex, Age and every other key come from the query
                // object.
                BsPatient patient = DBClientService.GetModelByID<BsPatient>(hisInPatientQry.PatId);
                // Examples: BirthDate 1985-07-09 becomes 1985年07月09日; Sex M becomes 男 and F
                // becomes 女, and anything else, including null, becomes 其他.
                string value = string.Empty;
                // The nation record's Name is written, not the id, so the patient's NationId must
                // resolve to an existing record.
                if (de.Key.ToString() == "NationId") //民族  
                {
                    value = DBClientService.GetModelByID<BsNation>(patient.NationId).Name;
                }
                else if (de.Key.ToString() == "PostCodeWork")   //邮编
                    value = patient.PostCodeWork;
                else if (de.Key.ToString() == "BirthDate")
                    value = Convert.ToDateTime(patient.BirthDate).ToString("yyyy年MM月dd日");  //生日
                else if (de.Key.ToString() == "Mobile")
                    value = patient.Mobile;   //联系电话       
                else if (de.Key.ToString() == "AddressHome")
                    value = patient.Residence;   //家庭地址
                else if (de.Key.ToString() == "Sex")
                    value = hisInPatientQry.Sex == "M" ? "男" : (hisInPatientQry.Sex == "F" ? "女" : "其他");
                else if (de.Key.ToString() == "Age")
                    value = hisInPatientQry.AgeString;
                else
                {
                    // Any other key is read as the same-named property of the query object through
                    // Common.GetPropertyValue; Convert.ToString turns a null result into an empty
                    // string.
                    value = Convert.ToString(Common.GetPropertyValue(hisInPatientQry, de.Key.ToString()));
                }
                // The mapping value is the template field name, so the PatientName property is
                // written into the field 姓名.
                SetMicroField(de.Value.ToString(), value);
            }
            // SubTitle is set by its field name directly, outside the mapping, and only in this
            // overload.
            SetMicroField("SubTitle", SubTitle);
            //更新域对象
            UpdateMicroField(true);
            // UpdateMicroField(true) and the outline refresh run once, after all fields are set;
            // unlike the outpatient overload, exceptions here propagate to the caller.
            FillDocumentOutlineTree();

        }
        /// <summary>
        /// 初始化门诊病人数据
        /// </summary>
        /// <param name="hisInPatientQry"></param>
        /// <param name="SubTitle"></param>
        public void InitData(uspBsPatientDynamicQry hisInPatientQry, string SubTitle)
        {
            // Any exception, such as a missing patient or nation record, is shown to the user as
            // an error.
            try
            {
                //循环对字段进行赋值
                foreach (DictionaryEntry de in htMapping)
                {
                    // Same flow as the inpatient overload, except that the patient is looked up by
                    // ID, Age is the numeric Age converted with ToString, AddressHome comes from
                    // its own property, and no SubTitle is set.
                    BsPatient patient = DBClientService.GetModelByID<BsPatient>(hisInPatientQry.ID);
                    string value = string.Empty;
                    if (de.Key.ToString() == "NationId") //民族  
                    {
                        value = DBClientService.GetModelByID<BsNation>(patient.NationId).Name;
                    }
                    else if (de.Key.ToString() == "PostCodeWork")   //邮编
                        value = patient.PostCodeWork;
                    else if (de.Key.ToString() == "BirthDate")
                        value = Convert.ToDateTime(patient.BirthDate).ToString("yyyy年MM月dd日");  //生日
                    else if (de.Key.ToString() == "Mobile")
                        value = patient.Mobile;   //联系电话      
                    else if (de.Key.ToString() == "AddressHome")
                        value = patient.AddressHome;   //家庭地址
                    else if (de.Key.ToString() == "Sex")
                        value = hisInPatientQry.Sex == "M" ? "男" : (hisInPatientQry.Sex == "F" ? "女" : "其他");
                    else if (de.Key.ToString() == "Age")
                        value = hisInPatientQry.Age.ToString();
                    else
                    {
                        value = Convert.ToString(Common.GetPropertyValue(hisInPatientQry, de.Key.ToString()));
                    }
                    SetMicroField(de.Value.ToString(), value);
                }
                //更新域对象
                UpdateMicroField(true);
                FillDocumentOutlineTree();
            }
            catch (Exception ex)
            {
                // Fields set before the failure keep their new values, but UpdateMicroField and
                // the outline refresh are skipped.
                FrmShowError.Show("系统更新出现异常", ex, "系统信息");
            }
        }
        #endregion //初始化住院病人数据
        #region 初始化其他数据 .
        /// <summary>
        /// Keys are used directly as template field names, with no mapping, and each value must be
        /// non-null because ToString is called on it.
        /// </summary>
        public void InitOtherInfo(Hashtable htOtherInfo)
        {
            foreach (DictionaryEntry de in htOtherInfo)
            {
                SetMicroField(de.Key.ToString(), de.Value.ToString());
            }
            //更新域对象
            UpdateMicroField(true);
            FillDocumentOutlineTree();
        }
        #endregion

        #region 文档轮廓
        public bool FillDocumentOutlineTree()
        {
            // Selector 28; every data-filling method calls this last so the outline matches the
            // new field contents.
            return UniversalBoolFunction(string.Empty, string.Empty, 28, 0);
        }
        #endregion

        #region 获取未填写项
        /// <summary>
        /// 获取未填写项
        /// </summary>
        /// <param name="selected"></param>
        /// <returns></returns>
        public bool GetUndowithNeedOperatedField(bool selected)
        {
            // selected becomes 1 or 0 for selector 88, and the control's result is returned
            // unchanged.
            return UniversalBoolFunction(string.Empty, string.Empty, 88, selected ? 1 : 0);
        }
        #endregion

        #region 导航
        /// <summary>
        /// 设置光标定位在文档域中
        /// </summary>
        /// <returns></returns>
        public bool SetFocus()
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 49, 0);
        }
        #endregion

        #region 删除域值
        /// <summary>
        /// 删除当前文档中所有域内的值。
        /// </summary>
        /// <returns></returns>
        public bool CleanDocumentMircoFieldElemValue()
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 23, 0);
        }
        #endregion

        #region 用户权限接口相关操作
        public int SetRevisal(int authorization, string userName, string userCode, string mark)
        {
            // The first argument is fixed at -1; authorization is narrowed to short, and the
            // control's int result is passed back as is.
            return SetRevisalInfo(-1, (short)authorization, userName, userCode, mark);        //0-修订，1-锁定
        }
        #endregion

        #region 打印预览
        public bool PrintPreview()
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 58, 0);
        }
        #endregion
        #region  病历打印.
        /// <summary>
        /// 病历打印时隐藏锁定域和修订痕迹
        /// </summary>
        /// <param name="type">0-不隐藏，1-隐藏</param>
        /// <returns></returns>
        public bool SetEmrCopyContentType(bool type)
        {
            // Selector 55 with 1 or 0; the control's result is ignored and true is always
            // returned.
            if (type) UniversalBoolFunction(string.Empty, string.Empty, 55, 1);
            else UniversalBoolFunction(string.Empty, string.Empty, 55, 0);
            return true;
        }
        #endregion

        #region 修改痕迹相关.
        /// <summary>
        /// 设置电子病程编辑器编辑时修改痕迹显示模式
        /// </summary>
        /// <param name="enable">是否支持显示修订痕迹，true为启用</param>
        /// <returns></returns>
        public bool SetRevisalInfoMode(bool enable)
        {
            bool result = false;
            // Unlike the other toggles, this one returns the control's result for selector 15.
            if (enable) result = UniversalBoolFunction(string.Empty, string.Empty, 15, 1);
            else result = UniversalBoolFunction(string.Empty, string.Empty, 15, 0);

            return result;
        }
        /// <summary>
        /// 获取电子病程编辑器编辑时修改痕迹显示模式
        /// </summary>
        /// <returns></returns>
        public bool GetRevisalInfoMode()
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 16, 0);

        }
        #endregion

        #region 将当前光标定位到指定片段中（注意：本函数只能实现将光标定位到指定的ID值处的片段中,而不能将光标设置到当前文档中的域对象位置）
        /// <summary>
        /// 将当前光标定位到指定片段中
        /// </summary>
        /// <param name="nFragmentID">片段ID值</param>
        /// <returns></returns>
        public bool SetRevisialFragmentID(int nFragmentID)
        {
            // The fragment id is passed through as the integer argument of selector 47.
            return UniversalBoolFunction(string.Empty, string.Empty, 47, nFragmentID);
        }
        /// <summary>
        /// 获取最大权限
        /// </summary>
        /// <returns></returns>
        public string GetFragmentMaxAuthority()
        {
            // String operations choose their action with the last string argument, here "15";
            // unused arguments are passed as empty strings.
            return UniversalStringFunction(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "15");
        }
        #endregion

        #region 查找文档中是否有未使用的域
        public bool isFoundUnuseField()
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 100, 0);
        }
        #endregion

        #region 从基线开始插入指定的文件
        /// <summary>
        /// 从基线开始插入指定的文件
        /// </summary>
        /// <param name="strFileName">文件路径及文件名</param>
        /// <returns></returns>
        public bool InsertFileByBaseLine(string strFileName)
        {
            // The file path goes in the first string argument of selector 25.
            return UniversalBoolFunction(strFileName, string.Empty, 25, 0);
        }
        #endregion

        #region 片段选择标记开关接口
        /// <summary>
        /// 显示片段编辑选中的边框
        /// </summary>
        /// <returns></returns>
        public bool setDocumentShowSelectSymbol(bool show)
        {
            // Selector 46 with 1 or 0; the control's result is ignored and true is always
            // returned.
            if (show) UniversalBoolFunction(string.Empty, string.Empty, 46, 1);
            else UniversalBoolFunction(string.Empty, string.Empty, 46, 0);
            return true;

        }
        #endregion

        #region 滚屏显示文档框首行
        /// <summary>
        /// 滚屏显示文档框首行
        /// </summary>
        /// <returns></returns>
        public bool EnsureVisibleTopLine()
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 26, 0);
        }
        #endregion

        #region 批量设置行间距
        /// <summary>
        /// 批量设置行间距
        /// </summary>
        /// <param name="nSpanInPixel"></param>
        /// <returns></returns>
        public bool SetLineSpecLeading(int nSpanInPixel)
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 61, nSpanInPixel);
        }
        #endregion

        #region 换页处理
        /// <summary>
        /// 对域名,页号,页数进行设置
        /// </summary>
        /// <param name="strParam1"></param>
        /// <param name="strParam2"></param>
        /// <param name="strParam3"></param>
        /// <param name="strParam4"></param>
        /// <param name="strParam5"></param>
        /// <returns></returns>
        public string SetObjectName(string strParam1, string strParam2, string strParam3, string strParam4, string strParam5)
        {
            // The five caller strings are passed in order, with selector "1".
            return UniversalStringFunction(strParam1, strParam2, strParam3, strParam4, strParam5, "1");
        }
        #endregion

        #region 分层级查询域
        /// <summary>
        /// 按层级查找域
        /// </summary>
        /// <param name="strParam1"></param>
        /// <param name="strParam2"></param>
        /// <param name="strParam3"></param>
        /// <param name="strParam4"></param>
        /// <returns></returns>
        public string FindNextFieldElemByLayerNo(string strParam1, string strParam2, string strParam3, string strParam4)
        {
            // The four caller strings are passed with an empty fifth argument and selector "10".
            return UniversalStringFunction(strParam1, strParam2, strParam3, strParam4, "", "10");

        }
        #endregion


        #region 是否换页线
        /// <summary>
        /// 判断当前行是否换页线
        /// </summary>
        /// <param name="nLine"></param>
        /// <returns></returns>
        public bool IsLineArePageBreakLine(int nLine)
        {
            return UniversalBoolFunction(string.Empty, string.Empty, 44, nLine);
        }
        #endregion

        #region 获取指定XML节点内容
        /// <summary>
        /// 获取指定XML节点内容
        /// </summary>
        /// <param name="strXmlPath"></param>
        /// <returns></returns>
        public string GetXmlNodeValue(string strXmlPath)
        {
            return UniversalStringFunction(strXmlPath, string.Empty, string.Empty, string.Empty, string.Empty, "39");
        }
        #endregion

        #region 文档插入方式设置
        /// <summary>
        /// 文档插入方式设置
        /// </summary>
        /// <param name="strChar">
        /// I：插入方式；
        /// O：覆盖方式</param>
        /// <returns></returns>
        public bool InsertStringByCurrentLocation(string strChar)
        {
            return UniversalBoolFunction(strChar, string.Empty, 2, 0);
        }
        #endregion 文档插入方式设置

        #region 域操作预处理功能
        /// <summary>
        /// 获取当前域类型
        /// </summary>
        /// <returns></returns>
        public string GetFieldObjectTypeName()
        {
            return UniversalStringFunction(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "16");
        }
        /// <summary>
        /// 赋值域值
        /// </summary>
        /// <param name="elementName">域名称</param>
        /// <param name="contentValue">域内容</param>
        /// <returns>True:成功 False:失败</returns>
        public bool SetFieldObjectValue(string elementName, string contentValue)
        {
            // Relies on FindField moving the cursor into the named field; if the search fails
            // nothing is written and false is returned.
            if (!this.FindField(elementName)) return false;
            this.SetFieldText(-1, -1, -1, -1, contentValue);

            return true;
        }
        /// <summary>
        /// 获取域值
        /// </summary>
        /// <param name="elementName">域名称</param>
        /// <returns></returns>
        public string GetFieldObjectValue(string elementName)
        {
            // Reads the text of the field the search moved the cursor into; if the search fails
            // an empty string is returned.
            if (!this.FindField(elementName)) return string.Empty;
            return this.GetFieldText(-1, -1, -1, -1, false);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Only the components container is released here; base.Dispose handles the editor
            // control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases; nothing is added to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
