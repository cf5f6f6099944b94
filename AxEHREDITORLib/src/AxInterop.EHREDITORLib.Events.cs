namespace AxEHREDITORLib
{
    /// <summary>
    /// KeyDown 事件参数；keyCode 由处理程序修改后回传给编辑器
    /// </summary>
    public class _DEHREditorEvents_KeyDownEvent
    {
        public short keyCode;
        public short shift;

        public _DEHREditorEvents_KeyDownEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    public delegate void _DEHREditorEvents_KeyDownEventHandler(object sender, _DEHREditorEvents_KeyDownEvent e);

    /// <summary>
    /// KeyUp 事件参数；keyCode 由处理程序修改后回传给编辑器
    /// </summary>
    public class _DEHREditorEvents_KeyUpEvent
    {
        public short keyCode;
        public short shift;

        public _DEHREditorEvents_KeyUpEvent(short keyCode, short shift)
        {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }

    public delegate void _DEHREditorEvents_KeyUpEventHandler(object sender, _DEHREditorEvents_KeyUpEvent e);

    /// <summary>
    /// MouseDown 事件参数；x、y 为像素坐标
    /// </summary>
    public class _DEHREditorEvents_MouseDownEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public _DEHREditorEvents_MouseDownEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void _DEHREditorEvents_MouseDownEventHandler(object sender, _DEHREditorEvents_MouseDownEvent e);

    /// <summary>
    /// MouseMove 事件参数；x、y 为像素坐标
    /// </summary>
    public class _DEHREditorEvents_MouseMoveEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public _DEHREditorEvents_MouseMoveEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void _DEHREditorEvents_MouseMoveEventHandler(object sender, _DEHREditorEvents_MouseMoveEvent e);

    /// <summary>
    /// MouseUp 事件参数；x、y 为像素坐标
    /// </summary>
    public class _DEHREditorEvents_MouseUpEvent
    {
        public short button;
        public short shift;
        public int x;
        public int y;

        public _DEHREditorEvents_MouseUpEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }

    public delegate void _DEHREditorEvents_MouseUpEventHandler(object sender, _DEHREditorEvents_MouseUpEvent e);
}
