/*
 * Hosts an ActiveX editor control inside Windows Forms and exposes its COM interface as ordinary
 * .NET methods and events. AxHost creates the COM object from the class id, and AttachInterfaces
 * then casts it to _DEHREditor and stores it in ocx. Every public wrapper method checks ocx and
 * passes its arguments and result straight through to the member of the same name. Events go the
 * other way: CreateSink registers a sink for the control's _DEHREditorEvents connection point and
 * keeps the cookie so that DetachSink can disconnect it, and the internal RaiseOn methods fire the
 * public events. Until AttachInterfaces has set ocx, or if its cast failed, each wrapper method
 * throws InvalidActiveXStateException instead of calling the control.
 */
namespace AxEHREDITORLib
{
    /// <summary>
    /// DefaultEvent makes SelectKeyword the handler that the Windows Forms designer creates when
    /// the control is double-clicked on a form. DesignTimeVisible(true) keeps the control visible
    /// to the designer. The Clsid attribute holds the same class id string that the constructor
    /// passes to the base class.
    /// </summary>
    [System.ComponentModel.DefaultEvent("SelectKeyword")]
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{24629e71-0ad9-4cea-acaf-16ae945e2c6c}")]
    public class AxEHREditor : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Typed reference to the live COM control. It is null until AttachInterfaces casts the
        /// object from GetOcx, and each wrapper method tests it before forwarding, so a null here
        /// turns every call into an InvalidActiveXStateException.
        /// </summary>
        private EHREDITORLib._DEHREditor ocx;

        /// <summary>
        /// Sink object that CreateSink builds with a reference to this control and hands to the
        /// connection point as the receiver for _DEHREditorEvents. It stays null if that
        /// construction throws.
        /// </summary>
        private AxEHREDITORLib.AxEHREditorEventMulticaster eventMulticaster;

        /// <summary>
        /// Connection returned when the sink is registered; DetachSink disconnects through it. It
        /// is null if CreateSink did not get as far as creating it, and the Disconnect call then
        /// throws inside DetachSink's own catch.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Only passes the class id to AxHost, which uses it when it brings the control up to
        /// create the COM instance. Nothing else is initialised here, so ocx is still null right
        /// after construction, and wrapper calls made before the control is created throw
        /// InvalidActiveXStateException.
        /// </summary>
        public AxEHREditor() :
                base("24629e71-0ad9-4cea-acaf-16ae945e2c6c")
        {
        }

        /// <summary>
        /// SelectKeyword and DocumentModify carry plain EventArgs. Handlers are invoked only when
        /// the matching RaiseOn method runs. Subscribing adds to an ordinary .NET delegate and does
        /// not talk to the COM control.
        /// </summary>
        public event System.EventHandler SelectKeyword;
        public event System.EventHandler DocumentModify;
        /// <summary>
        /// KeyDownEvent uses a delegate type of its own so that handlers receive the event-specific
        /// argument class that RaiseOnKeyDownEvent is given, rather than EventArgs.
        /// </summary>
        public event AxEHREDITORLib._DEHREditorEvents_KeyDownEventHandler KeyDownEvent;
        /// <summary>
        /// Click, DoubleClick, KeyDown, KeyUp, MouseDown, MouseMove and MouseUp already exist on
        /// the Control base class. The Event suffix and DblClick keep these COM-sourced events
        /// separate from the inherited ones, so a handler must be attached to the specific member
        /// whose source it wants.
        /// </summary>
        public event System.EventHandler ClickEvent;
        public event System.EventHandler DblClick;
        public event AxEHREDITORLib._DEHREditorEvents_KeyUpEventHandler KeyUpEvent;
        public event AxEHREDITORLib._DEHREditorEvents_MouseDownEventHandler MouseDownEvent;
        public event AxEHREDITORLib._DEHREditorEvents_MouseMoveEventHandler MouseMoveEvent;
        public event AxEHREDITORLib._DEHREditorEvents_MouseUpEventHandler MouseUpEvent;

        /// <summary>
        /// Shows the pattern every wrapper follows: test ocx, throw InvalidActiveXStateException
        /// naming the member and marking it as a method invocation, then forward the call. The
        /// parameter is a short, so passing an int needs a cast, and in C#'s default unchecked
        /// context 40000 becomes -25536 without any error.
        /// </summary>
        public virtual bool SetDocumentMode(short nMode)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDocumentMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The control's return value comes back unchanged; the wrapper adds no validation, so
            // a false result must be handled by the caller.
            bool returnValue = this.ocx.SetDocumentMode(nMode);
            return returnValue;
        }

        /// <summary>
        /// Returns int while SetDocumentMode accepts short. Writing back a value read here
        /// therefore needs an explicit (short) cast, and any value outside -32768 to 32767 wraps
        /// instead of failing.
        /// </summary>
        public virtual int GetDocumentMode()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetDocumentMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetDocumentMode();
            return returnValue;
        }

        /// <summary>
        /// A void wrapper gives the caller no success flag. Only the missing-ocx exception, or a
        /// COMException raised by interop for a failing HRESULT, signals a problem.
        /// </summary>
        public virtual void ShowRevisionHistory()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowRevisionHistory", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowRevisionHistory();
        }

        /// <summary>
        /// Takes no position argument, so where the break goes is decided entirely by the control's
        /// own state at the moment of the call.
        /// </summary>
        public virtual void InsertPageBreaker()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InsertPageBreaker", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.InsertPageBreaker();
        }

        /// <summary>
        /// The flag is forwarded as given and not stored. The wrapper never restores an earlier
        /// setting, so a call passing false is undone only by a later call passing true.
        /// </summary>
        public virtual void SetPadRedraw(bool bRedraw)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPadRedraw", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetPadRedraw(bRedraw);
        }

        /// <summary>
        /// The caller's bool is passed unchanged to the control, which uses it to pick where the
        /// new line goes. A false result is returned, not raised as an exception.
        /// </summary>
        public virtual bool InsertLine(bool bAfterCurLine)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InsertLine", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.InsertLine(bAfterCurLine);
            return returnValue;
        }

        /// <summary>
        /// Both indexes go to the control exactly as given. The wrapper does not check that the
        /// start is not past the end or that either index is below GetLineCount, so any range rules
        /// are enforced only by the control.
        /// </summary>
        public virtual bool DeleteLines(int nStartLine, int nEndLine)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteLines", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.DeleteLines(nStartLine, nEndLine);
            return returnValue;
        }

        /// <summary>
        /// The count is read from the control on every call and never cached. A value taken before
        /// an edit can be stale once lines are inserted or deleted.
        /// </summary>
        public virtual int GetBaseLineCount()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetBaseLineCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetBaseLineCount();
            return returnValue;
        }

        /// <summary>
        /// Like GetBaseLineCount, this is a fresh cross-boundary query each time. The two methods
        /// forward to different members and can return different numbers for the same document.
        /// </summary>
        public virtual int GetLineCount()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetLineCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetLineCount();
            return returnValue;
        }

        public virtual int GetCurFieldCharCount()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurFieldCharCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetCurFieldCharCount();
            return returnValue;
        }

        /// <summary>
        /// Three of the five arguments are short, so int values for layer, field type or position
        /// need casts that wrap silently if out of range. The bool result comes straight from the
        /// control.
        /// </summary>
        public virtual bool InsertField(string strName, string strContent, short nLayerNo, short nFieldType, short nPosition)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InsertField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.InsertField(strName, strContent, nLayerNo, nFieldType, nPosition);
            return returnValue;
        }

        /// <summary>
        /// Addresses a field by base line, cell, line and field index, in that order, plus a
        /// selection flag. The string is returned exactly as the control produced it.
        /// </summary>
        public virtual string GetFieldText(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nFieldIndex, bool bSelected)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetFieldText", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string returnValue = this.ocx.GetFieldText(nBaseLineIndex, nCellIndex, nLineIndex, nFieldIndex, bSelected);
            return returnValue;
        }

        /// <summary>
        /// Uses the same index order as GetFieldText (base line, cell, line, field), so an address
        /// used to read a field can be passed here unchanged to write it.
        /// </summary>
        public virtual bool SetFieldText(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nFieldIndex, string strText)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetFieldText", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetFieldText(nBaseLineIndex, nCellIndex, nLineIndex, nFieldIndex, strText);
            return returnValue;
        }

        /// <summary>
        /// Search text, layer and find type are forwarded with the bFromBegin flag. The bool result
        /// is the only outcome reported; no position is returned, so callers read the resulting
        /// position separately, for example with GetCurCursorPos.
        /// </summary>
        public virtual bool FindField(string strFindText, short nLayerNo, short nFindType, bool bFromBegin)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FindField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FindField(strFindText, nLayerNo, nFindType, bFromBegin);
            return returnValue;
        }

        /// <summary>
        /// Forwards a name/value pair to the control's SetMicroField member. The wrapper keeps no
        /// copy of the pair.
        /// </summary>
        public virtual bool SetMicroField(string strName, string strValue)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetMicroField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetMicroField(strName, strValue);
            return returnValue;
        }

        /// <summary>
        /// Takes a single flag and no names, so which fields it acts on is up to the control.
        /// Nothing links this call to earlier SetMicroField calls on the .NET side.
        /// </summary>
        public virtual bool UpdateMicroField(bool bOnlyCanEdit)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UpdateMicroField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.UpdateMicroField(bOnlyCanEdit);
            return returnValue;
        }

        public virtual bool ReplaceFieldText(int nBaseLineIndex, int nLineIndex, int nCellIndex, int nFieldIndex, string strOld, string strNew)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ReplaceFieldText", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.ReplaceFieldText(nBaseLineIndex, nLineIndex, nCellIndex, nFieldIndex, strOld, strNew);
            return returnValue;
        }

        /// <summary>
        /// Unlike most setters here, this one returns an int from the control rather than a bool.
        /// nAuthorization is a short and needs a cast from int.
        /// </summary>
        public virtual int SetRevisalInfo(int nRevisialID, short nAuthorization, string strUserName, string strUserCode, string strExtent)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetRevisalInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.SetRevisalInfo(nRevisialID, nAuthorization, strUserName, strUserCode, strExtent);
            return returnValue;
        }

        /// <summary>
        /// Start and end indexes are forwarded unchanged. Whether they are checked against
        /// GetBaseLineCount is left to the control.
        /// </summary>
        public virtual bool SelectBaseLineRange(int nStartIndex, int nEndIndex)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectBaseLineRange", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SelectBaseLineRange(nStartIndex, nEndIndex);
            return returnValue;
        }

        /// <summary>
        /// Uses the same first three coordinates as GetFieldText plus an int type code. The type
        /// code is also an int in GetCurObjectIndex, so one value can be used for both calls.
        /// </summary>
        public virtual int GetObjectCount(int nBaseLineIndex, int nCellIndex, int nLineIndex, int nType)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetObjectCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetObjectCount(nBaseLineIndex, nCellIndex, nLineIndex, nType);
            return returnValue;
        }

        /// <summary>
        /// A general-purpose entry point with two string and two int parameters. What they mean
        /// depends entirely on the control's implementation; the wrapper forwards them untouched.
        /// </summary>
        public virtual bool UniversalBoolFunction(string strParam1, string strParam2, int nParam1, int nParam2)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UniversalBoolFunction", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.UniversalBoolFunction(strParam1, strParam2, nParam1, nParam2);
            return returnValue;
        }

        /// <summary>
        /// All six strings are forwarded in order and the control's string result is returned
        /// as-is, so any encoding of the request and the reply is defined by the control.
        /// </summary>
        public virtual string UniversalStringFunction(string strParam1, string strParam2, string strParam3, string strParam4, string strParam5, string strParam6)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UniversalStringFunction", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string returnValue = this.ocx.UniversalStringFunction(strParam1, strParam2, strParam3, strParam4, strParam5, strParam6);
            return returnValue;
        }

        /// <summary>
        /// The five ref parameters are written by the COM call. C# requires each variable to be
        /// assigned before it is passed. They follow the same coordinate order as SetSel, and
        /// bCursorBegin selects which position the control reports. The bool result should be
        /// checked before the outputs are trusted.
        /// </summary>
        public virtual bool GetCurCursorPos(ref int nBaseLineIndex, ref int nCellIndex, ref int nLineIndex, ref int nFieldElemIndex, ref int nCharPos, bool bCursorBegin)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurCursorPos", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The ref arguments are passed through directly, so the caller's variables receive
            // whatever values the control writes.
            bool returnValue = this.ocx.GetCurCursorPos(ref nBaseLineIndex, ref nCellIndex, ref nLineIndex, ref nFieldElemIndex, ref nCharPos, bCursorBegin);
            return returnValue;
        }

        /// <summary>
        /// Takes two five-part positions, each ordered base line, cell, line, field element,
        /// character. Values read with GetCurCursorPos can be passed here in the same order. For
        /// example, calling it once with bCursorBegin true and once with false gives the two ends
        /// of a selection to restore.
        /// </summary>
        public virtual bool SetSel(int baseLineIndex1, int cellIndex1, int lineIndex1, int fieldElemIndex1, int charPos1, int baseLineIndex2, int cellIndex2, int lineIndex2, int fieldElemIndex2, int charPos2)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetSel(baseLineIndex1, cellIndex1, lineIndex1, fieldElemIndex1, charPos1, baseLineIndex2, cellIndex2, lineIndex2, fieldElemIndex2, charPos2);
            return returnValue;
        }

        /// <summary>
        /// Returns the control's int directly, so any sentinel meaning "none" comes from the
        /// control. The wrapper does not convert it to an exception.
        /// </summary>
        public virtual int GetCurObjectIndex(int nType)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurObjectIndex", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetCurObjectIndex(nType);
            return returnValue;
        }

        /// <summary>
        /// A separate member from SetMicroField with the same signature; each wrapper calls only
        /// the interface member of its own name. Switching a caller between them changes which COM
        /// member runs.
        /// </summary>
        public virtual bool SetMicroFiled(string strName, string strValue)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetMicroFiled", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetMicroFiled(strName, strValue);
            return returnValue;
        }

        /// <summary>
        /// No arguments and no result, so whatever dialog or change the control applies is
        /// observable only through the control itself.
        /// </summary>
        public virtual void FileSetPageNumber()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileSetPageNumber", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FileSetPageNumber();
        }

        public virtual void ViewLineIndex()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewLineIndex", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ViewLineIndex();
        }

        /// <summary>
        /// Takes no arguments and returns the control's bool unchanged. The same holds for the
        /// other font wrappers that follow.
        /// </summary>
        public virtual bool FontBold()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FontBold", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FontBold();
            return returnValue;
        }

        public virtual bool FontItalic()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FontItalic", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FontItalic();
            return returnValue;
        }

        public virtual bool FontUnderline()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FontUnderline", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FontUnderline();
            return returnValue;
        }

        public virtual bool FontSubscript()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FontSubscript", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FontSubscript();
            return returnValue;
        }

        public virtual bool FontSuperscript()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FontSuperscript", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FontSuperscript();
            return returnValue;
        }

        /// <summary>
        /// The two line-spacing wrappers each return the control's bool result as-is and accept no
        /// spacing value.
        /// </summary>
        public virtual bool LineSpaceSingle()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineSpaceSingle", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.LineSpaceSingle();
            return returnValue;
        }

        public virtual bool LineSpaceOnehalf()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineSpaceOnehalf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.LineSpaceOnehalf();
            return returnValue;
        }

        /// <summary>
        /// The alignment wrappers are void, so unlike the bool formatting calls above they report
        /// nothing back beyond exceptions.
        /// </summary>
        public virtual void LineAlignLeft()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineAlignLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LineAlignLeft();
        }

        public virtual void LineAlignCenter()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineAlignCenter", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LineAlignCenter();
        }

        public virtual void LineAlignRight()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LineAlignRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LineAlignRight();
        }

        public virtual void ParagraphBegin()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ParagraphBegin", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ParagraphBegin();
        }

        public virtual void ParagraphEnd()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ParagraphEnd", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ParagraphEnd();
        }

        public virtual void ParagraphFormat()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ParagraphFormat", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ParagraphFormat();
        }

        /// <summary>
        /// TableInsert returns nothing, while the other table operations below return the control's
        /// bool. Callers can check success only on those.
        /// </summary>
        public virtual void TableInsert()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableInsert", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.TableInsert();
        }

        public virtual bool TableInsertColLeft()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableInsertColLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableInsertColLeft();
            return returnValue;
        }

        public virtual bool TableInsertColRight()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableInsertColRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableInsertColRight();
            return returnValue;
        }

        public virtual bool TableInsertRowTop()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableInsertRowTop", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableInsertRowTop();
            return returnValue;
        }

        public virtual bool TableInsertRowBottom()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableInsertRowBottom", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableInsertRowBottom();
            return returnValue;
        }

        public virtual bool TableDelete()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableDelete", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableDelete();
            return returnValue;
        }

        public virtual bool TableDeleteCol()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableDeleteCol", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableDeleteCol();
            return returnValue;
        }

        public virtual bool TableDeleteRow()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableDeleteRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableDeleteRow();
            return returnValue;
        }

        public virtual bool TableSelect()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableSelect", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableSelect();
            return returnValue;
        }

        public virtual bool TableSelectCol()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableSelectCol", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableSelectCol();
            return returnValue;
        }

        public virtual bool TableSelectRow()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableSelectRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableSelectRow();
            return returnValue;
        }

        public virtual bool TableMergeCell()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableMergeCell", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableMergeCell();
            return returnValue;
        }

        public virtual bool TableSplitCell()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableSplitCell", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableSplitCell();
            return returnValue;
        }

        public virtual bool TableProp()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableProp", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableProp();
            return returnValue;
        }

        public virtual bool TableCellProp()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableCellProp", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableCellProp();
            return returnValue;
        }

        public virtual bool TableColProp()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableColProp", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableColProp();
            return returnValue;
        }

        public virtual bool TableHideBorder()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TableHideBorder", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.TableHideBorder();
            return returnValue;
        }

        /// <summary>
        /// FileNew, FileOpen, FileSaveAs, FileInsert and FileSave all return the control's bool. A
        /// false result is not turned into an exception, so a failed open or save goes unnoticed
        /// unless the caller checks it.
        /// </summary>
        public virtual bool FileNew()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileNew", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FileNew();
            return returnValue;
        }

        /// <summary>
        /// nReserved is a short forwarded unchanged to the control along with the path string.
        /// </summary>
        public virtual bool FileOpen(string strFile, short nReserved)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileOpen", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FileOpen(strFile, nReserved);
            return returnValue;
        }

        /// <summary>
        /// nFileType and nReserved are both short, so int values need casts. The path string is
        /// passed straight to the control.
        /// </summary>
        public virtual bool FileSaveAs(string strFile, short nFileType, short nReserved)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileSaveAs", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FileSaveAs(strFile, nFileType, nReserved);
            return returnValue;
        }

        public virtual bool FileInsert(string strFile, short nReserved)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileInsert", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FileInsert(strFile, nReserved);
            return returnValue;
        }

        /// <summary>
        /// The print type is a short forwarded unchanged; the result is the control's bool.
        /// </summary>
        public virtual bool Print(short nPrintType)
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Print", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.Print(nPrintType);
            return returnValue;
        }

        /// <summary>
        /// The undo and redo actions are void. EditCanUnDo and EditCanReDo further down return the
        /// control's bool and can be queried before calling them.
        /// </summary>
        public virtual void EditUnDo()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditUnDo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditUnDo();
        }

        public virtual void EditReDo()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditReDo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditReDo();
        }

        public virtual void EditCut()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditCut", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditCut();
        }

        /// <summary>
        /// Copy and paste return bool while cut does not, so only copy and paste report their
        /// outcome to the caller.
        /// </summary>
        public virtual bool EditCopy()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditCopy", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditCopy();
            return returnValue;
        }

        public virtual bool EditPaste()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditPaste", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditPaste();
            return returnValue;
        }

        public virtual void EditSelectAll()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditSelectAll", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditSelectAll();
        }

        public virtual void EditFind()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditFind", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditFind();
        }

        public virtual void EditReplace()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditReplace", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditReplace();
        }

        /// <summary>
        /// Each EditCan query is a live call to the control; its answer can change after any edit
        /// and is not cached here.
        /// </summary>
        public virtual bool EditCanUnDo()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditCanUnDo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditCanUnDo();
            return returnValue;
        }

        public virtual bool EditCanReDo()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditCanReDo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditCanReDo();
            return returnValue;
        }

        public virtual bool EditCanCopy()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditCanCopy", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditCanCopy();
            return returnValue;
        }

        public virtual bool EditCanPaste()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditCanPaste", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditCanPaste();
            return returnValue;
        }

        /// <summary>
        /// Clears state held inside the control. After this call, EditCanUnDo reports whatever the
        /// control decides for an emptied buffer.
        /// </summary>
        public virtual void CleanUndoBuffer()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CleanUndoBuffer", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CleanUndoBuffer();
        }

        public virtual void CleanClipboard()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CleanClipboard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CleanClipboard();
        }

        /// <summary>
        /// FileSave takes no path, so the target is whatever name the control already holds,
        /// readable through GetFileName.
        /// </summary>
        public virtual bool FileSave()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FileSave", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.FileSave();
            return returnValue;
        }

        /// <summary>
        /// The string is returned exactly as the control gives it.
        /// </summary>
        public virtual string GetFileName()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetFileName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string returnValue = this.ocx.GetFileName();
            return returnValue;
        }

        public virtual bool PageSetup()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PageSetup", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.PageSetup();
            return returnValue;
        }

        public virtual bool EditQueryKeyword()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditQueryKeyword", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditQueryKeyword();
            return returnValue;
        }

        public virtual void EditDelete()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditDelete", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EditDelete();
        }

        public virtual bool EditAutoRange()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditAutoRange", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditAutoRange();
            return returnValue;
        }

        public virtual bool EditClearUnuseField()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditClearUnuseField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditClearUnuseField();
            return returnValue;
        }

        /// <summary>
        /// Forwarded under the control's own member name; the result is the control's bool.
        /// </summary>
        public virtual bool EditClearSymtax()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditClearSymtax", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditClearSymtax();
            return returnValue;
        }

        public virtual bool EditLineReadOnly()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditLineReadOnly", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditLineReadOnly();
            return returnValue;
        }

        public virtual bool EditLineEditMode()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditLineEditMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditLineEditMode();
            return returnValue;
        }

        public virtual bool EditImage()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EditImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EditImage();
            return returnValue;
        }

        /// <summary>
        /// ViewToolbar and ViewStatusbar take no arguments and return nothing; any visible change
        /// happens inside the control.
        /// </summary>
        public virtual void ViewToolbar()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewToolbar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ViewToolbar();
        }

        public virtual void ViewStatusbar()
        {
            if ((this.ocx == null))
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ViewStatusbar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ViewStatusbar();
        }

        /// <summary>
        /// AxHost calls this to connect COM events. It reads ocx, so events can be connected only
        /// after AttachInterfaces has set that field. Any exception while building the sink or
        /// registering it is swallowed, which leaves the control without events while method calls
        /// can still work.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxEHREDITORLib.AxEHREditorEventMulticaster(this);
                // Registers the sink with the control's connection point for the _DEHREditorEvents
                // interface. The returned cookie is the only handle DetachSink has to undo that
                // registration.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(EHREDITORLib._DEHREditorEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this when tearing down event connections. The exception is swallowed here
        /// as well, including the null-reference case when CreateSink never stored a cookie.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // Disconnecting through the saved cookie unregisters the sink from the COM
                // control's connection point.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this once the COM object exists so the wrapper can get its typed interface.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // If GetOcx returns an object that does not implement _DEHREditor, the cast
                // throws, the catch hides it, and ocx stays null. Every wrapper method then throws
                // InvalidActiveXStateException.
                this.ocx = ((EHREDITORLib._DEHREditor)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The RaiseOn methods are internal, so only code in this assembly can fire these public
        /// events. Each passes the sender and arguments it is given straight to the subscribed
        /// handlers.
        /// </summary>
        internal void RaiseOnSelectKeyword(object sender, System.EventArgs e)
        {
            // Copying the delegate into a local before the null test means a handler that
            // unsubscribes on another thread between the check and the call cannot cause a null
            // invocation.
            System.EventHandler handler = this.SelectKeyword;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        internal void RaiseOnDocumentModify(object sender, System.EventArgs e)
        {
            System.EventHandler handler = this.DocumentModify;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Passes the KeyDown argument object through unchanged, so any values a handler writes
        /// into it stay on that same object for the caller that raised the event.
        /// </summary>
        internal void RaiseOnKeyDownEvent(object sender, AxEHREDITORLib._DEHREditorEvents_KeyDownEvent e)
        {
            AxEHREDITORLib._DEHREditorEvents_KeyDownEventHandler handler = this.KeyDownEvent;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        internal void RaiseOnClickEvent(object sender, System.EventArgs e)
        {
            System.EventHandler handler = this.ClickEvent;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        internal void RaiseOnDblClick(object sender, System.EventArgs e)
        {
            System.EventHandler handler = this.DblClick;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        internal void RaiseOnKeyUpEvent(object sender, AxEHREDITORLib._DEHREditorEvents_KeyUpEvent e)
        {
            AxEHREDITORLib._DEHREditorEvents_KeyUpEventHandler handler = this.KeyUpEvent;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        internal void RaiseOnMouseDownEvent(object sender, AxEHREDITORLib._DEHREditorEvents_MouseDownEvent e)
        {
            AxEHREDITORLib._DEHREditorEvents_MouseDownEventHandler handler = this.MouseDownEvent;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        internal void RaiseOnMouseMoveEvent(object sender, AxEHREDITORLib._DEHREditorEvents_MouseMoveEvent e)
        {
            AxEHREDITORLib._DEHREditorEvents_MouseMoveEventHandler handler = this.MouseMoveEvent;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Same pattern as the other RaiseOn methods. If no handler is subscribed, the call does
        /// nothing and raises no error.
        /// </summary>
        internal void RaiseOnMouseUpEvent(object sender, AxEHREDITORLib._DEHREditorEvents_MouseUpEvent e)
        {
            AxEHREDITORLib._DEHREditorEvents_MouseUpEventHandler handler = this.MouseUpEvent;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }
    }
}
