// 代替电子病历编辑器 ActiveX 控件（CLSID {24629E71-0AD9-4CEA-ACAF-16AE945E2C6C}，AxEHREDITORLib.AxEHREditor
// 通过 EHREDITORLib._DEHREditor 调用它）。这里没有 COM 控件：本控件在内存中保存文档内容和字段，
// FileOpen/FileSaveAs 读写文件，其余调用一律“未执行”。以 regasm /codebase 注册后即为 Ax 包装按该 CLSID 创建的类。
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EHREDITORLib;

namespace EHREditor
{
    /// <summary>
    /// 电子病历编辑器控件的替身：保存文档内容和字段，不做排版、打印和编辑
    /// </summary>
    [ComVisible(true)]
    [Guid("24629E71-0AD9-4CEA-ACAF-16AE945E2C6C")]
    [ClassInterface(ClassInterfaceType.None)]
    public class EHREditorControl : UserControl, _DEHREditor
    {
        /// <summary>
        /// 当前文档内容（FileOpen 读入，FileSaveAs 写出）
        /// </summary>
        private byte[] _document = new byte[0];
        private string _fileName = string.Empty;
        private int _documentMode;
        /// <summary>
        /// 字段名与字段内容（InsertField、SetMicroField 写入）
        /// </summary>
        private readonly Dictionary<string, string> _fields = new Dictionary<string, string>();
        /// <summary>
        /// FindField 找到的当前字段
        /// </summary>
        private string _currentField;

        public bool FileNew()
        {
            _document = new byte[0];
            _fileName = string.Empty;
            _fields.Clear();
            _currentField = null;
            return true;
        }
        public bool FileOpen(string strFile, short nReserved)
        {
            if (!File.Exists(strFile)) return false;
            _document = File.ReadAllBytes(strFile);
            _fileName = strFile;
            return true;
        }
        public bool FileSaveAs(string strFile, short nFileType, short nReserved)
        {
            if (nFileType != 0 && nFileType != 4) return false; // 图片、PDF 要排版，未执行
            File.WriteAllBytes(strFile, _document);
            _fileName = strFile;
            return true;
        }
        public bool FileInsert(string strFile, short nReserved) { return false; }
        public bool Print(short nPrintType) { return false; }
        public void EditUnDo() { }
        public void EditReDo() { }
        public void EditCut() { }
        public bool EditCopy() { return false; }
        public bool EditPaste() { return false; }
        public void EditSelectAll() { }
        public void EditFind() { }
        public void EditReplace() { }
        public bool EditCanUnDo() { return false; }
        public bool EditCanReDo() { return false; }
        public bool EditCanCopy() { return false; }
        public bool EditCanPaste() { return false; }
        public void CleanUndoBuffer() { }
        public void CleanClipboard() { }
        public bool FileSave()
        {
            if (string.IsNullOrEmpty(_fileName)) return false;
            File.WriteAllBytes(_fileName, _document);
            return true;
        }
        public string GetFileName() { return _fileName; }
        public bool PageSetup() { return false; }
        public bool EditQueryKeyword() { return false; }
        public void EditDelete() { }
        public bool EditAutoRange() { return false; }
        public bool EditClearUnuseField() { return false; }
        public bool EditClearSymtax() { return false; }
        public bool EditLineReadOnly() { return false; }
        public bool EditLineEditMode() { return false; }
        public bool EditImage() { return false; }
        public void ViewToolbar() { }
        public void ViewStatusbar() { }
        public void FileSetPageNumber() { }
        public void ViewLineIndex() { }
        public bool FontBold() { return false; }
        public bool FontItalic() { return false; }
        public bool FontUnderline() { return false; }
        public bool FontSubscript() { return false; }
        public bool FontSuperscript() { return false; }
        public bool LineSpaceSingle() { return false; }
        public bool LineSpaceOnehalf() { return false; }
        public void LineAlignLeft() { }
        public void LineAlignCenter() { }
        public void LineAlignRight() { }
        public void ParagraphBegin() { }
        public void ParagraphEnd() { }
        public void ParagraphFormat() { }
        public void TableInsert() { }
        public bool TableInsertColLeft() { return false; }
        public bool TableInsertColRight() { return false; }
        public bool TableInsertRowTop() { return false; }
        public bool TableInsertRowBottom() { return false; }
        public bool TableDelete() { return false; }
        public bool TableDeleteCol() { return false; }
        public bool TableDeleteRow() { return false; }
        public bool TableSelect() { return false; }
        public bool TableSelectCol() { return false; }
        public bool TableSelectRow() { return false; }
        public bool TableMergeCell() { return false; }
        public bool TableSplitCell() { return false; }
        public bool TableProp() { return false; }
        public bool TableCellProp() { return false; }
        public bool TableColProp() { return false; }
        public bool TableHideBorder() { return false; }
        public bool SetDocumentMode(short nMode)
        {
            _documentMode = nMode;
            return true;
        }
        public int GetDocumentMode() { return _documentMode; }
        public void ShowRevisionHistory() { }
        public void InsertPageBreaker() { }
        public void SetPadRedraw(bool bRedraw) { }
        public bool InsertLine(bool bAfterCurLine) { return false; }
        public bool DeleteLines(int nStartLine, int nEndLine) { return false; }
        public int GetBaseLineCount() { return 0; }
        public int GetLineCount() { return 0; }
        public int GetCurFieldCharCount() { return 0; }
        public bool InsertField(string strName, string strContent, short nLayerNo, short nFieldType, short nPosition)
        {
            _fields[strName] = strContent;
            _currentField = strName;
            return true;
        }
        public string GetFieldText(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nFieldIndex, bool bSelected)
        {
            return _currentField == null ? string.Empty : _fields[_currentField];
        }
        public bool SetFieldText(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nFieldIndex, string strText)
        {
            if (_currentField == null) return false;
            _fields[_currentField] = strText;
            return true;
        }
        public bool FindField(string strFindText, short nLayerNo, short nFindType, bool bFromBegin)
        {
            if (!_fields.ContainsKey(strFindText)) return false;
            _currentField = strFindText;
            return true;
        }
        public bool SetMicroField(string strName, string strValue)
        {
            _fields[strName] = strValue;
            return true;
        }
        public bool UpdateMicroField(bool bOnlyCanEdit) { return true; }
        public bool ReplaceFieldText(int nBaseLineIndex, int nLineIndex, int nCellIndex, int nFieldIndex, string strOld, string strNew) { return false; }
        public int SetRevisalInfo(int nRevisialID, short nAuthorization, string strUserName, string strUserCode, string strExtent) { return 0; }
        public bool SelectBaseLineRange(int nStartIndex, int nEndIndex) { return false; }
        public int GetObjectCount(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nType) { return 0; }
        public bool UniversalBoolFunction(string strParam1, string strParam2, int nParam1, int nParam2) { return false; }
        public string UniversalStringFunction(string strParam1, string strParam2, string strParam3, string strParam4, string strParam5, string strParam6) { return string.Empty; }
        public bool GetCurCursorPos(ref int nBaseLineIndex, ref int nCellIndex, ref int nLineIndex, ref int nFieldElemIndex, ref int nCharPos, bool bCursorBegin) { return false; }
        public bool SetSel(int BaseLineIndex1, int CellIndex1, int LineIndex1, int FieldElemIndex1, int CharPos1, int BaseLineIndex2, int CellIndex2, int LineIndex2, int FieldElemIndex2, int CharPos2) { return false; }
        public int GetCurObjectIndex(int nType) { return 0; }
        public bool SetMicroFiled(string strName, string strValue) { return SetMicroField(strName, strValue); }
    }
}
