/*
 * Supplies a strip collection to a generic collection editor form, which builds its list and
 * buttons from the collection and reports add, remove and reorder actions back to it. The
 * constructor stores the collection, and each override then reads or changes that collection
 * directly, so edits take effect on it at once. Items cannot be selected, and the layout of the
 * inherited controls is loaded from resources.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraCharts;

namespace DevExpress.XtraCharts.Design {
    public class StripCollectionEditor : CollectionEditorForm {
        /// <summary>
        /// Every add, remove and swap goes straight to this collection, so the editor holds no
        /// pending copy of the edits.
        /// </summary>
        private StripCollection collection;
        protected override object[] CollectionToArray {
            get { return collection.ToArray(); }
        }
        protected override bool SelectableItems { get { return false; } }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public StripCollectionEditor(StripCollection collection) {
            InitializeComponent();
            this.collection = collection;
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if(components != null)
                    {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StripCollectionEditor));
            ((System.ComponentModel.ISupportInitialize)(this.fListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).BeginInit();
            this.SuspendLayout();
            // 
            // fListBox
            // 
            ((System.Windows.Forms.Control)(this.fListBox)).Location = ((System.Drawing.Point)(resources.GetObject("fListBox.Location")));
            ((System.Windows.Forms.Control)(this.fListBox)).Size = ((System.Drawing.Size)(resources.GetObject("fListBox.Size")));
            ((System.Windows.Forms.Control)(this.fListBox)).Visible = ((bool)(resources.GetObject("fListBox.Visible")));
            // 
            // btnUp
            // 
            ((System.Windows.Forms.Control)(this.btnUp)).Location = ((System.Drawing.Point)(resources.GetObject("btnUp.Location")));
            ((System.Windows.Forms.Control)(this.btnUp)).Size = ((System.Drawing.Size)(resources.GetObject("btnUp.Size")));
            ((System.Windows.Forms.Control)(this.btnUp)).Visible = ((bool)(resources.GetObject("btnUp.Visible")));
            // 
            // btnDown
            // 
            ((System.Windows.Forms.Control)(this.btnDown)).Location = ((System.Drawing.Point)(resources.GetObject("btnDown.Location")));
            ((System.Windows.Forms.Control)(this.btnDown)).Size = ((System.Drawing.Size)(resources.GetObject("btnDown.Size")));
            ((System.Windows.Forms.Control)(this.btnDown)).Visible = ((bool)(resources.GetObject("btnDown.Visible")));
            // 
            // btnAdd
            // 
            ((System.Windows.Forms.Control)(this.btnAdd)).Location = ((System.Drawing.Point)(resources.GetObject("btnAdd.Location")));
            ((System.Windows.Forms.Control)(this.btnAdd)).Size = ((System.Drawing.Size)(resources.GetObject("btnAdd.Size")));
            ((System.Windows.Forms.Control)(this.btnAdd)).Visible = ((bool)(resources.GetObject("btnAdd.Visible")));
            // 
            // btnRemove
            // 
            ((System.Windows.Forms.Control)(this.btnRemove)).Location = ((System.Drawing.Point)(resources.GetObject("btnRemove.Location")));
            ((System.Windows.Forms.Control)(this.btnRemove)).Size = ((System.Drawing.Size)(resources.GetObject("btnRemove.Size")));
            ((System.Windows.Forms.Control)(this.btnRemove)).Visible = ((bool)(resources.GetObject("btnRemove.Visible")));
            // 
            // btnClose
            // 
            ((System.Windows.Forms.Control)(this.btnClose)).Location = ((System.Drawing.Point)(resources.GetObject("btnClose.Location")));
            ((System.Windows.Forms.Control)(this.btnClose)).Size = ((System.Drawing.Size)(resources.GetObject("btnClose.Size")));
            ((System.Windows.Forms.Control)(this.btnClose)).Visible = ((bool)(resources.GetObject("btnClose.Visible")));
            // 
            // panel
            // 
            ((System.Windows.Forms.Control)(this.panel)).Location = ((System.Drawing.Point)(resources.GetObject("panel.Location")));
            ((System.Windows.Forms.Control)(this.panel)).Visible = ((bool)(resources.GetObject("panel.Visible")));
            // 
            // propertyGrid
            // 
            ((System.Windows.Forms.Control)(this.propertyGrid)).Location = ((System.Drawing.Point)(resources.GetObject("propertyGrid.Location")));
            ((System.Windows.Forms.Control)(this.propertyGrid)).Size = ((System.Drawing.Size)(resources.GetObject("propertyGrid.Size")));
            ((System.Windows.Forms.Control)(this.propertyGrid)).Visible = ((bool)(resources.GetObject("propertyGrid.Visible")));
            // 
            // $this
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.btnClose;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDown,
                                                                          this.btnUp,
                                                                          this.btnRemove,
                                                                          this.btnAdd,
                                                                          this.btnClose,
                                                                          this.panel,
                                                                          this.propertyGrid,
                                                                          this.fListBox});
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "StripCollectionEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            ((System.ComponentModel.ISupportInitialize)(this.fListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The list shows each strip by its Name, looked up by its position in the collection.
        /// </summary>
        protected override string GetItemDisplayText(int index) {
            return collection[index].Name;
        }
        protected override object[] AddItems() {
            // A new strip gets a generated name and default min and max limits from the
            // collection's owner, so the owner must be non-null.
            Strip newStrip = new Strip(collection.GenerateName(), collection.Owner.GenerateDefaultStripMinLimitAxisValue(), collection.Owner.GenerateDefaultStripMaxLimitAxisValue());
            collection.Add(newStrip);
            // Only the one new strip is returned, as a one-element array.
            return new object[] {newStrip};
        }
        protected override void RemoveItem(object item) {
            // The cast throws InvalidCastException if the item is not a Strip.
            collection.Remove((Strip)item);
        }
        protected override void Swap(int index1, int index2) {
            collection.Swap(index1, index2);
        }
    }
}
