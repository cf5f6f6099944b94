/*
 * Wizard page for choosing a chart's appearance: a combo box lists every appearance held in the
 * chart's appearance repository, and a panel hosts the wizard form's shared design control.
 * InitializeChart must run first, because it takes the chart, the repository and the design
 * control from the form and then fills the combo box. Changing the combo selection writes the
 * chosen appearance's name to the chart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Design;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
namespace DevExpress.XtraCharts.Design {
	internal class ChartAppearanceControl : ChartWizardControl {
		private ComboBoxEdit cbCategory;
		private PanelControl panelControl1;
		private Chart chart = null;
		private Chart originalChartObj = null;
		private ChartDesignControl designControl;
		private AppearanceRepository appearanceRepository = null;
		private System.ComponentModel.Container components = null;

		public ChartAppearanceControl() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			// The design control comes from the wizard form, so it is removed first; otherwise
			// disposing this control would also dispose that shared child.
			if (chart != null) {
				panelControl1.Controls.Remove(designControl);
				chart = null;
			}
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent(){
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartAppearanceControl));
			this.cbCategory = new DevExpress.XtraEditors.ComboBoxEdit();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.cbCategory.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// cbCategory
			// 
			this.cbCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbCategory.Anchor")));
			this.cbCategory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbCategory.BackgroundImage")));
			this.cbCategory.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbCategory.Dock")));
			this.cbCategory.EditValue = resources.GetString("cbCategory.EditValue");
			this.cbCategory.Enabled = ((bool)(resources.GetObject("cbCategory.Enabled")));
			this.cbCategory.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbCategory.ImeMode")));
			this.cbCategory.Location = ((System.Drawing.Point)(resources.GetObject("cbCategory.Location")));
			this.cbCategory.Name = "cbCategory";
			this.cbCategory.Properties.AccessibleDescription = ((string)(resources.GetObject("cbCategory.Properties.AccessibleDescription")));
			this.cbCategory.Properties.AccessibleName = ((string)(resources.GetObject("cbCategory.Properties.AccessibleName")));
			this.cbCategory.Properties.AutoHeight = ((bool)(resources.GetObject("cbCategory.Properties.AutoHeight")));
			this.cbCategory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cbCategory.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("cbCategory.Properties.Mask.AutoComplete")));
			this.cbCategory.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("cbCategory.Properties.Mask.BeepOnError")));
			this.cbCategory.Properties.Mask.EditMask = resources.GetString("cbCategory.Properties.Mask.EditMask");
			this.cbCategory.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("cbCategory.Properties.Mask.IgnoreMaskBlank")));
			this.cbCategory.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("cbCategory.Properties.Mask.MaskType")));
			this.cbCategory.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("cbCategory.Properties.Mask.PlaceHolder")));
			this.cbCategory.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("cbCategory.Properties.Mask.SaveLiteral")));
			this.cbCategory.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("cbCategory.Properties.Mask.ShowPlaceHolders")));
			this.cbCategory.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("cbCategory.Properties.Mask.UseMaskAsDisplayFormat")));
			this.cbCategory.Properties.NullText = resources.GetString("cbCategory.Properties.NullText");
			this.cbCategory.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.cbCategory.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbCategory.RightToLeft")));
			this.cbCategory.Size = ((System.Drawing.Size)(resources.GetObject("cbCategory.Size")));
			this.cbCategory.TabIndex = ((int)(resources.GetObject("cbCategory.TabIndex")));
			this.cbCategory.ToolTip = resources.GetString("cbCategory.ToolTip");
			this.cbCategory.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("cbCategory.ToolTipIconType")));
			this.cbCategory.ToolTipTitle = resources.GetString("cbCategory.ToolTipTitle");
			this.cbCategory.Visible = ((bool)(resources.GetObject("cbCategory.Visible")));
			this.cbCategory.SelectedValueChanged += new System.EventHandler(this.cbCategory_SelectedValueChanged);
			// 
			// panelControl1
			// 
			this.panelControl1.AccessibleDescription = ((string)(resources.GetObject("panelControl1.AccessibleDescription")));
			this.panelControl1.AccessibleName = ((string)(resources.GetObject("panelControl1.AccessibleName")));
			this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelControl1.Anchor")));
			this.panelControl1.AutoScroll = ((bool)(resources.GetObject("panelControl1.AutoScroll")));
			this.panelControl1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelControl1.AutoScrollMargin")));
			this.panelControl1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelControl1.AutoScrollMinSize")));
			this.panelControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelControl1.BackgroundImage")));
			this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelControl1.Dock")));
			this.panelControl1.Enabled = ((bool)(resources.GetObject("panelControl1.Enabled")));
			this.panelControl1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelControl1.ImeMode")));
			this.panelControl1.Location = ((System.Drawing.Point)(resources.GetObject("panelControl1.Location")));
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelControl1.RightToLeft")));
			this.panelControl1.Size = ((System.Drawing.Size)(resources.GetObject("panelControl1.Size")));
			this.panelControl1.TabIndex = ((int)(resources.GetObject("panelControl1.TabIndex")));
			this.panelControl1.Text = resources.GetString("panelControl1.Text");
			this.panelControl1.Visible = ((bool)(resources.GetObject("panelControl1.Visible")));
			// 
			// ChartAppearanceControl
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
			this.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.panelControl1, this.cbCategory});
			this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.LookAndFeel.UseWindowsXPTheme = false;
			this.Name = "ChartAppearanceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
			this.Visible = ((bool)(resources.GetObject("$this.Visible")));
			((System.ComponentModel.ISupportInitialize)(this.cbCategory.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Each item is the RootAppearance itself, not its name, which is why the selection handler
		/// casts SelectedItem back to RootAppearance.
		/// </summary>
		private void FillCombobox() {
			string[] names = appearanceRepository.Names;
			foreach(string name in names)
				cbCategory.Properties.Items.Add(appearanceRepository[name]);

			// Preselects the appearance the chart is using now.
			cbCategory.SelectedItem = chart.ActualAppearance;
		}
		public override void InitializeChart(ChartWizardForm form){
			chart = form.Chart;
			designControl = form.DesignControl;
			originalChartObj = form.OriginalChart;
			appearanceRepository = chart.AppearanceRepository;

			panelControl1.Controls.Add(designControl);
			designControl.Dock = DockStyle.Fill;
			designControl.Visible = true;
			FillCombobox();
		}

		private void cbCategory_SelectedValueChanged(object sender, System.EventArgs e){
			chart.AppearanceName = ((RootAppearance)cbCategory.SelectedItem).Name;
		}
	}
}
