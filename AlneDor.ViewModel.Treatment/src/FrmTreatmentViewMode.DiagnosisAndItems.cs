/*
 * Collects command handlers for the treatment screen and the helpers they share. The guide and
 * assistant windows return charge items, which are fed one by one into
 * SearchAllBsItemControlSearchItemCommand. Patient-group rows are edited, saved and deleted
 * through DBClientService and then kept in step with PatientGroupList. The assessment search pulls
 * urgent notes, a summary and a differential list from IBPService into HypothesisDisInfo. A
 * per-doctor XML file under ConfigFiles records report downloads, and a lock check can call
 * handle.exe and end the processes holding the file. Chosen items are sent by FeeMzId or
 * ItemsGenre into TreatmentDtl, CheckDtl, FujiaTreatmentDtl or the current Chinese or Western
 * prescription, where they either merge into an existing row or add a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Framework.Services;
using AlneDor.Model;
using System.Windows;
using AlneDor.WebReference.BP;
using AlneDor.Client.Base;
using System.Xml.Linq;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using AlneDor.Toolkit;
using FrmAssistViewModel = AlneDor.ViewModel.OuPatient.FrmAssistViewModel;


namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊,住院会诊开具
    /// </summary>
    public partial class FrmTreatmentViewMode : TreatmentBase
    {
        #region 搜索收费项目执行方法
        /// <summary>
        /// 搜索收费项目
        /// </summary>
        /// <param name="parameter">lbSearch控件</param>
        private void SearchItemInfoExecute(object parameter)
        {
            // The parameter must be a ListBox whose selected item is the diagnosis to guide from.
            // If the selected item is not a BsDiagnose, null is passed to the guide window.
            if (parameter == null) { return; }
            ListBox lb = parameter as ListBox;
            if (lb == null || lb.SelectedItem == null) { return; }
            var temp = lb.SelectedItem as BsDiagnose;
            var win = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmGuide", temp);
            if (win.ShowDialog() == true)
            {
                //=============将选中引导由诊疗转处置
                ConTabIndexEnum = 1;
                NewTreatmentTabIndex = 2;

                //当引导列表不为空时,进行引导添加
                if (win.Tag is List<BsItem>)
                {
                    List<BsItem> bsItemListWindow = win.Tag as List<BsItem>;

                    // Only ChargeItem entries whose ID appears in the guide result are used, so
                    // the ChargeItem objects are added rather than the window's own. IDs missing
                    // from ChargeItem are dropped without notice, and the items are added in
                    // ChargeItem order.
                    List<BsItem> x = ChargeItem.FindAll(x2 => bsItemListWindow.Select(y => y.ID).Contains(x2.ID));

                    if (x != null)
                    {
                        foreach (BsItem bwresult in x)
                        {
                            // Each match goes through SearchAllBsItemControlSearchItemCommand
                            // separately, so each one can raise its own duplicate prompt.
                            SearchAllBsItemControlSearchItemCommand.Execute(bwresult);
                        }
                    }
                }
            }
        }
        #endregion

        #region 确定自动诊断情况执行方法
        /// <summary>
        /// 确定自动诊断情况执行方法
        /// </summary>
        /// <param name="parameter"></param>
        private void DiagnoseExecute(object parameter)
        {
            // The parameter must be a Button. Any DataContext other than an OuPatientGroup skips
            // the group logic and goes straight to FrmAssistOperate.
            if ((parameter as Button).DataContext is OuPatientGroup)
            {
                OuPatientGroup t = (parameter as Button).DataContext as OuPatientGroup;

                // A group of "其他" opens FrmBP instead of the assistant. The page address is built
                // from the BpWeb setting and XmlId. For XmlId 12 it becomes
                // "{BpWeb}/Details?id=12&lang=ZH_CN".
                if (t.PatientGroup == "其他")
                {
                    string BpWeb = Utils.GetSystemSettingEx("BpWeb");
                    Window win = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmBP", string.Format(@"{0}/Details?id={1}&lang=ZH_CN", BpWeb, t.XmlId));
                    win.ShowDialog();
                    return;
                }
                // With no group and no XmlId there is nothing to show, so neither window opens.
                if (string.IsNullOrWhiteSpace(t.PatientGroup) && t.XmlId == 0)
                {
                    return;
                }
                // From here on the group is blank but XmlId is set, so the user is asked to pick a
                // group for the row's IllName.
                if (string.IsNullOrWhiteSpace(t.PatientGroup) || t.PatientGroup == " ")
                {
                    Window win = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmSelectPatientGroup", t.IllName);
                    if (win.ShowDialog() == true)
                    {
                        if (CurrentPatient != null)
                        {
                            // Every row sharing the same IllName gets the chosen group and is
                            // saved, not just the clicked row.
                            foreach (var item in PatientGroupList)
                            {
                                if (item.IllName == t.IllName)
                                {
                                    item.PatientGroup = win.Tag.ToString();
                                    item.IsModify = true;
                                    DBClientService.Update(item);
                                }
                            }
                            // The list is reloaded for the current patient, which replaces the
                            // collection instance bound to the view.
                            PatientGroupList = DBClientService.GetList<OuPatientGroup>("OuhosinfoId=@0", CurrentPatient.ID).ToObservableCollection();
                            // Picking "其他" opens the same FrmBP page as above, and an empty pick
                            // stops here. Any other group falls through to the assistant window.
                            if (win.Tag.ToString() == "其他")
                            {
                                string BpWeb = Utils.GetSystemSettingEx("BpWeb");
                                Window win2 = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmBP", string.Format(BpWeb + "/Details?id={0}&lang=ZH_CN", t.XmlId));
                                win2.ShowDialog();
                                return;
                            }
                            else if (win.Tag.ToString() == "")
                            {
                                return;
                            }
                        }
                    }
                    // If the dialog was cancelled or no patient is loaded, this check runs again.
                    // A row with a nonzero XmlId still reaches the assistant window.
                    if (string.IsNullOrWhiteSpace(t.PatientGroup) && t.XmlId == 0)
                    {
                        return;
                    }
                }
            }
            //以下为原执行方法
            FrmAssistOperate(parameter);
        }


        /// <summary>
        /// 确定助理执行方法
        /// </summary>
        /// <param name="parameter"></param>
        private void FrmAssistOperate(object parameter)
        {
            var win = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.Treatment.FrmAssist", (parameter as Button).DataContext);

            if (win.ShowDialog() == true)
            {
                // IsWestern stays false unless the window's DataContext is a FrmAssistViewModel,
                // so tab 1 is the default.
                bool IsWestern = false;
                //判断是不是西药
                if (win.DataContext is FrmAssistViewModel)
                {
                    FrmAssistViewModel vm = win.DataContext as FrmAssistViewModel;
                    IsWestern = vm.IsWestern;
                }
                ConTabIndexEnum = 1;
                if (IsWestern)
                {
                    NewTreatmentTabIndex = 0;
                }
                else
                {
                    NewTreatmentTabIndex = 1;
                }

                if (win.Tag is List<BsItem>)
                {
                    List<BsItem> x = win.Tag as List<BsItem>;
                    // Items with no fee category only trigger a reminder. The loop below still
                    // passes every item on.
                    foreach (BsItem item in x)
                    {
                        if (item.FeeMzId == 0)
                        {
                            FrmMessageRemind.Show(item.Name + " 没有设置收费分类，请维护好分类再开处方！");
                        }
                    }
                    if (x == null)
                    {
                        return;
                    }
                    foreach (BsItem bwresult in x)
                    {
                        // Items from this path are flagged IsBP before reaching the command.
                        // SearchItemInfoExecute does not set this flag.
                        bwresult.IsBP = true;
                        SearchAllBsItemControlSearchItemCommand.Execute(bwresult);
                    }
                }
            }
        }

        /// <summary>
        /// 删除自动诊断执行方法
        /// </summary>
        /// <param name="parameter"></param>
        private void DeleteDiagnoseExecute(object parameter)
        {
            // The row is deleted from the database by its ID and then removed from
            // PatientGroupList, so the view drops it without a reload.
            var temp = (parameter as Button).DataContext as OuPatientGroup;
            if (temp != null)
            {
                DBClientService.DeleteModelByID<OuPatientGroup>(temp.ID);
            }
            PatientGroupList.Remove(temp);
        }

        #region 弹出免责声明
        /// <summary>
        ///  弹出免责声明
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenFrmDisclaimerExecute(object parameter)
        {
            var win = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.Treatment.FrmDisclaimer", 1);
            // A null window from SelectWindow is allowed here and just ends the command.
            if (win == null)
            {
                return;
            }
            win.ShowDialog();
        }
        #endregion
        #endregion


        #region 搜索方案
        /// <summary>
        /// 搜索方案
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchAssessmentExecute(object parameter)
        {
            // The selection comes from a DataGrid's selected row or from
            // SearchAssessmentControl.SelectBsItemInfo. Any other parameter, or no selection,
            // leaves the current result unchanged.
            Assessment temp = null;
            if (parameter is DataGrid)
            {
                Assessment t = (parameter as DataGrid).SelectedItem as Assessment;
                temp = t;
            }
            if (parameter is SearchAssessmentControl)
            {
                Assessment t = (parameter as SearchAssessmentControl).SelectBsItemInfo;
                temp = t;
            }
            if (temp == null)
            {
                return;
            }
            // The previous result is replaced before the service calls, so the panels fill from
            // empty.
            HypothesisDisInfo = new BPInfo();
            JALBEREX.BPOffline.ParaComponents.Client.ParaComponentBuilder builder = new JALBEREX.BPOffline.ParaComponents.Client.ParaComponentBuilder();
            // The assessment ID is sent as a string. Each urgent section becomes an Emergency with
            // its header as title and its converted XML text as detial.
            gpUrgentConsiderationsModel gpUrgentConsiderMoel2 = IBPService.GetGPUrgentConsiderationsModelImpl(temp.ID.ToString());
            foreach (AlneDor.WebReference.BP.sectionTransport item in gpUrgentConsiderMoel2.urgentConsiderations)
            {
                string comments = Utils.ConvertToString(item.sectionTextXml);
                HypothesisDisInfo.ConsiderCollection.Add(new Emergency() { title = item.sectionHeader, detial = comments });
            }
            List<BsDiagnose> bsDiaList = new List<BsDiagnose>();
            gpAssessmentSummaryModel gpAssessmentSummaryMoel = IBPService.GetGPAssessmentSummaryImpl(temp.ID.ToString());
            string all = string.Empty;
            foreach (var item3 in gpAssessmentSummaryMoel.summary)
            {
                // A section with a header adds a line break, the header and another line break
                // before its text. For example, header "A" with text "t" adds "\r\nA\r\nt" on
                // Windows.
                all += (item3.sectionHeader != null ? Environment.NewLine : "") + item3.sectionHeader + (item3.sectionHeader != null ? Environment.NewLine : "") + Utils.ConvertToString(item3.sectionTextXml);
            }
            // One Replace pass turns each double line break into a single one. "x\r\n\r\nB"
            // becomes "x\r\nB", but three breaks in a row still leave two.
            HypothesisDisInfo.Info = all.Replace("\r\n\r\n", "\r\n");
            // 通过解析得到诊断集合
            foreach (assessmentDifferentialTransport item in gpAssessmentSummaryMoel.differential)
            {
                // Each differential entry becomes one BsDiagnose holding its name, history, exam
                // text and common flag.
                BsDiagnose bsDia = new BsDiagnose()
                {
                    Diagnose = item.dxxName,
                    History = Utils.ConvertToString(item.historyXml),
                    IsCommon = item.common,
                    Examine = Utils.ConvertToString(item.examXml)
                };
                //通过遍历赋值诊断对象。
                foreach (assessmentTestTransport item2 in item.assessmentTestsTransport)
                {
                    string comments = "";
                    // The test result and its converted comments are joined on separate lines.
                    // Trim removes the break when either part is empty.
                    comments = item2.result + Environment.NewLine + Utils.ConvertToString(item2.commentsXml);
                    // CheckType is "a.首要" only when first is exactly the string "true". Anything
                    // else, including "True", gives "b.其他".
                    bsDia.mainList.Add(new BsDiagnoseDtl()
                    {
                        CheckType = item2.first == "true" ? "a.首要" : "b.其他",
                        CommonName = item2.name,
                        Relust = comments.Trim()
                    });
                }
                bsDiaList.Add(bsDia);
            }
            // The diagnoses are split into common and uncommon lists by IsCommon. Orderby is not
            // assigned here, and because OrderBy is stable, equal values keep the service's order.
            HypothesisDisInfo.UsSymptomList = bsDiaList.Where(t => t.IsCommon == true).OrderBy(t => t.Orderby).ToList();//常见症状
            HypothesisDisInfo.UnusSymptomList = bsDiaList.Where(t => t.IsCommon == false).OrderBy(t => t.Orderby).ToList();//非常见症状
            HypothesisDisInfo.UsSymptomList = HypothesisDisInfo.UsSymptomList.ToList();
            HypothesisDisInfo.UnusSymptomList = HypothesisDisInfo.UnusSymptomList.ToList();
            // The selection resets to the first diagnosis whenever a new assessment loads.
            DiagSelectIndex = 0;
        }
        #endregion

        #region 关闭模板
        /// <summary>
        /// 关闭模板
        /// </summary>
        /// <param name="parameter"></param>
        private void CloseTemplateExecute(object parameter)
        {
            Bportre = 0;
        }
        #endregion

        #region 关闭模板
        /// <summary>
        /// 关闭模板
        /// </summary>
        /// <param name="parameter"></param>
        private void CloseRecipeTemplateExecute(object parameter)
        {
            // Also clears ShowRecipe, which CloseTemplateExecute leaves unchanged.
            ShowRecipe = 0;//关闭方药
            Bportre = 0;
        }
        #endregion


        #region 患者报告查看记录

        /// <summary>
        /// 将记录写入到xml中
        /// </summary>
        /// <param name="patID">患者ID</param>
        /// <param name="serverPath">服务器路径</param>
        /// <param name="localPath">本地路径</param>
        /// <returns>成功则返回true，失败则返回false</returns>
        private bool WriteRecordsIntoXml(int patID, string serverPath, string localPath)
        {
            // Returns false when patID is zero or negative, or when an existing record file
            // cannot be read. Every other path sets flag to true before the XML is processed, so
            // the recursive call below is never reached as the code stands.
            bool flag = false;
            // Zero and negative patient IDs never touch the record file.
            if (patID <= 0)
            {
                return flag;
            }
            //此处默认为新建的document对象
            XDocument xDocument = null;
            // 创建文件路径变量
            string filePath = @"" + AppDomain.CurrentDomain.BaseDirectory + "ConfigFiles";
            // 判断ConfigFiles文件夹是否存在，不存在则创建，已存在则先判断其中文件情况
            if (!Directory.Exists(filePath))
            {
                // 文件夹不存在
                Directory.CreateDirectory(filePath);
                // 重新定义xDocument对象并赋值
                xDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
                //标记本次下载免除路径占用检测
                flag = true;
            }
            else
            {
                //判断文件夹中是否存在文件
                string xmlPath = @"" + filePath.ToString() + "\\PatientReportDownloadRecords.xml";
                // When the folder exists but the file does not, a new document is built in memory.
                // It is written only when DisposeXDocument saves it.
                if (!File.Exists(xmlPath))
                {
                    // 定义xml对象
                    xDocument = new XDocument(new XDeclaration("1.0", "utf-8", "yes"));
                    //标记本次下载免除路径占用检测
                    flag = true;
                }
                else
                {
                    //读取此目录下的xml文件
                    xDocument = GetXml(@"" + filePath.ToString() + "\\PatientReportDownloadRecords.xml");
                    // GetXml returns null if the file is locked and not released, or if it could
                    // not be parsed. In the parse case the file has already been deleted, so the
                    // next call starts a new file.
                    if (xDocument == null)
                    {
                        return false;
                    }
                    //标记本次下载免除路径占用检测
                    flag = true;
                }
            }

            if (flag)
            {
                // The returned flag only shows that a document was obtained. It does not show
                // whether DisposeXDocument wrote a node.
                DisposeXDocument(xDocument, flag, serverPath, localPath, filePath, patID);
            }
            else
            {
                flag = WriteRecordsIntoXml(patID, serverPath, localPath);
            }
            return flag;
        }

        /// <summary>
        /// 对文件XDocument对象进行处理
        /// </summary>
        /// <param name="xDocument"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        private void DisposeXDocument(XDocument xDocument, bool flag, string serverPath, string localPath, string filePath, int patID)
        {
            // Records are kept as ReportFile/Doctor{UserCode}/Patient{patID} elements with
            // ServerPath and LocalPath attributes. For user 7 and patient 42 the entry is
            // <Doctor7><Patient42 ServerPath="…" LocalPath="…"/></Doctor7>.
            if (xDocument == null || xDocument == null)
            {
                return;
            }
            // 判断xml文件是否存在ReportFile根节点，不存在则添加
            if (!(xDocument.Descendants("ReportFile").Count() > 0))
            {
                xDocument.Add(new XElement("ReportFile"));
            }
            // 再分别判断是否存在医生ID节点、患者ID节点，不存在则添加
            if (!(xDocument.Elements("ReportFile").Descendants($"Doctor{UserProfiles.UserCode}").Count() > 0))
            {
                xDocument.Element("ReportFile").Add(new XElement($"Doctor{UserProfiles.UserCode}"));
            }
            // A node matches only when both attributes equal the given paths. Reading .Value needs
            // every Patient node under this doctor to carry both attributes.
            var nodeData = xDocument.Elements("ReportFile").Elements($"Doctor{UserProfiles.UserCode.ToString()}").Elements($"Patient{patID.ToString()}").Where(e => e.Attribute("ServerPath").Value.Equals(serverPath) && e.Attribute("LocalPath").Value.Equals(localPath));
            // Exactly one match means the download is already recorded, so nothing is written. No
            // match adds and saves a node. Two or more matches are duplicates and are collapsed
            // into one.
            if (nodeData.Count() == 1)
            {
                flag = true;
            }
            else if (!(nodeData.Count() > 0))
            {
                xDocument.Element("ReportFile").Element($"Doctor{UserProfiles.UserCode}").Add(new XElement($"Patient{patID}",
                    new XAttribute("ServerPath", serverPath),
                    new XAttribute("LocalPath", localPath)));
                // This is the only place a new or empty document is first saved to disk.
                xDocument.Save(@"" + filePath.ToString() + "\\PatientReportDownloadRecords.xml");
                flag = true;
            }
            else
            {
                ClearPatientReportDownloadRecords(patID, serverPath, localPath, ref flag, ref xDocument, filePath);
            }
        }

        /// <summary>
        /// 清除xml文件中的患者报告下载记录
        /// </summary>
        /// <param name="patID"></param>
        /// <param name="serverPath"></param>
        /// <param name="localPath"></param>
        /// <param name="flag"></param>
        /// <param name="xDocument"></param>
        /// <param name="filePath"></param>
        private void ClearPatientReportDownloadRecords(int patID, string serverPath, string localPath, ref bool flag, ref XDocument xDocument, string filePath)
        {
            // ClearRecordsForXml works on the file on disk, not on the in-memory document. It
            // removes all matching duplicates and saves. The file is then reloaded, a single node
            // is added back and it is saved again. If nothing was removed, the file is left as it
            // was.
            if (ClearRecordsForXml(patID, serverPath, localPath))
            {
                xDocument = GetXml(@"" + filePath.ToString() + "\\PatientReportDownloadRecords.xml");
                if (xDocument == null)
                {
                    return;
                }
                // The doctor element is expected to exist because the duplicates were found under
                // it.
                xDocument.Element("ReportFile").Element($"Doctor{UserProfiles.UserCode}").Add(new XElement($"Patient{patID.ToString()}",
                    new XAttribute("ServerPath", serverPath),
                    new XAttribute("LocalPath", localPath)));
                xDocument.Save(@"" + filePath.ToString() + "\\PatientReportDownloadRecords.xml");
                flag = true;
            }
        }

        /// <summary>
        /// 读取xml文件，文件被占用时先确认解除占用，无法解析时删除该文件
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        private XDocument GetXml(string xmlPath)
        {
            // Returns null when the file is missing, stays locked, or fails to parse. A file that
            // fails to parse is deleted so later writes start over.
            XDocument xDocument = null;
            if (!File.Exists(xmlPath))
            {
                return xDocument;
            }
            // The lock check may ask the user and end other processes before the load is
            // attempted.
            if (!ConfirmedFileIsOccupied(xmlPath))
            {
                try
                {
                    xDocument = XDocument.Load(xmlPath);
                }
                catch (Exception)
                {
                    File.Delete(xmlPath);
                }
            }
            return xDocument;
        }

        /// <summary>
        /// 确认文件是否被占用
        /// </summary>
        /// <param name="addressPath"></param>
        /// <returns></returns>
        private bool ConfirmedFileIsOccupied(string addressPath)
        {
            bool isUse = false;
            if (!string.IsNullOrWhiteSpace(addressPath) && File.Exists(addressPath))
            {
                FileStream fileStream = null;
                try
                {
                    // Opening with FileShare.None fails while any other handle is open, and any
                    // such exception, access errors included, counts as occupied. The stream is
                    // closed at once so this probe does not hold the file.
                    fileStream = new FileStream(addressPath, FileMode.Open, FileAccess.Read, FileShare.None);
                }
                catch (Exception ex)
                {
                    isUse = true;
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                    }
                }
            }
            if (isUse)
            {
                // When the file is occupied, the user's choice decides the result. It becomes
                // false only if they agree and all holding processes are ended without error.
                isUse = IsNoLocaMessageBoxResult(addressPath, isUse);
            }
            return isUse;
        }

        /// <summary>
        /// 确认是否解除占用
        /// </summary>
        /// <param name="addressPath"></param>
        /// <param name="isUse"></param>
        private static bool IsNoLocaMessageBoxResult(string addressPath, bool isUse)
        {
            // No is the default button, so dismissing the prompt keeps the file treated as
            // occupied.
            var flag = AlneDor.Toolkit.MessageBox.Show("重要文件正在被占用中，无法使用！是否强制解除文件占用？", "系统提示",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (flag == MessageBoxResult.Yes)
            {
                isUse = false;
                // handle.exe lists the processes holding the path. Its output is read in full here
                // and then parsed for process IDs.
                Process process = SetProcess(addressPath);
                // The output is read before WaitForExit, so a very large output cannot fill the
                // pipe and block the process.
                var searchResult = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                process.Dispose();
                try
                {

                    // The pattern captures the digits after "pid:" when they are surrounded by
                    // whitespace. For example, "app.exe pid: 1234 type: File" gives 1234.
                    string pattern = @"(?<=\s+pid:\s+)\b(\d+)\b(?=\s+)";
                    foreach (Match match in Regex.Matches(searchResult, pattern))
                    {
                        // Processes are ended in output order. The first failure, such as a
                        // process that already exited, stops the loop and reports the file as
                        // still in use. If the output has no IDs, the file counts as released.
                        Process.GetProcessById(int.Parse(match.Value)).Kill();
                    }
                }
                catch (Exception ex)
                {
                    isUse = true;
                    AlneDor.Toolkit.MessageBox.Show("解除占用失败！", "系统友情提示");
                }
            }
            return isUse;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="addressPath"></param>
        private static Process SetProcess(string addressPath)
        {
            Process processCmd = new Process();
            processCmd.StartInfo.FileName = "handle.exe";
            // The path is wrapped in quotes after removing any quotes it contains, so it stays one
            // argument. A null path becomes an empty argument.
            processCmd.StartInfo.Arguments = "\"" + (addressPath ?? string.Empty).Replace("\"", string.Empty) + "\" /accepteula";
            // Shell execution must be off for standard output to be redirected. The caller must
            // read the output and dispose the process.
            processCmd.StartInfo.UseShellExecute = false;
            processCmd.StartInfo.RedirectStandardOutput = true;
            processCmd.Start();
            return processCmd;
        }

        /// <summary>
        /// 清除xml中对应该次指定患者报告下载记录
        /// </summary>
        /// <param name="patID"></param>
        private bool ClearRecordsForXml(int patID, string serverPath, string localPath)
        {
            bool flag = false;
            // Builds the same file path that WriteRecordsIntoXml uses, assuming BaseDirectory ends
            // with a separator.
            string filePath = string.Format(@"{0}ConfigFiles\PatientReportDownloadRecords.xml", AppDomain.CurrentDomain.BaseDirectory.ToString());
            var xDocument = GetXml(filePath);
            if (xDocument == null || xDocument.Root == null)
            {
                return flag;
            }
            // A non-positive patient ID or an empty path leaves the file untouched and returns
            // false.
            if (patID > 0 && !string.IsNullOrEmpty(localPath) && !string.IsNullOrEmpty(serverPath))
            {
                var nodeData = xDocument.Elements("ReportFile")
                                        .Elements(string.Format("Doctor{0}", UserProfiles.UserCode.ToString()))
                                        .Elements(string.Format("Patient{0}", patID.ToString()))
                                        .Where(e => e.Attribute("ServerPath").Value == serverPath && e.Attribute("LocalPath").Value == localPath);
                if (nodeData.Count() > 0)
                {
                    // Removes every matching node at once, so duplicates left by earlier writes
                    // are cleared together.
                    nodeData.Remove();
                    xDocument.Save(filePath);
                    flag = true;
                }
            }
            return flag;
        }

        #endregion

        #region 患者诊疗 添加项目至OuRecipeDtl

        /// <summary>
        /// 通过收费项目的费别【bsItem.FeeMzId】来查询新增到指定收费明细列表
        /// </summary>
        /// <param name="bsItem">选择的收费项目实体类</param>
        private void AddBsItemByFeeMzId(BsItem bsItem)
        {
            // The destination list is chosen by FeeMzId. Values other than the four handled here
            // add nothing.
            if (bsItem.FeeMzId == 5521)
            {
                // If no Western prescription is selected, the item is dropped without a message.
                if (WesternHerbIndex < 0 || WesternHerbList.Count <= WesternHerbIndex)
                {
                    return;
                }
                WestHerb westHerb = WesternHerbList[WesternHerbIndex];
                // The group number passed is the highest GroupNum in the current Western
                // prescription, or 1 if it is empty. AddBsItemIntoOuRecipeDtlList may move it one
                // higher.
                AddBsItemIntoOuRecipeDtlList(westHerb.WestHerbDtl, bsItem, 5, westHerb.HerbOuRecipe.RecipeNum,
                westHerb.WestHerbDtl.Count == 0 ? 1 : westHerb.WestHerbDtl.Max(t => t.GroupNum));
                // Usage rows are checked and corrected after the item is added, so they include
                // it.
                CheckAndCorrectUsageItem(WesternHerbIndex, 5, false);
                // HuStores receives the current ItemsGenre, not the type chosen from FeeMzId.
                HuStores(bsItem.ID, ItemsGenre, true);
            }
            else if (bsItem.FeeMzId == 5400)
            {
                if (HerbIndex < 0 || ChineseHerbList.Count <= HerbIndex)
                {
                    return;
                }
                ChineseHerb chineseHerb = ChineseHerbList[HerbIndex];
                // Chinese herbs get group 0 and the prescription's recipe number.
                AddBsItemIntoOuRecipeDtlList(ChineseHerbList[HerbIndex].ChineseHerbDtl, bsItem, (int)EnumLsRepType.中药, chineseHerb.HerbOuRecipe.RecipeNum, 0);
                HuStores(bsItem.ID, ItemsGenre, true);
            }
            else if (bsItem.FeeMzId == 5540)
            {
                // Check items use type 3, which AddBsItemIntoOuRecipeDtlList refuses to add twice.
                AddBsItemIntoOuRecipeDtlList(CheckDtl, bsItem, 3);
            }
            else if (bsItem.FeeMzId == 21)
            {
                AddBsItemIntoOuRecipeDtlList(TreatmentDtl, bsItem, 1);
                //查询附加项目
                GetAdditionalItem(TreatmentDtl.LastOrDefault(t => t.ItemID == bsItem.ID && !t.IsCharged));
            }
        }

        /// <summary>
        /// 通过所属类型来查询新增到指定收费明细列表
        /// </summary>
        /// <param name="bsItem"></param>
        public void AddBsItemByItemsGenre(BsItem bsItem)
        {
            // Uses the same destinations as AddBsItemByFeeMzId but chooses them by the ItemsGenre
            // tab value. Values other than 1, 3, 4 and 5 add nothing.
            if (ItemsGenre == 1)
            {
                AddBsItemIntoOuRecipeDtlList(TreatmentDtl, bsItem, 1);
                GetAdditionalItem(TreatmentDtl.LastOrDefault(t => t.ItemID == bsItem.ID && !t.IsCharged));
            }
            else if (ItemsGenre == 3)
            {
                AddBsItemIntoOuRecipeDtlList(CheckDtl, bsItem, 3);
            }
            else if (ItemsGenre == 4)
            {
                if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                {
                    //避免无用的记录.检查非法访问
                    ChineseHerb chineseHerb = ChineseHerbList[HerbIndex];
                    // Here the Chinese herb branch passes the literal type 4 and no group number.
                    AddBsItemIntoOuRecipeDtlList(ChineseHerbList[HerbIndex].ChineseHerbDtl, bsItem, 4, chineseHerb.HerbOuRecipe.RecipeNum);
                    HuStores(bsItem.ID, ItemsGenre, true);
                }
            }
            else if (ItemsGenre == 5)
            {
                if (WesternHerbIndex < 0 || WesternHerbList.Count <= WesternHerbIndex)
                {
                    return;
                }
                WestHerb westHerb = WesternHerbList[WesternHerbIndex];
                AddBsItemIntoOuRecipeDtlList(westHerb.WestHerbDtl, bsItem, 5, westHerb.HerbOuRecipe.RecipeNum,
                    westHerb.WestHerbDtl.Count == 0 ? 1 : westHerb.WestHerbDtl.Max(t => t.GroupNum));
                CheckAndCorrectUsageItem(WesternHerbIndex, 5, false);
                HuStores(bsItem.ID, ItemsGenre, true);
            }
        }

        #endregion

        #region 添加附加项目

        /// <summary>
        /// 添加附加费用
        /// </summary>
        /// <param name="bsItem"></param>
        /// <param name="Totality"></param>
        private void AddFjBsItem(BsItem bsItem, double Totality)
        {
            // Additional items always go to FujiaTreatmentDtl as type 6 with the given quantity.
            AddFjBsItemIntoOuRecipeDtlList(FujiaTreatmentDtl, bsItem, 6, Totality);
        }

        /// <summary>
        /// 专门创建附加项目医嘱
        /// </summary>
        /// <param name="OuRecipeDtlObservableColletion"></param>
        /// <param name="lsRepType"></param>
        private bool AddFjBsItemIntoOuRecipeDtlList(ObservableCollection<OuRecipeDtl> OuRecipeDtlObservableCollection, BsItem bsItem, int lsRepType, double Totality = 0)
        {
            // The loop only runs for a non-empty list. The Where call below still needs the
            // collection to be non-null.
            if (OuRecipeDtlObservableCollection?.Count > 0)
            {
                for (int i = 0; i < OuRecipeDtlObservableCollection.Count; i++)
                {
                    if (bsItem == null)
                    {
                        continue;
                    }
                    //如果存在,修改处方数量.   
                    if (OuRecipeDtlObservableCollection[i].ItemID == bsItem.ID)
                    {
                        // A row merges only if it can be changed and its price equals the item's
                        // price. Otherwise a separate row is added.
                        if (OuRecipeDtlObservableCollection[i].CanModify && OuRecipeDtlObservableCollection[i].PriceDiag == bsItem.PriceDiag)
                        {
                            OuRecipeDtl ourecipeDtl = OuRecipeDtlObservableCollection[i];
                            // Removing and reinserting at index i raises collection-change events,
                            // so a bound view shows the new values.
                            OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[i]);
                            ourecipeDtl.Totality += Totality;
                            // Quantities are added together and the amounts recomputed. For a row
                            // of 2 plus 3 at price 10, AmountPay, AmountDiscount and Amount all
                            // become 50.
                            ourecipeDtl.AmountPay = ourecipeDtl.Totality * bsItem.PriceDiag;
                            ourecipeDtl.AmountDiscount = ourecipeDtl.Totality * bsItem.PriceDiag;
                            ourecipeDtl.Amount = ourecipeDtl.Totality * ourecipeDtl.PriceDiag;
                            ourecipeDtl.LsRepType = lsRepType;

                            OuRecipeDtlObservableCollection.Insert(i, ourecipeDtl);
                            //处理添加
                            AddOuRecipeDtl(ourecipeDtl, lsRepType);
                            return true;
                        }
                    }
                }
            }
            //如果不存在要添加
            OuRecipeDtl ourecipeDtl2 = SetOuRecipeDtl(bsItem, 0, lsRepType, OuRecipeDtlObservableCollection.Where(t => t.ItemID == bsItem.ID).Sum(t => t.Totality), "", Totality);
            ourecipeDtl2.DoctorID = UserProfiles.UserID;
            ourecipeDtl2.DoctorName = UserProfiles.UserName;
            // New additional rows are stamped with the current user and time.
            ourecipeDtl2.InputTime = DateTime.Now;

            OuRecipeDtlObservableCollection.Add(ourecipeDtl2);
            //处理添加
            AddOuRecipeDtl(ourecipeDtl2, lsRepType);
            return true;
        }

        /// <summary>
        /// 把查询到的收费项目添加到开出列表
        /// </summary>
        /// <param name="OuRecipeDtlList"></param>
        /// <param name="info"></param>
        /// <param name="Totality"></param>
        /// <returns></returns>
        private bool AddBsItemIntoOuRecipeDtlList(ObservableCollection<OuRecipeDtl> OuRecipeDtlList, BsItem info, int lsRepType, string recipeNum = "", int groupNum = 0)
        {
            // ChargeItemName is cleared before any check, even when the add is later refused.
            ChargeItemName = string.Empty;
            if (OuRecipeDtlList != null && OuRecipeDtlList.Count > 0)
            {
                for (int i = 0; i < OuRecipeDtlList.Count; i++)
                {
                    // Rows with a blank ItemName are skipped when looking for duplicates.
                    if (!string.IsNullOrWhiteSpace(OuRecipeDtlList[i].ItemName) && OuRecipeDtlList[i].ItemID == info.ID)
                    {
                        if (lsRepType == 3)
                        {
                            //当时检查检验是，则不允许开同一个项目
                            FrmMessageRemind.Show(string.Format("【{0}】已经存在，不允许新增！", OuRecipeDtlList[i].ItemName));
                            return false;
                        }
                        // The prompt appears once for each matching row that cannot merge. Only an
                        // explicit false cancels, while true or null keeps going.
                        bool? b = FrmMessageBox.ShowDialog(string.Format("【{0}】已经存在，是否还需新增？", OuRecipeDtlList[i].ItemName), "系统提示");
                        if (b == false)
                        {
                            return false;
                        }
                        //==============  判断是否可以修改      
                        // 已收费的明细不加数量（同诊室），另开一行
                        else if (OuRecipeDtlList[i].CanModify && !OuRecipeDtlList[i].IsCharged && OuRecipeDtlList[i].PriceDiag == info.PriceDiag)
                        {
                            // The first mergeable match is updated in place by
                            // CanModifySetOuRecipeDtl, and no new row is added.
                            CanModifySetOuRecipeDtl(OuRecipeDtlList, info, lsRepType, i);
                            return true;
                        }
                    }
                }
                // The group moves up only once and only for a non-empty list. With groups 1 and 2
                // and groupNum 2, the new row goes into group 3 without checking whether group 3
                // is taken.
                if (lsRepType == (int)EnumLsRepType.西药)
                {
                    var t = OuRecipeDtlList.FirstOrDefault(t2 => t2.GroupNum == groupNum);
                    if (t != null)
                    {
                        groupNum++;
                    }
                }
            }
            // This point is reached when no duplicate merged and no prompt cancelled, and it adds
            // a new row.
            BsItemToOuRecipeDtlSet(OuRecipeDtlList, info, lsRepType, recipeNum, groupNum);
            return true;
        }

        #endregion
    }
}
