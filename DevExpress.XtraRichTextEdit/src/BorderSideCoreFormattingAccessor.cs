/*
 * Reads and writes one border side's line style, width and color. Each getter takes the value from
 * this level's BorderSideFormatting when that property's Use flag is set; otherwise it asks
 * ParentAccessor, so a lookup climbs parent levels until one has the flag set. Setters write only
 * when the matching ShouldAssign method accepts the value, and they wrap the write in OnChanging
 * and OnChanged, which are empty hooks here for subclasses to override.
 */
using System.Drawing;
namespace DevExpress.XtraRichTextEdit {
	public abstract class BorderSideCoreFormattingAccessor {
		#region Abstracts
		protected abstract BorderSideFormatting BorderSideFormatting { get; }
		protected abstract BorderSideCoreFormattingAccessor ParentAccessor { get; }
		#endregion
		#region Properties
		public virtual BorderLineStyle LineStyle {
			get { return BorderSideFormatting.FormattingOptions.UseLineStyle ? BorderSideFormatting.GetLineStyle() : ParentAccessor.LineStyle; }
			set {
				// A rejected value leaves the formatting unchanged and calls neither hook.
				if (BorderSideFormatting.ShouldAssignLineStyle(value)) {
					OnChanging();
					BorderSideFormatting.SetLineStyleCore(value);
					OnChanged();
				}
			}
		}
		public virtual int LineWidth {
			get { return BorderSideFormatting.FormattingOptions.UseLineWidth ? BorderSideFormatting.GetLineWidth() : ParentAccessor.LineWidth; }
			set {
				if (BorderSideFormatting.ShouldAssignLineWidth(value)) {
					OnChanging();
					BorderSideFormatting.SetLineWidthCore(value);
					OnChanged();
				}
			}
		}
		public virtual Color Color {
			get { return BorderSideFormatting.FormattingOptions.UseColor ? BorderSideFormatting.GetColor() : ParentAccessor.Color; }
			set {
				if (BorderSideFormatting.ShouldAssignColor(value)) {
					OnChanging();
					BorderSideFormatting.SetColorCore(value);
					OnChanged();
				}
			}
		}
		#endregion
		protected virtual void OnChanging() {
		}
		protected virtual void OnChanged() {
		}
	}
}
