/*
 * Shows a dialog that lists the points of the parent point's series and lets the user pick from
 * them. The parent itself and points already linked to it as children are left out. The list has
 * one column for the argument and one for each value dimension of the series view. The constructor
 * builds the columns, fills the rows, sizes the columns and preselects the first row, and the
 * Resize handler sizes the columns again. OK, Enter or a double-click on a selection closes the
 * dialog with OK, and the caller then reads the chosen points through GetSelectedPoints.
 */
#region Using Directives
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Localization;
using DevExpress.XtraEditors;
using System.Resources;
#endregion

namespace DevExpress.XtraCharts.Design {
	public class PointsListForm : DevExpress.XtraEditors.XtraForm {
		private DevExpress.XtraEditors.PanelControl panelControlButtons;
		private ListView listViewPoints;
		private PanelControl panelControlPoints;
		private PanelControl panelControlHeader;
		private LabelControl labelControlHeader;
		private SimpleButton simpleButtonCancel;
		private SimpleButton simpleButtonOk;
		/// <summary>
		/// Its series supplies the candidate points and its relations decide which are left out.
		/// Init and InitListViewColumns both read it, so the constructor assigns it before calling
		/// them.
		/// </summary>
		private SeriesPoint parentPoint;
		private System.ComponentModel.Container components = null;
		#region Initialization
		public PointsListForm(SeriesPoint parentPoint) {	
			InitializeComponent();
			this.parentPoint = parentPoint;		
			InitListViewColumns(listViewPoints);
			// Columns must exist before items are added, and alignment runs after filling so
			// auto-sizing can measure the item text.
			Init();
			AlignListView(listViewPoints);
			UpdateControls();
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			ResourceManager resources = new System.Resources.ResourceManager(typeof(PointsListForm));
			this.panelControlButtons = new DevExpress.XtraEditors.PanelControl();
			this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.listViewPoints = new System.Windows.Forms.ListView();
			this.panelControlPoints = new DevExpress.XtraEditors.PanelControl();
			this.panelControlHeader = new DevExpress.XtraEditors.PanelControl();
			this.labelControlHeader = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).BeginInit();
			this.panelControlButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControlPoints)).BeginInit();
			this.panelControlPoints.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControlHeader)).BeginInit();
			this.panelControlHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControlButtons
			// 
			this.panelControlButtons.AccessibleDescription = ((string)(resources.GetObject("panelControlButtons.AccessibleDescription")));
			this.panelControlButtons.AccessibleName = ((string)(resources.GetObject("panelControlButtons.AccessibleName")));
			this.panelControlButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelControlButtons.Anchor")));
			this.panelControlButtons.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelControlButtons.AutoScrollMargin")));
			this.panelControlButtons.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelControlButtons.AutoScrollMinSize")));
			this.panelControlButtons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelControlButtons.BackgroundImage")));
			this.panelControlButtons.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControlButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.simpleButtonOk,
																						  this.simpleButtonCancel});
			this.panelControlButtons.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelControlButtons.Dock")));
			this.panelControlButtons.Enabled = ((bool)(resources.GetObject("panelControlButtons.Enabled")));
			this.panelControlButtons.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelControlButtons.ImeMode")));
			this.panelControlButtons.Location = ((System.Drawing.Point)(resources.GetObject("panelControlButtons.Location")));
			this.panelControlButtons.Name = "panelControlButtons";
			this.panelControlButtons.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelControlButtons.RightToLeft")));
			this.panelControlButtons.Size = ((System.Drawing.Size)(resources.GetObject("panelControlButtons.Size")));
			this.panelControlButtons.TabIndex = ((int)(resources.GetObject("panelControlButtons.TabIndex")));
			this.panelControlButtons.TabStop = true;
			this.panelControlButtons.Text = resources.GetString("panelControlButtons.Text");
			this.panelControlButtons.Visible = ((bool)(resources.GetObject("panelControlButtons.Visible")));
			// 
			// simpleButtonOk
			// 
			this.simpleButtonOk.AccessibleDescription = ((string)(resources.GetObject("simpleButtonOk.AccessibleDescription")));
			this.simpleButtonOk.AccessibleName = ((string)(resources.GetObject("simpleButtonOk.AccessibleName")));
			this.simpleButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("simpleButtonOk.Anchor")));
			this.simpleButtonOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("simpleButtonOk.BackgroundImage")));
			this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.simpleButtonOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("simpleButtonOk.Dock")));
			this.simpleButtonOk.Enabled = ((bool)(resources.GetObject("simpleButtonOk.Enabled")));
			this.simpleButtonOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("simpleButtonOk.ImeMode")));
			this.simpleButtonOk.Location = ((System.Drawing.Point)(resources.GetObject("simpleButtonOk.Location")));
			this.simpleButtonOk.Name = "simpleButtonOk";
			this.simpleButtonOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("simpleButtonOk.RightToLeft")));
			this.simpleButtonOk.Size = ((System.Drawing.Size)(resources.GetObject("simpleButtonOk.Size")));
			this.simpleButtonOk.TabIndex = ((int)(resources.GetObject("simpleButtonOk.TabIndex")));
			this.simpleButtonOk.Text = resources.GetString("simpleButtonOk.Text");
			this.simpleButtonOk.ToolTip = resources.GetString("simpleButtonOk.ToolTip");
			this.simpleButtonOk.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("simpleButtonOk.ToolTipIconType")));
			this.simpleButtonOk.ToolTipTitle = resources.GetString("simpleButtonOk.ToolTipTitle");
			this.simpleButtonOk.Visible = ((bool)(resources.GetObject("simpleButtonOk.Visible")));
			// 
			// simpleButtonCancel
			// 
			this.simpleButtonCancel.AccessibleDescription = ((string)(resources.GetObject("simpleButtonCancel.AccessibleDescription")));
			this.simpleButtonCancel.AccessibleName = ((string)(resources.GetObject("simpleButtonCancel.AccessibleName")));
			this.simpleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("simpleButtonCancel.Anchor")));
			this.simpleButtonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("simpleButtonCancel.BackgroundImage")));
			this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("simpleButtonCancel.Dock")));
			this.simpleButtonCancel.Enabled = ((bool)(resources.GetObject("simpleButtonCancel.Enabled")));
			this.simpleButtonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("simpleButtonCancel.ImeMode")));
			this.simpleButtonCancel.Location = ((System.Drawing.Point)(resources.GetObject("simpleButtonCancel.Location")));
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("simpleButtonCancel.RightToLeft")));
			this.simpleButtonCancel.Size = ((System.Drawing.Size)(resources.GetObject("simpleButtonCancel.Size")));
			this.simpleButtonCancel.TabIndex = ((int)(resources.GetObject("simpleButtonCancel.TabIndex")));
			this.simpleButtonCancel.Text = resources.GetString("simpleButtonCancel.Text");
			this.simpleButtonCancel.ToolTip = resources.GetString("simpleButtonCancel.ToolTip");
			this.simpleButtonCancel.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("simpleButtonCancel.ToolTipIconType")));
			this.simpleButtonCancel.ToolTipTitle = resources.GetString("simpleButtonCancel.ToolTipTitle");
			this.simpleButtonCancel.Visible = ((bool)(resources.GetObject("simpleButtonCancel.Visible")));
			// 
			// listViewPoints
			// 
			this.listViewPoints.AccessibleDescription = ((string)(resources.GetObject("listViewPoints.AccessibleDescription")));
			this.listViewPoints.AccessibleName = ((string)(resources.GetObject("listViewPoints.AccessibleName")));
			this.listViewPoints.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewPoints.Alignment")));
			this.listViewPoints.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewPoints.Anchor")));
			this.listViewPoints.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewPoints.BackgroundImage")));
			this.listViewPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listViewPoints.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewPoints.Dock")));
			this.listViewPoints.Enabled = ((bool)(resources.GetObject("listViewPoints.Enabled")));
			this.listViewPoints.Font = ((System.Drawing.Font)(resources.GetObject("listViewPoints.Font")));
			this.listViewPoints.FullRowSelect = true;
			this.listViewPoints.GridLines = true;
			this.listViewPoints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewPoints.HideSelection = false;
			this.listViewPoints.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewPoints.ImeMode")));
			this.listViewPoints.LabelWrap = ((bool)(resources.GetObject("listViewPoints.LabelWrap")));
			this.listViewPoints.Location = ((System.Drawing.Point)(resources.GetObject("listViewPoints.Location")));
			this.listViewPoints.Name = "listViewPoints";
			this.listViewPoints.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewPoints.RightToLeft")));
			this.listViewPoints.Size = ((System.Drawing.Size)(resources.GetObject("listViewPoints.Size")));
			this.listViewPoints.TabIndex = ((int)(resources.GetObject("listViewPoints.TabIndex")));
			this.listViewPoints.Text = resources.GetString("listViewPoints.Text");
			this.listViewPoints.View = System.Windows.Forms.View.Details;
			this.listViewPoints.Visible = ((bool)(resources.GetObject("listViewPoints.Visible")));
			this.listViewPoints.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewPoints_KeyDown);
			this.listViewPoints.DoubleClick += new System.EventHandler(this.listViewPoints_DoubleClick);
			// 
			// panelControlPoints
			// 
			this.panelControlPoints.AccessibleDescription = ((string)(resources.GetObject("panelControlPoints.AccessibleDescription")));
			this.panelControlPoints.AccessibleName = ((string)(resources.GetObject("panelControlPoints.AccessibleName")));
			this.panelControlPoints.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelControlPoints.Anchor")));
			this.panelControlPoints.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelControlPoints.AutoScrollMargin")));
			this.panelControlPoints.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelControlPoints.AutoScrollMinSize")));
			this.panelControlPoints.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelControlPoints.BackgroundImage")));
			this.panelControlPoints.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.listViewPoints});
			this.panelControlPoints.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelControlPoints.Dock")));
			this.panelControlPoints.Enabled = ((bool)(resources.GetObject("panelControlPoints.Enabled")));
			this.panelControlPoints.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelControlPoints.ImeMode")));
			this.panelControlPoints.Location = ((System.Drawing.Point)(resources.GetObject("panelControlPoints.Location")));
			this.panelControlPoints.Name = "panelControlPoints";
			this.panelControlPoints.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelControlPoints.RightToLeft")));
			this.panelControlPoints.Size = ((System.Drawing.Size)(resources.GetObject("panelControlPoints.Size")));
			this.panelControlPoints.TabIndex = ((int)(resources.GetObject("panelControlPoints.TabIndex")));
			this.panelControlPoints.TabStop = true;
			this.panelControlPoints.Text = resources.GetString("panelControlPoints.Text");
			this.panelControlPoints.Visible = ((bool)(resources.GetObject("panelControlPoints.Visible")));
			// 
			// panelControlHeader
			// 
			this.panelControlHeader.AccessibleDescription = ((string)(resources.GetObject("panelControlHeader.AccessibleDescription")));
			this.panelControlHeader.AccessibleName = ((string)(resources.GetObject("panelControlHeader.AccessibleName")));
			this.panelControlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelControlHeader.Anchor")));
			this.panelControlHeader.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelControlHeader.AutoScrollMargin")));
			this.panelControlHeader.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelControlHeader.AutoScrollMinSize")));
			this.panelControlHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelControlHeader.BackgroundImage")));
			this.panelControlHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControlHeader.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.labelControlHeader});
			this.panelControlHeader.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelControlHeader.Dock")));
			this.panelControlHeader.Enabled = ((bool)(resources.GetObject("panelControlHeader.Enabled")));
			this.panelControlHeader.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelControlHeader.ImeMode")));
			this.panelControlHeader.Location = ((System.Drawing.Point)(resources.GetObject("panelControlHeader.Location")));
			this.panelControlHeader.Name = "panelControlHeader";
			this.panelControlHeader.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelControlHeader.RightToLeft")));
			this.panelControlHeader.Size = ((System.Drawing.Size)(resources.GetObject("panelControlHeader.Size")));
			this.panelControlHeader.TabIndex = ((int)(resources.GetObject("panelControlHeader.TabIndex")));
			this.panelControlHeader.Text = resources.GetString("panelControlHeader.Text");
			this.panelControlHeader.Visible = ((bool)(resources.GetObject("panelControlHeader.Visible")));
			// 
			// labelControlHeader
			// 
			this.labelControlHeader.AccessibleDescription = ((string)(resources.GetObject("labelControlHeader.AccessibleDescription")));
			this.labelControlHeader.AccessibleName = ((string)(resources.GetObject("labelControlHeader.AccessibleName")));
			this.labelControlHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelControlHeader.Anchor")));
			this.labelControlHeader.AutoSizeMode = ((DevExpress.XtraEditors.LabelAutoSizeMode)(resources.GetObject("labelControlHeader.AutoSizeMode")));
			this.labelControlHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.labelControlHeader.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelControlHeader.Dock")));
			this.labelControlHeader.Enabled = ((bool)(resources.GetObject("labelControlHeader.Enabled")));
			this.labelControlHeader.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelControlHeader.ImeMode")));
			this.labelControlHeader.LineColor = ((System.Drawing.Color)(resources.GetObject("labelControlHeader.LineColor")));
			this.labelControlHeader.Location = ((System.Drawing.Point)(resources.GetObject("labelControlHeader.Location")));
			this.labelControlHeader.Name = "labelControlHeader";
			this.labelControlHeader.Size = ((System.Drawing.Size)(resources.GetObject("labelControlHeader.Size")));
			this.labelControlHeader.TabIndex = ((int)(resources.GetObject("labelControlHeader.TabIndex")));
			this.labelControlHeader.Text = resources.GetString("labelControlHeader.Text");
			this.labelControlHeader.ToolTip = resources.GetString("labelControlHeader.ToolTip");
			this.labelControlHeader.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("labelControlHeader.ToolTipIconType")));
			this.labelControlHeader.ToolTipTitle = resources.GetString("labelControlHeader.ToolTipTitle");
			this.labelControlHeader.Visible = ((bool)(resources.GetObject("labelControlHeader.Visible")));
			// 
			// PointsListForm
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.simpleButtonCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panelControlPoints,
																		  this.panelControlButtons,
																		  this.panelControlHeader});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.DockPadding.Bottom = 7;
			this.DockPadding.Left = 10;
			this.DockPadding.Right = 10;
			this.DockPadding.Top = 7;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PointsListForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			this.Resize += new System.EventHandler(this.PointsListForm_Resize);
			((System.ComponentModel.ISupportInitialize)(this.panelControlButtons)).EndInit();
			this.panelControlButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControlPoints)).EndInit();
			this.panelControlPoints.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControlHeader)).EndInit();
			this.panelControlHeader.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Initialization
		#region Nested Types
		/// <summary>
		/// Keeps the source point with its row. The first cell is the argument and each further
		/// cell is one value from GetValueString, so the cell count follows the point's Values
		/// length rather than the number of columns.
		/// </summary>
		private class SeriesPointItem : ListViewItem {
			private SeriesPoint point;
			public SeriesPoint Point { 
				get { 
					return point; 
				} 
			}
			public SeriesPointItem(SeriesPoint point) { 
				this.point = point;
				Text = point.Argument;
				for(int i = 0; i < point.Values.Length; i++)
					SubItems.Add(point.GetValueString(i));	
			}
		}		
		#endregion Nested Types
		#region Private Methods
		private void Init() {
			// Skips the parent itself and any point already linked to it as a child.
			foreach(SeriesPoint point in parentPoint.Series.Points)
				if(point.SeriesPointID != parentPoint.SeriesPointID && parentPoint.Relations.GetByChildSeriesPoint(point) == null)
					listViewPoints.Items.Add(new SeriesPointItem(point));
		}
		private void InitListViewColumns(ListView listView) {
			Series series = parentPoint.Series;
			// This is only a starting width; AlignListView overwrites it.
			int listColumnWidth = 10;
			listView.Columns.Add(ChartLocalizer.GetString(ChartStringId.ArgumentMember), listColumnWidth, HorizontalAlignment.Left);
			for(int i = 0; i < series.View.PointDimension; i++)
				listView.Columns.Add(series.View.GetValueCaption(i), listColumnWidth, HorizontalAlignment.Left);
		}
		private void AlignListView(ListView listView) {
			const int LVM_SETCOLUMNWIDTH = 0x101E;
  
			// With no columns there is nothing to size, and a single column simply takes the full
			// list width.
			if(listView.Columns.Count == 0)
				return;
			if(listView.Columns.Count == 1) {
				listView.Columns[0].Width = listView.Width;
				return;
			}
			

			// The lParam of -2 auto-sizes the first column to fit both its header and its
			// contents. The remaining client width is then split evenly among the other columns.
			NativeUtils.SendMessage(listView.Handle, LVM_SETCOLUMNWIDTH, 0, -2);
			int modifiedWidth = listView.Columns[0].Width;
			// Flooring keeps the middle columns from taking more than the space left after the
			// first column.
			int autoWidth = (int)Math.Floor((double)(listView.ClientSize.Width - listView.Columns[0].Width) / (listView.Columns.Count - 1));
			for(int i = 1; i < listView.Columns.Count - 1; i++) {
				listView.Columns[i].Width = autoWidth;
				modifiedWidth += autoWidth;
			}
			// The last column takes whatever is left, so rounding never leaves a gap. With a width
			// of 401, a first column of 100 and three more columns: 301/3 floors to 100, the
			// middle columns get 100 each, and the last gets 101.
			listView.Columns[listView.Columns.Count - 1].Width = listView.ClientSize.Width - modifiedWidth;
		}
		#endregion Private Methods
		#region Events Handling
		private void PointsListForm_Resize(object sender, System.EventArgs e) {
			// Brackets the column width changes so the list repaints once.
			listViewPoints.BeginUpdate();
			AlignListView(listViewPoints);
			listViewPoints.EndUpdate();
		}
		private void listViewPoints_DoubleClick(object sender, System.EventArgs e) {
			// A double-click with nothing selected does nothing, so this path never closes with an
			// empty selection.
			if(listViewPoints.SelectedItems.Count > 0) {
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		private void listViewPoints_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// KeyData includes modifier keys, so only a bare Enter matches and Shift+Enter or
			// Ctrl+Enter is ignored.
			if(e.KeyData == Keys.Return && listViewPoints.SelectedItems.Count > 0) {
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		#endregion Events Handling
		#region Public Methods
		/// <summary>
		/// The cast in the loop holds because Init adds only SeriesPointItem rows. When nothing is
		/// selected, the result is an empty array.
		/// </summary>
		public SeriesPoint[] GetSelectedPoints() {
			ArrayList arr = new ArrayList();
			foreach(SeriesPointItem item in listViewPoints.SelectedItems)
				arr.Add(item.Point);
			return (SeriesPoint[])arr.ToArray(typeof(SeriesPoint));
		}
		#endregion Public Methods
		private void UpdateControls() {
			simpleButtonOk.Enabled = listViewPoints.Items.Count > 0;
			// Preselects the first point so OK returns at least one point. OK stays disabled when
			// nothing can be linked.
			if(listViewPoints.Items.Count > 0)
				listViewPoints.Items[0].Selected = true;
		}
	}	
}
