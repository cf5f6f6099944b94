/*
 * Declares the COM event source interface of an editor control for .NET, along with one delegate
 * per event whose parameters match its interface method one-to-one. A COM object calls the
 * interface methods by DISPID through IDispatch, and the delegates serve as the managed handler
 * types for those events. The CS1591 warning for missing XML documentation is turned off for the
 * whole file and restored at its end.
 */
#pragma warning disable CS1591

namespace EHREDITORLib
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The delegates are marked not COM-visible, so they stay on the managed side and are not
    /// exported to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_SelectKeywordEventHandler();

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_DocumentModifyEventHandler();

    /// <summary>
    /// KeyCode is passed by reference, so a value that a handler assigns is written back to the
    /// caller, while Shift is passed in only.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_KeyDownEventHandler(ref short KeyCode, short Shift);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_ClickEventHandler();

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_DblClickEventHandler();

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_KeyUpEventHandler(ref short KeyCode, short Shift);

    /// <summary>
    /// The COM aliases tag x and y as stdole pixel coordinates, but they marshal as plain 32-bit
    /// ints.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_MouseDownEventHandler(short Button, short Shift, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_XPOS_PIXELS")] int x, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_YPOS_PIXELS")] int y);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_MouseMoveEventHandler(short Button, short Shift, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_XPOS_PIXELS")] int x, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_YPOS_PIXELS")] int y);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DEHREditorEvents_MouseUpEventHandler(short Button, short Shift, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_XPOS_PIXELS")] int x, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_YPOS_PIXELS")] int y);

    /// <summary>
    /// InterfaceType 2 is InterfaceIsIDispatch, so calls arrive by DISPID only and there is no
    /// vtable layout to keep in order. TypeLibType 4096 is the FDispatchable flag.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("3BEB8553-3109-4B86-930F-6552360FE44E")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    public interface _DEHREditorEvents
    {
        
        /// <summary>
        /// DISPIDs 1 and 2 belong to this control's own events, while the mouse and key events
        /// below use the reserved negative stock DISPIDs.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void SelectKeyword();

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void DocumentModify();

        /// <summary>
        /// -602 is the OLE stock DISPID for KeyDown, and the others follow the same scheme: Click
        /// -600, DblClick -601, KeyUp -604 and MouseDown, MouseMove and MouseUp -605 to -607.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-602)]
        void KeyDown(ref short KeyCode, short Shift);

        [System.Runtime.InteropServices.DispIdAttribute(-600)]
        void Click();

        [System.Runtime.InteropServices.DispIdAttribute(-601)]
        void DblClick();

        [System.Runtime.InteropServices.DispIdAttribute(-604)]
        void KeyUp(ref short KeyCode, short Shift);

        [System.Runtime.InteropServices.DispIdAttribute(-605)]
        void MouseDown(short Button, short Shift, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_XPOS_PIXELS")] int x, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_YPOS_PIXELS")] int y);

        [System.Runtime.InteropServices.DispIdAttribute(-606)]
        void MouseMove(short Button, short Shift, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_XPOS_PIXELS")] int x, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_YPOS_PIXELS")] int y);

        [System.Runtime.InteropServices.DispIdAttribute(-607)]
        void MouseUp(short Button, short Shift, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_XPOS_PIXELS")] int x, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_YPOS_PIXELS")] int y);
    }
}
#pragma warning restore CS1591
