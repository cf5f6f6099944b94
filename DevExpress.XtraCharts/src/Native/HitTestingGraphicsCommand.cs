/*
 * Command that, when executed on either back end, registers its hit-test object, an optional extra
 * object and its bounds with a controller. The bounds are either a rectangle or a region. The
 * rectangle constructors leave the region null, the region constructors store Rectangle.Empty, and
 * a null region is what selects the rectangle form at registration. The command owns its region
 * and disposes it in DisposeInternal.
 */
using System.Drawing;
namespace DevExpress.XtraCharts.Native {
	public class HitTestingGraphicsCommand : GraphicsCommand {
		HitTestController hitTestController;
		IHitTest hitTest;
		object additionalObject;
		Rectangle boundRectangle;
		Region boundRegion;
		internal HitTestController HitTestController { get { return hitTestController; } }
		public IHitTest HitTest { get { return hitTest; } }
		public Rectangle BoundRectangle { get { return boundRectangle; } }
		public Region BoundRegion { get { return boundRegion; } }
		public HitTestingGraphicsCommand(HitTestController hitTestController, IHitTest hitTest, Rectangle boundRectangle)
			: this(hitTestController, hitTest, boundRectangle, null) {
		}
		public HitTestingGraphicsCommand(HitTestController hitTestController, IHitTest hitTest, Region boundRegion)
			: this(hitTestController, hitTest, boundRegion, null) {
		}
		public HitTestingGraphicsCommand(HitTestController hitTestController, IHitTest hitTest, Rectangle boundRectangle, object additionalObject) {
			Initialize(hitTestController, hitTest, boundRectangle, null, additionalObject);
		}
		public HitTestingGraphicsCommand(HitTestController hitTestController, IHitTest hitTest, Region boundRegion, object additionalObject) {
			Initialize(hitTestController, hitTest, Rectangle.Empty, boundRegion, additionalObject);
		}
		private void Initialize(HitTestController hitTestController, IHitTest hitTest, Rectangle boundRectangle, Region boundRegion, object additionalObject) {
			this.hitTestController = hitTestController;
			this.hitTest = hitTest;
			this.boundRectangle = boundRectangle;
			this.boundRegion = boundRegion;
			this.additionalObject = additionalObject;
		}
		/// <summary>
		/// Does nothing when the controller or hit-test object is null. Each registration gets its
		/// own clone of the region, so disposing this command's region leaves the registered copy
		/// intact. Executing the command twice registers it twice.
		/// </summary>
		internal void Execute() {
			if(hitTestController == null || hitTest == null)
				return;
			if(boundRegion == null)
				hitTestController.Register(new HitTestParams(hitTest, additionalObject, boundRectangle));
			else
				hitTestController.Register(new HitTestParams(hitTest, additionalObject, BoundRegion.Clone()));
		}
		protected override void ExecuteInternal(Graphics gr) {
			Execute();
		}
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			Execute();
		}
		protected override void DisposeInternal() {
			if(boundRegion != null) {
				boundRegion.Dispose();
				boundRegion = null;
			}
		}
	}
}
