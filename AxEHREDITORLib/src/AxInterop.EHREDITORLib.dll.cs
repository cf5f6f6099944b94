/*
 * Receives events from the COM editor control through the _DEHREditorEvents sink interface and
 * re-raises them as .NET events on the AxEHREditor wrapper. Each sink method wraps its COM
 * arguments in an event-args object and passes it to the matching Raise method on the parent, with
 * the parent as sender. The two key events pass the key code by reference, so a handler can change
 * it.
 */
using AxHost = System.Windows.Forms.AxHost;
namespace AxEHREDITORLib {
    using EHREDITORLib;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// With no class interface generated, COM reaches this object only through the event interface
    /// it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxEHREditorEventMulticaster : _DEHREditorEvents {
        /// <summary>
        /// Wrapper control whose events are raised and which is given to handlers as the sender.
        /// </summary>
        private AxEHREditor parent;

        public AxEHREditorEventMulticaster(AxEHREditor parent) {
            this.parent = parent;
        }

        public virtual void SelectKeyword() {
            EventArgs e = new EventArgs();
            parent.RaiseOnSelectKeyword(parent, e);
        }

        public virtual void DocumentModify() {
            EventArgs e = new EventArgs();
            parent.RaiseOnDocumentModify(parent, e);
        }

        public virtual void KeyDown(ref short keyCode, short shift) {
            _DEHREditorEvents_KeyDownEvent e = new _DEHREditorEvents_KeyDownEvent(keyCode, shift);
            parent.RaiseOnKeyDownEvent(parent, e);
            // Copies the key code back after handlers run, so a change to e.keyCode reaches the
            // COM caller through the ref parameter.
            keyCode = e.keyCode;
        }

        public virtual void Click() {
            EventArgs e = new EventArgs();
            parent.RaiseOnClickEvent(parent, e);
        }

        public virtual void DblClick() {
            EventArgs e = new EventArgs();
            parent.RaiseOnDblClick(parent, e);
        }

        public virtual void KeyUp(ref short keyCode, short shift) {
            _DEHREditorEvents_KeyUpEvent e = new _DEHREditorEvents_KeyUpEvent(keyCode, shift);
            parent.RaiseOnKeyUpEvent(parent, e);
            // Returns any handler change to the key code, as in KeyDown.
            keyCode = e.keyCode;
        }

        public virtual void MouseDown(short button, short shift, int x, int y) {
            _DEHREditorEvents_MouseDownEvent e = new _DEHREditorEvents_MouseDownEvent(button, shift, x, y);
            parent.RaiseOnMouseDownEvent(parent, e);
        }

        public virtual void MouseMove(short button, short shift, int x, int y) {
            _DEHREditorEvents_MouseMoveEvent e = new _DEHREditorEvents_MouseMoveEvent(button, shift, x, y);
            parent.RaiseOnMouseMoveEvent(parent, e);
        }

        public virtual void MouseUp(short button, short shift, int x, int y) {
            _DEHREditorEvents_MouseUpEvent e = new _DEHREditorEvents_MouseUpEvent(button, shift, x, y);
            parent.RaiseOnMouseUpEvent(parent, e);
        }
    }}
