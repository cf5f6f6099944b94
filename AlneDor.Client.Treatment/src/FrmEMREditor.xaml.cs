using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using Microsoft.Win32;

using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Config;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Data.Sql;

using System.Xml;
using AlneDor.Client.Base;
using AlneDor.Toolkit;

using AlneDor.Model.Custom;
using AlneDor.Config.Common;
namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 电子病历编辑窗口
    /// 2011-03-20
    /// </summary>
    public partial class FrmEmrTemplate : Window
    {
        #region 初始化

        public List<InEMRXml> InEMRXmlList = new List<InEMRXml>();

        public FrmEmrTemplate(int type, uspHisOuPatientQry _currentPatient)
        {
            Owner = Application.Current.MainWindow;
           
            //判断模块是否注册
            Microsoft.Win32.RegistryKey RKSoft = Registry.ClassesRoot.OpenSubKey(@"CLSID\{24629E71-0AD9-4CEA-ACAF-16AE945E2C6C}\");
            if (RKSoft == null)
            {
                //注册电子病历编辑控件DLL
                AlneDor.Config.Common.RegEmrOcx.DllRegisterServer();
            }
            else
            {
                RKSoft.Close();
            }

            InitializeComponent();
            CurrentPatient = _currentPatient;
            CatalogType = type;
            this.Loaded += new RoutedEventHandler(FrmEmrTemplate_Loaded);

            //动态识别电子病历编辑控件服务
            emrEditor.UniversalBoolFunction("YOUR-EDITOR-LICENSE-KEY", "", 98, 2010100958);

            //设置文档为只读
            emrEditor.SetDocumentStatus(2);
            
            emrEditor.InitData(_currentPatient, "");
            if (type == 1)//口腔种植专科病历
            {
                emrEditor.SetDocumentStatus(1);
                emrEditor.FileNew();
                byte[] content = GetTempContent(AppDomain.CurrentDomain.BaseDirectory + @"Emr\口腔种植专科病历.emt");
                if (content != null)
                    emrEditor.FileOpen(content);
            }
            else//口腔正畸专科病历
            {
                emrEditor.SetDocumentStatus(1);
                emrEditor.FileNew();
                byte[] content = GetTempContent(AppDomain.CurrentDomain.BaseDirectory + @"Emr\口腔正畸专科病历.emt");
                if (content != null)
                    emrEditor.FileOpen(content);
            }

        }

        private void FrmEmrTemplate_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public int CatalogType = 0;

        //当前病人
        public uspHisOuPatientQry CurrentPatient = null;
     
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
            this.Close();
        }

        //本病历记录，如果为0，没有记录
        private InEMR InfoInEMR = new InEMR();
        //本病历记录的第几次病程记录
        public InEMRXml InfoInEMRXml = new InEMRXml();



        //获得模版病历
        private byte[] GetTempContent(string tmpFiles)
        {
            //找该病人的该病历，如果有就调用病历历史内容
            List<InEMR> infoEMRs = DBClientService.GetList<InEMR>("HospId = @0 && CatalogId = @1"
                , new object[] { CurrentPatient.ID, CatalogType});
            if (infoEMRs.Count > 0)
            {
                InfoInEMR = infoEMRs.FirstOrDefault();
                return InfoInEMR.Content;
            }

            //如果该病人没有该病历，就调用模版病历
            if (!File.Exists(tmpFiles)) return null;
            else
            {
                FileStream fs = new FileStream(tmpFiles, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] t_content = new byte[fs.Length];
                fs.Read(t_content, 0, ((int)fs.Length));
                fs.Close();
                return t_content;
            }
        }

        /// <summary>
        /// 内容存入一页病历中
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
                //保存前,检查病程是否有没有完成的必须操作
                if (!CheckValidate()) return;
                try
                {
                    if (InfoInEMR.ID > 0)//如果有编辑，修改之前的病历内容
                    {
                        InfoInEMR.CatalogId = CatalogType;
                        InfoInEMR.HospId = CurrentPatient.ID;
                        InfoInEMR.OperId = UserProfiles.UserID;
                        InfoInEMR.OperTime = DBClientService.GetServerTime();
                        InfoInEMR.Content = emrEditor.GetBinary();
                        InfoInEMR.LocationId = UserProfiles.LocationID;
                        InfoInEMR.IsAuth = false;
                        DBClientService.Update(InfoInEMR);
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
                        int InEmrId = DBClientService.Add(InfoInEMR);
                        InfoInEMR.ID = InEmrId;
                    }

                    FrmMessageRemind.Show("保存病历成功！", "系统提醒");

                }
                catch (Exception err)
                {
                    AlneDor.Client.Base.BaseForm.FrmShowError.Show("系统更新出现异常", "保存病历失败\r\n" + err.Message + "\r\n" + err.StackTrace, "系统信息");
                }

        }


        /// <summary>
        /// 写病历字段
        /// </summary>
        /// <param name="trn"></param>
        private void WriteInEmrXml(System.Data.Common.DbTransaction trn)
        {
            Dictionary<string, string> Dic = GetEMRXmlNode();
            if (Dic.Count == 0 || Dic == null)
                return;
            //保存本次病程记录字段
            foreach (string key in Dic.Keys)
            {
                InEMRXml model_InEmrCort = new InEMRXml();
                model_InEmrCort.CatalogId = InfoInEMR.CatalogId;
                model_InEmrCort.HosId = InfoInEMR.HospId;
                model_InEmrCort.InEmrId = InfoInEMR.ID;
                model_InEmrCort.OperTime = DBClientService.GetServerTime();
                model_InEmrCort.XMLFleld = key;
                model_InEmrCort.XMLValue = Dic[key];
                InEMRXmlList.Add(model_InEmrCort);
            }
        }


        private Dictionary<string, string> lstXmlNode = new Dictionary<string, string>();
        Dictionary<string, string> CheckBNItem = new Dictionary<string, string>();
        /// <summary>
        /// 得到病历字段
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetEMRXmlNode()
        {
            string sEmrXml = this.emrEditor.GetXml();
            XmlDocument doc = new XmlDocument();
            try
            {
                if (sEmrXml.Contains(":") || sEmrXml.Contains("："))
                { }
                sEmrXml = sEmrXml.Replace("（", "(");
                sEmrXml = sEmrXml.Replace("）", ")");
                sEmrXml = sEmrXml.Replace("包括护理级别、饮食、执行检查、使用的药物、诊疗措施等>", "包括护理级别饮食执行检查使用的药物诊疗措施等>");
                sEmrXml = sEmrXml.Replace("、", "{|||||||||}");//select 不能保存这字段特殊加{|||||||||}
                sEmrXml = sEmrXml.Replace("�", "");
                sEmrXml = sEmrXml.Replace("\0", "");
                sEmrXml = sEmrXml.Replace("×", "{|||||||}");//下拉框字段特殊加{|||||||}
                sEmrXml = sEmrXml.Replace("@", "{||||||}");//可点击且可修改字段特殊加{||||||}关键字
                sEmrXml = sEmrXml.Replace("°", "{||||}");//日期字段特殊加{||||}关键字
                sEmrXml = sEmrXml.Replace("α", "{|||}");//点击选项日期特殊加{|||}

                sEmrXml = sEmrXml.Replace("&", "&");
                sEmrXml = sEmrXml.Replace("<", "<");
                sEmrXml = sEmrXml.Replace(">", ">");
                sEmrXml = sEmrXml.Replace("　", " ");
                sEmrXml = sEmrXml.Replace("'", "'");

                for (int i = 1; i < 50; i++)
                {
                    sEmrXml = sEmrXml.Replace(@" " + i + @">", i + @">");
                    sEmrXml = sEmrXml.Replace(@" " + i + @"T>", i + @"T>");
                }

                doc.LoadXml(sEmrXml.Trim());////本功能是为了处理有些病历字段没有XML标签头，如入院记录中的护理级别饮食等，
            }
            catch
            {
                //不规则的XML
#if DEBUG
                FrmMessageRemind.Show("病历更新至数据库异常，请检查病历元素！", "提示");
#endif
                sEmrXml = PerfectXml(sEmrXml);
                doc.LoadXml(sEmrXml.Trim());
            }
            //遍历获取字段

            Dictionary<string, string> Dic = new Dictionary<string, string>();
            lstXmlNode = Dic;
            if (doc.ChildNodes.Count > 0)
                XmlHasChildNodes(doc.ChildNodes);
            return Dic;
        }

        private void XmlHasChildNodes(XmlNodeList nodeList)
        {
            foreach (XmlNode node in nodeList)
            {
                if (node.ChildNodes.Count == 1//其节点下有且只有一个节点
                    && node.ChildNodes[0].ChildNodes.Count == 0
                    && !lstXmlNode.ContainsKey(node.Name))
                {
                    lstXmlNode.Add(node.Name, node.InnerText);
                }
                else
                {
                    XmlHasChildNodes(node.ChildNodes);
                }
            }
        }

        /// <summary>
        /// 修复xml节点
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public string PerfectXml(string xml)
        {
            string result = xml;
            string old = result;

            Dictionary<string, int> Node = new Dictionary<string, int>();
            string sw = string.Empty;
            bool hasLeft = false;
            bool inAttr = false;


            for (int i = 0; i < result.Length; i++)
            {
                if (result[i].ToString().Trim() == string.Empty)
                {
                    if (hasLeft && sw != string.Empty)
                        inAttr = true;
                    continue;
                }
                if (result[i] == '>')
                {
                    hasLeft = false;
                    inAttr = false;
                    if (ContainsKey(Node, sw))
                    {
                        Node.Remove(sw);
                        Node.Remove("/" + sw);
                    }
                    Node.Add(sw, i);
                    sw = string.Empty;
                }
                else if ((i > 0 && result[i - 1] == '<') || hasLeft)
                {
                    hasLeft = true;
                    if (!inAttr)
                        sw = sw + result[i].ToString();
                }
            }
            if (hasLeft)
            {
                int iRe = 0;
                foreach (string key in Node.Keys)
                {
                    iRe = Math.Max(iRe, Node[key]);
                }
                old = result.Substring(0, iRe + 1);
            }

            //填充缺少的节点
            Dictionary<string, int> NewNode = new Dictionary<string, int>();
            foreach (string key in Node.Keys)
            {
                if (!key.StartsWith("/"))
                {
                    //不存在 /key
                    if (!ContainsKey(Node, "/" + key))
                    {
                        NewNode.Add("/" + key, 0);
                    }
                }
            }
            string Fills = string.Empty;
            foreach (string key in NewNode.Keys)
            {
                Fills = string.Format("<{0}>{1}", key, Fills);
            }
            old += Fills;
            return old;
        }

        public bool ContainsKey(Dictionary<string, int> Element, string keys)
        {
            foreach (string key in Element.Keys)
            {
                if (key == keys)
                { return true; }
            }
            return false;
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            emrEditor.PrintPreview();
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog p = new Microsoft.Win32.SaveFileDialog();
            p.Filter = "图像.JPEG|*.JPEG|pdf格式.pdf|*.pdf";
            p.RestoreDirectory = true;
            p.FilterIndex = 2;
            if (p.ShowDialog() == true)
            {
                if (p.FilterIndex == 1)
                {
                    emrEditor.FileSaveAs(p.FileName, (short)22, (short)0);
                }
                else
                    emrEditor.FileSaveAs(p.FileName, (short)24, (short)0);
            }
        }

        #endregion

        #region 验证
        /// <summary>
        /// 保存前检查是否有必须项目空白
        /// </summary>
        /// <returns></returns>
        public bool CheckValidate()
        {
            if (emrEditor.GetUndowithNeedOperatedField(true))
            {
                AlneDor.Client.Base.FrmMessageRemind.Show("有未处理的必须项目，请检查！", "系统提醒");
                return false;
            }
            try
            {
                if (CheckBNItem.Count == 0)
                { CheckBNItem = new Dictionary<string, string>(); }
                string aliMsg = string.Empty;

                foreach (string key in CheckBNItem.Keys)
                {
                    if (!emrEditor.FindField(key, -1, 1, true))
                    {
                        AlneDor.Client.Base.FrmMessageRemind.Show("病历元素【" + CheckBNItem[key] + "】被删除，保存失败！\r\n   \r\n请Ctrl+Z撤销恢复元素，或取消重新新增首页！", "提示");

                        return false;
                    }
                    else
                    {
                        string buffer_FZKRQ = emrEditor.GetFieldText(-1, -1, -1, -1, false);
                        string buffer_FZKRQ1 = buffer_FZKRQ.Replace("[", "").Replace("]", "");
                        if (buffer_FZKRQ1 == "")
                        {
                            aliMsg = aliMsg + "\r\n病历元素【" + CheckBNItem[key] + "】没有内容，保存失败！";
                        }
                        else
                        {
                            //如果说出生日期 只填写年份 不检查是否含非法字符
                            if (key.Contains("FZKRQ")) continue;
                            //日期检查
                            if (buffer_FZKRQ1.Length < 4 && (buffer_FZKRQ1.Contains("-") || buffer_FZKRQ1.Contains("/") || buffer_FZKRQ1.Contains("\\")))
                            {
                                continue;
                            }
                        }
                    }
                }
                if (aliMsg != string.Empty)
                {
                    AlneDor.Client.Base.FrmMessageRemind.Show("病历保存失败！信息如下：" + aliMsg, "提示");
                    return false;
                }

            }
            catch (Exception)
            {}

            return true;

        }


        #endregion

      

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
