namespace EHREDITORLib
{
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DEHREditorEvents_SinkHelper : _DEHREditorEvents
    {
        public _DEHREditorEvents_SelectKeywordEventHandler m_SelectKeywordDelegate;
        public _DEHREditorEvents_DocumentModifyEventHandler m_DocumentModifyDelegate;
        public _DEHREditorEvents_KeyDownEventHandler m_KeyDownDelegate;
        public _DEHREditorEvents_ClickEventHandler m_ClickDelegate;
        public _DEHREditorEvents_DblClickEventHandler m_DblClickDelegate;
        public _DEHREditorEvents_KeyUpEventHandler m_KeyUpDelegate;
        public _DEHREditorEvents_MouseDownEventHandler m_MouseDownDelegate;
        public _DEHREditorEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        public _DEHREditorEvents_MouseUpEventHandler m_MouseUpDelegate;
        public int m_dwCookie;
        public void SelectKeyword()
        {
            if (m_SelectKeywordDelegate != null)
                m_SelectKeywordDelegate();
        }

        public void DocumentModify()
        {
            if (m_DocumentModifyDelegate != null)
                m_DocumentModifyDelegate();
        }

        public void KeyDown(ref short a, short b)
        {
            if (m_KeyDownDelegate != null)
                m_KeyDownDelegate(ref a, b);
        }

        public void Click()
        {
            if (m_ClickDelegate != null)
                m_ClickDelegate();
        }

        public void DblClick()
        {
            if (m_DblClickDelegate != null)
                m_DblClickDelegate();
        }

        public void KeyUp(ref short a, short b)
        {
            if (m_KeyUpDelegate != null)
                m_KeyUpDelegate(ref a, b);
        }

        public void MouseDown(short a, short b, int c, int d)
        {
            if (m_MouseDownDelegate != null)
                m_MouseDownDelegate(a, b, c, d);
        }

        public void MouseMove(short a, short b, int c, int d)
        {
            if (m_MouseMoveDelegate != null)
                m_MouseMoveDelegate(a, b, c, d);
        }

        public void MouseUp(short a, short b, int c, int d)
        {
            if (m_MouseUpDelegate != null)
                m_MouseUpDelegate(a, b, c, d);
        }

        internal _DEHREditorEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_SelectKeywordDelegate = null;
            m_DocumentModifyDelegate = null;
            m_KeyDownDelegate = null;
            m_ClickDelegate = null;
            m_DblClickDelegate = null;
            m_KeyUpDelegate = null;
            m_MouseDownDelegate = null;
            m_MouseMoveDelegate = null;
            m_MouseUpDelegate = null;
        }
    }
}
