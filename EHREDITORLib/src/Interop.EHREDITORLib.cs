/*
 * Declares the managed view of a COM automation interface for an editor component, so .NET code
 * can drive it through late-bound IDispatch calls. Each call is routed by the member's DispId
 * rather than its name; the ids run without gaps from 1 to 90, and every id is used once. Strings
 * cross the boundary as BSTRs, short and int as 16- and 32-bit integers, and bool as an automation
 * boolean. Results come back only as the declared return value, except for GetCurCursorPos, which
 * writes through its ref parameters. The interface holds no state; all behaviour and any rules on
 * call order live in the component behind it.
 */
namespace EHREDITORLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport means there is no managed implementation: an instance comes from casting a COM
    /// object to this type, which queries it for the IID in the Guid attribute.
    /// InterfaceIsIDispatch sends every call through IDispatch::Invoke using the DispId, and
    /// FHidden only keeps the interface out of type-library browsers.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [Guid("30ABC1CA-6825-4B56-88C0-00DEAE000570")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DEHREditor
    {
        /// <summary>
        /// The MethodImpl flags here and on every member below mark the body as supplied by the
        /// runtime rather than written in C#. The bool result arrives as an automation boolean and
        /// is converted to a managed bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        bool FileNew();
        /// <summary>
        /// strFile is turned into a BSTR for the duration of the call. nReserved is 16-bit, so an
        /// int variable needs an explicit (short) cast; in an unchecked context, 40000 becomes
        /// -25536.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        bool FileOpen([MarshalAs(UnmanagedType.BStr)] string strFile, short nReserved);
        /// <summary>
        /// Both 16-bit arguments follow the path, and the dispatch call carries arguments by
        /// position only. Swapping nFileType and nReserved would hand each value to the other
        /// parameter without any compiler error.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        bool FileSaveAs([MarshalAs(UnmanagedType.BStr)] string strFile, short nFileType, short nReserved);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        bool FileInsert([MarshalAs(UnmanagedType.BStr)] string strFile, short nReserved);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(5)]
        bool Print(short nPrintType);
        /// <summary>
        /// Declared void, so the call returns nothing. Unlike the bool members, there is no result
        /// showing whether the action took effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(6)]
        void EditUnDo();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(7)]
        void EditReDo();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(8)]
        void EditCut();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(9)]
        bool EditCopy();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(10)]
        bool EditPaste();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(11)]
        void EditSelectAll();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(12)]
        void EditFind();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(13)]
        void EditReplace();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(14)]
        bool EditCanUnDo();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(15)]
        bool EditCanReDo();
        /// <summary>
        /// DispIds are written in decimal for multiples of ten and in hex otherwise. 0x10 is 16, so
        /// this member directly follows EditCanReDo at 15.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x10)]
        bool EditCanCopy();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x11)]
        bool EditCanPaste();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x12)]
        void CleanUndoBuffer();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x13)]
        void CleanClipboard();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(20)]
        bool FileSave();
        /// <summary>
        /// The BSTR the component returns is copied into a managed string by the marshaler. The
        /// caller receives only that copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFileName();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x16)]
        bool PageSetup();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x17)]
        bool EditQueryKeyword();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x18)]
        void EditDelete();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x19)]
        bool EditAutoRange();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x1a)]
        bool EditClearUnuseField();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x1b)]
        bool EditClearSymtax();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x1c)]
        bool EditLineReadOnly();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x1d)]
        bool EditLineEditMode();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x1e)]
        bool EditImage();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x1f)]
        void ViewToolbar();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x20)]
        void ViewStatusbar();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x21)]
        void FileSetPageNumber();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x22)]
        void ViewLineIndex();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x23)]
        bool FontBold();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x24)]
        bool FontItalic();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x25)]
        bool FontUnderline();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x26)]
        bool FontSubscript();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x27)]
        bool FontSuperscript();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(40)]
        bool LineSpaceSingle();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x29)]
        bool LineSpaceOnehalf();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x2a)]
        void LineAlignLeft();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x2b)]
        void LineAlignCenter();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x2c)]
        void LineAlignRight();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x2d)]
        void ParagraphBegin();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x2e)]
        void ParagraphEnd();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x2f)]
        void ParagraphFormat();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x30)]
        void TableInsert();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x31)]
        bool TableInsertColLeft();
        /// <summary>
        /// DispId 50 is written in decimal; it sits between 0x31 (49) and 0x33 (51), keeping the
        /// sequence unbroken.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(50)]
        bool TableInsertColRight();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x33)]
        bool TableInsertRowTop();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x34)]
        bool TableInsertRowBottom();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x35)]
        bool TableDelete();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x36)]
        bool TableDeleteCol();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x37)]
        bool TableDeleteRow();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x38)]
        bool TableSelect();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x39)]
        bool TableSelectCol();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x3a)]
        bool TableSelectRow();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x3b)]
        bool TableMergeCell();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(60)]
        bool TableSplitCell();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x3d)]
        bool TableProp();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x3e)]
        bool TableCellProp();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x3f)]
        bool TableColProp();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x40)]
        bool TableHideBorder();
        /// <summary>
        /// The mode goes in as a 16-bit value, but GetDocumentMode below returns a 32-bit int.
        /// Feeding a value read from there back in needs a (short) cast, which truncates anything
        /// outside -32768 to 32767.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x41)]
        bool SetDocumentMode(short nMode);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x42)]
        int GetDocumentMode();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x43)]
        void ShowRevisionHistory();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x44)]
        void InsertPageBreaker();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x45)]
        void SetPadRedraw(bool bRedraw);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(70)]
        bool InsertLine(bool bAfterCurLine);
        /// <summary>
        /// Both bounds are plain 32-bit ints with no check on the managed side. Whatever range rule
        /// applies is enforced only by the component.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x47)]
        bool DeleteLines(int nStartLine, int nEndLine);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x48)]
        int GetBaseLineCount();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x49)]
        int GetLineCount();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x4a)]
        int GetCurFieldCharCount();
        /// <summary>
        /// Takes two BSTRs, then three 16-bit values. Because layer, type and position all share
        /// the short type, the compiler cannot catch them being passed in the wrong order.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x4b)]
        bool InsertField([MarshalAs(UnmanagedType.BStr)] string strName, [MarshalAs(UnmanagedType.BStr)] string strContent, short nLayerNo, short nFieldType, short nPosition);
        /// <summary>
        /// Addresses a field by four indexes in the order base line, cell, line, field;
        /// SetFieldText below uses the same order. The trailing bool is marshaled as an automation
        /// boolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x4c)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFieldText(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nFieldIndex, bool bSelected);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x4d)]
        bool SetFieldText(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nFieldIndex, [MarshalAs(UnmanagedType.BStr)] string strText);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x4e)]
        bool FindField([MarshalAs(UnmanagedType.BStr)] string strFindText, short nLayerNo, short nFindType, bool bFromBegin);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x4f)]
        bool SetMicroField([MarshalAs(UnmanagedType.BStr)] string strName, [MarshalAs(UnmanagedType.BStr)] string strValue);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(80)]
        bool UpdateMicroField(bool bOnlyCanEdit);
        /// <summary>
        /// Unlike GetFieldText and SetFieldText, the second and third indexes here are line then
        /// cell. Index values copied from those calls must have nLineIndex and nCellIndex swapped
        /// into place, or the call addresses a different element.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x51)]
        bool ReplaceFieldText(int nBaseLineIndex, int nLineIndex, int nCellIndex, int nFieldIndex, [MarshalAs(UnmanagedType.BStr)] string strOld, [MarshalAs(UnmanagedType.BStr)] string strNew);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x52)]
        int SetRevisalInfo(int nRevisialID, short nAuthorization, [MarshalAs(UnmanagedType.BStr)] string strUserName, [MarshalAs(UnmanagedType.BStr)] string strUserCode, [MarshalAs(UnmanagedType.BStr)] string strExtent);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x53)]
        bool SelectBaseLineRange(int nStartIndex, int nEndIndex);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x54)]
        int GetObjectCount(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nType);
        /// <summary>
        /// Fixed slots of two strings and two ints are always sent in full. How the slots are read
        /// is up to the component, so unused ones still have to be supplied.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x55)]
        bool UniversalBoolFunction([MarshalAs(UnmanagedType.BStr)] string strParam1, [MarshalAs(UnmanagedType.BStr)] string strParam2, int nParam1, int nParam2);
        /// <summary>
        /// Six BSTR arguments are converted separately, and the result is returned as a single BSTR
        /// copied into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x56)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string UniversalStringFunction([MarshalAs(UnmanagedType.BStr)] string strParam1, [MarshalAs(UnmanagedType.BStr)] string strParam2, [MarshalAs(UnmanagedType.BStr)] string strParam3, [MarshalAs(UnmanagedType.BStr)] string strParam4, [MarshalAs(UnmanagedType.BStr)] string strParam5, [MarshalAs(UnmanagedType.BStr)] string strParam6);
        /// <summary>
        /// The five ref ints are passed by reference so the component can write the cursor position
        /// into the caller's variables. C# requires each one to be assigned before the call, for
        /// example int b = 0. Their order matches each five-index group of SetSel, so a position
        /// read here can be passed straight back there.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x57)]
        bool GetCurCursorPos(ref int nBaseLineIndex, ref int nCellIndex, ref int nLineIndex, ref int nFieldElemIndex, ref int nCharPos, bool bCursorBegin);
        /// <summary>
        /// Takes two positions of five indexes each. The first five describe one end of the
        /// selection and the last five the other, in the same field order as GetCurCursorPos.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x58)]
        bool SetSel(int BaseLineIndex1, int CellIndex1, int LineIndex1, int FieldElemIndex1, int CharPos1, int BaseLineIndex2, int CellIndex2, int LineIndex2, int FieldElemIndex2, int CharPos2);
        /// <summary>
        /// nType is a plain int with no managed enum behind it, the same kind of selector that
        /// GetObjectCount takes. Any int compiles, so valid values are decided only by the
        /// component.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0x59)]
        int GetCurObjectIndex(int nType);
        /// <summary>
        /// Has the same parameter list as SetMicroField at 0x4f but a separate DispId of 90. The
        /// two names therefore invoke two distinct members of the component, and the DispId, not
        /// the similar spelling, decides which one runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(90)]
        bool SetMicroFiled([MarshalAs(UnmanagedType.BStr)] string strName, [MarshalAs(UnmanagedType.BStr)] string strValue);
    }
}
