/*
 * Container command that disposes the given object, if not null, in its GDI+ after-execute step
 * only.
 */
using System;
namespace DevExpress.XtraCharts.Native {
	public class DisposeGraphicsCommand : ContainerGraphicsCommand {
		IDisposable disposable;
		public DisposeGraphicsCommand(IDisposable disposable) {
			this.disposable = disposable;
		}
		protected override void AfterExecute(System.Drawing.Graphics gr) {
			if(disposable != null)
				disposable.Dispose();
		}
	}
}
