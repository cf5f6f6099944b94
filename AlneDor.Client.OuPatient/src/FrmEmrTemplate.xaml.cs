/*
 * Loads a patient's assessment form into an embedded EMR editor, lets the user fill it in,
 * validates it and saves the editor's binary content as an InEMR record. The constructor registers
 * the editor component if needed. GetTempContent then returns the stored record for this patient
 * and catalog type, or else the matching .emt template file. A found record is kept in InfoInEMR,
 * and its ID decides whether saving updates or inserts. GetEMRXmlNode parses the editor's XML,
 * repairing it through PerfectXml when parsing fails, and flattens leaf elements into a
 * name-to-text map that WriteInEmrXml turns into InEMRXml rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Config;
using System.Xml;
using System.Data.Common;
using Microsoft.Reporting.WinForms;
using Oraycn.MCapture;
using Microsoft.Win32;
using AlneDor.Model.Custom;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Client.Base;
using AxEHREDITORLib;

namespace AlneDor.Client.OuPatient
{
    //门诊病历首页
    public partial class FrmEmrTemplate : Window
    {
        private void FrmEmrTemplate_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Starts null, and WriteInEmrXml appends to it, so a caller has to assign a list before
        /// that runs.
        /// </summary>
        public List<InEMRXml> InEMRXmlList;

        /// <summary>
        /// 病历目录类型 1:健康评估初级量表 2:生活方式调查问卷
        /// </summary>
        public int CatalogType = 0;

        /// <summary>
        /// 当前病人
        /// </summary>
        public uspHisOuPatientQry CurrentPatient = null;
        /// <summary>
        /// Filled by GetTempContent when a saved record exists, and reused by btnSave_Click. That
        /// method updates when the ID is positive and inserts otherwise.
        /// </summary>
        private InEMR InfoInEMR = new InEMR();
        public InEMRXml InfoInEMRXml = new InEMRXml();
        /// <summary>
        /// Target that XmlHasChildNodes writes into; GetEMRXmlNode points it at the map it returns
        /// before walking the tree.
        /// </summary>
        Dictionary<string, string> lstXmlNode = new Dictionary<string, string>();

        public FrmEmrTemplate(int type, uspHisOuPatientQry _currentPatient)
        {
            Owner = Application.Current.MainWindow;
            // Registers the editor component when its class key is missing. This happens before
            // InitializeComponent builds the window's controls.
            Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\{24629E71-0AD9-4CEA-ACAF-16AE945E2C6C}\");
            if (rKey == null)
            {
                AlneDor.Config.Common.RegEmrOcx.DllRegisterServer();
            }
            else
            {
                rKey.Close();
            }
            InitializeComponent();
            // CurrentPatient and CatalogType must be set before GetTempContent runs below, because
            // its query filters on both.
            CurrentPatient = _currentPatient;

            CatalogType = type;
            this.Loaded += new RoutedEventHandler(FrmEmrTemplate_Loaded);

            //UniversalBoolFunction的第一步初始化
            (this.emrEditor as AxEHREditor).UniversalBoolFunction("YOUR-EMR-EDITOR-LICENSE-KEY", "", 98, 2010100958);
            this.emrEditor.SetDocumentStatus(2);

            this.emrEditor.InitData(_currentPatient, "");
            // Types 1 and 2 open their named forms; any other value, 0 included, opens the third
            // template. Each branch starts a new document and opens content only when bytes come
            // back, so a missing record plus a missing file leaves the blank document.
            if (type == 1)
            {
                this.emrEditor.SetDocumentStatus(1);
                (emrEditor as AxEHREditor).FileNew();
                byte[] docContentBytes = GetTempContent(AppDomain.CurrentDomain.BaseDirectory + @"Emr\健康评估初级量表.emt");
                if (docContentBytes != null)
                {
                    emrEditor.FileOpen(docContentBytes);
                }

            }
            else if (type == 2)
            {
                this.emrEditor.SetDocumentStatus(1);
                (emrEditor as AxEHREditor).FileNew();
                byte[] docContentBytes = GetTempContent(AppDomain.CurrentDomain.BaseDirectory + @"Emr\生活方式调查问卷.emt");
                if (docContentBytes != null)
                {
                    emrEditor.FileOpen(docContentBytes);
                }
            }
            else
            {
                this.emrEditor.SetDocumentStatus(1);
                (emrEditor as AxEHREditor).FileNew();
                byte[] docContentBytes = GetTempContent(AppDomain.CurrentDomain.BaseDirectory + @"Emr\中医体质分类与判定表.emt");
                if (docContentBytes != null)
                {
                    emrEditor.FileOpen(docContentBytes);
                }
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
            this.Close();
        }

        /// <summary>
        /// 获取病历内容，如果病历数据为空，则读取模板数据，否则获取病例数据
        /// </summary>
        /// <param name="tmpFiles">文件路径</param>
        /// <returns></returns>
        private byte[] GetTempContent(string tmpFiles)
        {
            // Looks up records by patient ID and catalog type. A saved record takes precedence
            // over the template, and when several match only the first is used.
            List<InEMR> lstInEMR = DBClientService.GetList<InEMR>("HospId = @0 && CatalogId = @1", new object[] { CurrentPatient.ID, this.CatalogType });
            if (lstInEMR.Count > 0)
            {
                // Keeping the record here is what makes a later save update it instead of
                // inserting a second row.
                this.InfoInEMR = lstInEMR.FirstOrDefault();
                return this.InfoInEMR.Content;
            }
            else
            {
                if (File.Exists(tmpFiles))
                {//如果表格没有数据，就读配置文件里模板
                    // FileShare.ReadWrite lets the template open even while another handle has it
                    // open for writing.
                    FileStream fs = new FileStream(tmpFiles, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    byte[] docContentBytes = new byte[fs.Length];
                    fs.Read(docContentBytes, 0, (int)fs.Length);
                    fs.Close();
                    return docContentBytes;
                }
                return null;
            }
        }


        private Dictionary<string, string> CheckBNItem = new Dictionary<string, string>();
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValidate())
            {
                return;
            }

            try
            {
                // Both branches stamp the same fields: current user, location and server time,
                // IsAuth cleared, and the editor's binary content. They differ only in update
                // versus insert.
                if (this.InfoInEMR.ID > 0)
                {
                    InfoInEMR.CatalogId = CatalogType;
                    InfoInEMR.HospId = CurrentPatient.ID;
                    InfoInEMR.OperId = UserProfiles.UserID;
                    InfoInEMR.OperTime = DBClientService.GetServerTime();
                    InfoInEMR.Content = emrEditor.GetBinary();
                    InfoInEMR.LocationId = UserProfiles.LocationID;
                    InfoInEMR.IsAuth = false;
                    AlneDor.Config.Service.DBClientService.Update(this.InfoInEMR);
                }
                else
                {
                    InfoInEMR.CatalogId = CatalogType;
                    InfoInEMR.HospId = CurrentPatient.ID;
                    InfoInEMR.OperId = UserProfiles.UserID;
                    InfoInEMR.OperTime = DBClientService.GetServerTime();
                    InfoInEMR.Content = emrEditor.GetBinary();
                    InfoInEMR.LocationId = UserProfiles.LocationID;
                    InfoInEMR.IsAuth = false;
                    int insertInEMR = DBClientService.Add<InEMR>(InfoInEMR);
                    // Storing the new key makes the next save from this window an update.
                    this.InfoInEMR.ID = insertInEMR;
                }
                FrmMessageRemind.Show("保存病历成功！", "系统提醒");
            }
            catch (Exception ex)
            {
                // The error text carries the exception message and stack trace. The window stays
                // open, so the user can try again.
                FrmShowError.Show("系统更新出现异常", "保存病历失败\r\n" + ex.Message + "\r\n" + ex.StackTrace, "系统信息");
            }
        }

        private void WriteInEmrXml(DbTransaction trn)
        {
            // Builds one row per distinct leaf element. Each row is tagged with InfoInEMR's
            // catalog, patient and ID, and that ID is only set after a load or a save.
            Dictionary<string, string> EmrDic = GetEMRXmlNode();
            if (EmrDic.Count == 0 || EmrDic == null) return;
            foreach (string key in EmrDic.Keys)
            {
                InEMRXml xmlItem = new InEMRXml();
                xmlItem.CatalogId = InfoInEMR.CatalogId;
                xmlItem.HosId = InfoInEMR.HospId;
                xmlItem.InEmrId = InfoInEMR.ID;
                xmlItem.OperTime = DBClientService.GetServerTime();
                xmlItem.XMLFleld = key;
                xmlItem.XMLValue = EmrDic[key];
                this.InEMRXmlList.Add(xmlItem);
            }
        }
        public Dictionary<string, string> GetEMRXmlNode()
        {
            string xml = emrEditor.GetXml();
            XmlDocument document = new XmlDocument();
            try
            {
                // Full-width parentheses become ASCII, and one fixed phrase loses its list
                // separators. Several symbols are swapped for brace-and-pipe markers whose pipe
                // counts tell them apart, so extracted values hold those markers instead of the
                // symbols.
                xml = xml.Replace("（", "(");
                xml = xml.Replace("）", ")");
                xml = xml.Replace("包括护理级别、饮食、执行检查、使用的药物、诊疗措施等>", "包括护理级别饮食执行检查使用的药物诊疗措施等>");
                xml = xml.Replace("、", "{|||||||||}");
                xml = xml.Replace("�", "");
                xml = xml.Replace("\0", "");
                xml = xml.Replace("×", "{|||||||}");
                xml = xml.Replace("@", "{||||||}");
                xml = xml.Replace("°", "{||||}");
                xml = xml.Replace("α", "{|||}");
                xml = xml.Replace("&", "&");
                xml = xml.Replace("<", "<");
                xml = xml.Replace(">", ">");
                xml = xml.Replace("　", " ");
                xml = xml.Replace("'", "'");
                // Drops the space before a number from 1 to 49 that is followed by ">" or "T>".
                // For example, "<Item 12>" becomes "<Item12>" and "<Item 3T>" becomes "<Item3T>".
                for (int i = 1; i < 50; i++)
                {
                    xml = xml.Replace(string.Format(" {0}>", i), string.Format("{0}>", i));
                    xml = xml.Replace(string.Format(" {0}T>", i), string.Format("{0}T>", i));
                }
                document.LoadXml(xml.Trim());
            }
            catch
            {
                // The repair works on the already rewritten text, because xml was reassigned
                // inside the try. If the repaired text still fails to parse, the exception leaves
                // this method.
                xml = PerfectXml(xml);
                document.LoadXml(xml.Trim());
            }
            Dictionary<string, string> resultsDic = new Dictionary<string, string>();
            // Pointing the shared field at the new map makes XmlHasChildNodes fill the returned
            // dictionary, with nothing carried over from an earlier call.
            lstXmlNode = resultsDic;
            if (document.ChildNodes.Count > 0)
                XmlHasChildNodes(document.ChildNodes);
            return resultsDic;
        }
        private void XmlHasChildNodes(XmlNodeList nodeList)
        {
            foreach (XmlNode item in nodeList)
            {
                // A node with exactly one child that has no children of its own, typically an
                // element holding only text, is recorded by name, and the first occurrence of a
                // name wins. Every other node is searched further. For <a><b>1</b><b>2</b></a> the
                // map gets only b=1.
                if (item.ChildNodes.Count == 1 && item.ChildNodes[0].ChildNodes.Count == 0 && !lstXmlNode.ContainsKey(item.Name))
                {
                    lstXmlNode.Add(item.Name, item.InnerText);
                }
                else
                {
                    XmlHasChildNodes(item.ChildNodes);
                }
            }
        }

        /// <summary>
        /// Makes truncated or unbalanced markup loadable. It cuts off an unfinished trailing tag
        /// and appends closing tags for opened elements that never closed.
        /// </summary>
        public string PerfectXml(string xml)
        {
            String xmlString = xml;
            String xmlPerfect = xmlString;
            Dictionary<string, int> lstIsixistNodes = new Dictionary<string, int>();
            string nodeName = string.Empty;
            bool IsNodeValue = false;
            bool IsNodeAttr = false;
            // Scans once. A character right after '<' starts a tag name, and later characters
            // extend it until whitespace stops the name (attribute text is then skipped) or '>'
            // ends the tag.
            for (int i = 0; i < xmlString.Length; i++)
            {
                char cha = xmlString[i];
                if (cha.ToString().Trim() == string.Empty)
                {
                    if (IsNodeValue && nodeName != string.Empty)
                        IsNodeAttr = true;
                    continue;
                }
                else if (xmlString[i] == '>')
                {
                    IsNodeValue = false;
                    IsNodeAttr = false;
                    // Each tag name keeps the index of its latest '>'. A repeated name drops its
                    // old entry and the entry for its closing form, so a reopened element counts
                    // as open again.
                    if (ContainsKey(lstIsixistNodes, nodeName))
                    {
                        lstIsixistNodes.Remove(nodeName);
                        lstIsixistNodes.Remove("/" + nodeName);
                    }
                    lstIsixistNodes.Add(nodeName, i);
                    nodeName = string.Empty;
                }
                else if ((i > 0 && xmlString[i - 1] == '<') || IsNodeValue)
                {
                    IsNodeValue = true;
                    if (!IsNodeAttr)
                        nodeName = nodeName + cha;
                }
            }
            // Being still inside a tag at the end means the last tag was cut off, so everything
            // after the latest recorded '>' is dropped. For example, "<a><b>x</c" becomes
            // "<a><b>".
            if (IsNodeValue)
            {
                int Position = 0;
                foreach (string key in lstIsixistNodes.Keys)
                {
                    Position = Math.Max(Position, lstIsixistNodes[key]);
                }
                xmlPerfect = xmlString.Substring(0, Position + 1);
            }
            Dictionary<string, int> lstAddNodes = new Dictionary<string, int>();
            foreach (string key in lstIsixistNodes.Keys)
            {
                nodeName = key;
                if (!nodeName.StartsWith("/") && !ContainsKey(lstIsixistNodes, "/" + nodeName))
                {
                    lstAddNodes.Add("/" + nodeName, 0);
                }
            }
            string resultAddChar = string.Empty;
            foreach (string key in lstAddNodes.Keys)
            {
                nodeName = key;
                // Each closing tag goes in front of those built so far, so they come out in
                // reverse enumeration order. For example, "<a><b>text" gains "</b></a>".
                resultAddChar = string.Format("<{0}>{1}", nodeName, resultAddChar);
            }
            xmlPerfect += resultAddChar;
            return xmlPerfect;
        }
        /// <summary>
        /// Linear scan over the keys with ordinal string equality, giving the same answer as
        /// Dictionary.ContainsKey.
        /// </summary>
        public bool ContainsKey(Dictionary<string, int> Element, string keys)
        {
            foreach (string key in Element.Keys)
            {
                if (key == keys)
                {
                    return true;
                }
            }
            return false;

        }


        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            emrEditor.PrintPreview();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = "图像.JPEG|*.JPEG|pdf格式.pdf|*.pdf";
            saveFileDialog.RestoreDirectory = true; //保存后还原当前目录
            saveFileDialog.FilterIndex = 2;  //默认显示类型
            if (saveFileDialog.ShowDialog() == true)
            {
                // Filter index 1, the JPEG entry, passes one format code to FileSaveAs, and any
                // other index passes the other. The dialog preselects index 2, the PDF entry.
                if (saveFileDialog.FilterIndex == 1)
                    (this.emrEditor as AxEHREditor).FileSaveAs(saveFileDialog.FileName, 22, 0);
                else
                    (this.emrEditor as AxEHREditor).FileSaveAs(saveFileDialog.FileName, 24, 0);
            }
        }

        public bool CheckValidate()
        {
            // The editor reports required fields that are still unhandled, and any such field
            // stops the save before the element checks.
            if (this.emrEditor.GetUndowithNeedOperatedField(true))
            {
                FrmMessageRemind.Show("有未处理的必须项目，请检查！", "系统提醒");
                return false;
            }

            // Exceptions from the element checks are caught, and validation then passes.
            try
            {
                // CheckBNItem maps editor field names to display names. Each listed field must
                // still exist in the document and hold text other than square brackets.
                if (CheckBNItem.Count == 0)
                {
                    CheckBNItem = new Dictionary<string, string>();
                }
                string strErrorMessage = string.Empty;
                foreach (string key in CheckBNItem.Keys)
                {
                    // A deleted element fails at once with its own message. Empty elements are
                    // collected instead, so one message lists them all.
                    if (!(this.emrEditor as AxEHREditor).FindField(key, -1, 1, true))
                    {
                        FrmMessageRemind.Show("病历元素【" + CheckBNItem[key] + "】被删除，保存失败！\r\n   \r\n请Ctrl+Z撤销恢复元素，或取消重新新增首页！", "提示");
                        return false;
                    }
                    else
                    {
                        // Brackets are stripped so that a field whose text is only "[]" counts as
                        // empty.
                        string fieldtxt = (this.emrEditor as AxEHREditor).GetFieldText(-1, -1, -1, -1, false);
                        string fieldtxt1 = fieldtxt.Replace("[", "").Replace("]", "");
                        if (fieldtxt1 == "")
                        {
                            strErrorMessage += "\r\n病历元素【" + CheckBNItem[key] + "】没有内容，保存失败！";
                        }
                        else if (key.Contains("FZKRQ"))
                            continue;
                        else if (fieldtxt1.Length < 4 && (fieldtxt1.Contains("-") || fieldtxt1.Contains("/") || fieldtxt1.Contains(@"\")))
                            continue;
                    }
                }
                if (strErrorMessage != string.Empty)
                {
                    FrmMessageRemind.Show("病历保存失败！信息如下：" + strErrorMessage, "提示");
                    return false;
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
