namespace EHREDITORLib
{
    /// <summary>
    /// 编辑器事件的托管接口，由 _DEHREditorEvents_EventProvider 以 add_/remove_ 方法实现
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface _DEHREditorEvents_Event
    {
        void add_SelectKeyword(_DEHREditorEvents_SelectKeywordEventHandler value);
        void remove_SelectKeyword(_DEHREditorEvents_SelectKeywordEventHandler value);
        void add_DocumentModify(_DEHREditorEvents_DocumentModifyEventHandler value);
        void remove_DocumentModify(_DEHREditorEvents_DocumentModifyEventHandler value);
        void add_KeyDown(_DEHREditorEvents_KeyDownEventHandler value);
        void remove_KeyDown(_DEHREditorEvents_KeyDownEventHandler value);
        void add_Click(_DEHREditorEvents_ClickEventHandler value);
        void remove_Click(_DEHREditorEvents_ClickEventHandler value);
        void add_DblClick(_DEHREditorEvents_DblClickEventHandler value);
        void remove_DblClick(_DEHREditorEvents_DblClickEventHandler value);
        void add_KeyUp(_DEHREditorEvents_KeyUpEventHandler value);
        void remove_KeyUp(_DEHREditorEvents_KeyUpEventHandler value);
        void add_MouseDown(_DEHREditorEvents_MouseDownEventHandler value);
        void remove_MouseDown(_DEHREditorEvents_MouseDownEventHandler value);
        void add_MouseMove(_DEHREditorEvents_MouseMoveEventHandler value);
        void remove_MouseMove(_DEHREditorEvents_MouseMoveEventHandler value);
        void add_MouseUp(_DEHREditorEvents_MouseUpEventHandler value);
        void remove_MouseUp(_DEHREditorEvents_MouseUpEventHandler value);
    }
}
