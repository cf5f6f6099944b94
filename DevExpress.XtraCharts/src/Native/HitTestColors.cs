/*
 * Finds which chart elements lie under a point, and chooses how hot or selected elements are
 * colored. HitTestController collects HitTestParams entries, clears them in BeforeDrawing and
 * searches them from newest to oldest. Each entry pairs an IHitTest object with a rectangle or
 * region and an optional extra object. HitTestState holds the hot and selected flags and maps them
 * to HitTestColors. Registering and clearing are skipped while the chart reports a 3D diagram.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace DevExpress.XtraCharts.Native {
	public class HitTestColors {
		public static Color Selected { get { return Color.FromArgb(227, 66, 30); } }
		public static Color Hot { get { return Color.FromArgb(23, 135, 238); } }
		public static Color SelectHatch { get { return Color.FromArgb(110, 255, 255, 255); } }
		public static Color HotHatch { get { return Color.FromArgb(50, 255, 255, 255); } }
		public static Color SelectHatchLight { get { return Color.FromArgb(120, 255, 255, 255); } }
		public static Color HotHatchLight { get { return Color.FromArgb(90, 255, 255, 255); } }
		/// <summary>
		/// Blends c1 over c2 by c1's alpha and returns an opaque color, ignoring c2's alpha. For
		/// example, c1 = (128, 200, 0, 0) over c2 = (255, 0, 0, 100) gives alpha ≈ 0.502, so R =
		/// 100 and B = 49, because each channel is truncated.
		/// </summary>
		public static Color MixColors(Color c1, Color c2) {
			double alpha = (double)c1.A / 255;
			int R = (int)(alpha * c1.R + (1 - alpha) * c2.R);
			int G = (int)(alpha * c1.G + (1 - alpha) * c2.G);
			int B = (int)(alpha * c1.B + (1 - alpha) * c2.B);
			return Color.FromArgb(R, G, B);
		}
	}
	/// <summary>
	/// A non-null region takes priority over bounds. After Dispose the region is null, so HitTest
	/// falls back to bounds, which is Rectangle.Empty for the region constructor.
	/// </summary>
	public class HitTestParams : IDisposable {
		IHitTest obj;
		object additionalObj;
		Rectangle bounds;
		Region region;
		public IHitTest Object { get { return obj; } }
		public object AdditionalObj { get { return additionalObj; } }
		public Rectangle Bounds { get { return bounds; } }
		public Region Region { get { return region; } }
		#region IDisposable implementation
		public void Dispose() {
			if (region != null) {
				region.Dispose();
				region = null;
			}
		}
		#endregion
		public HitTestParams(IHitTest obj, object additionalObj, Rectangle bounds) {
			Initialize(obj, additionalObj, bounds, null);
		}
		public HitTestParams(IHitTest obj, object additionalObj, Region region) {
			Initialize(obj, additionalObj, Rectangle.Empty, region);
		}
		void Initialize(IHitTest obj, object additionalObj, Rectangle bounds, Region region) {
			this.obj = obj;
			this.additionalObj = additionalObj;
			this.bounds = bounds;
			this.region = region;
		}
		public bool HitTest(Point pt) {
			return region != null ? region.IsVisible(pt) : bounds.Contains(pt);
		}
	}
	public class HitTestController {
		/// <summary>
		/// Hit testing stays on when there is no chart, and turns off only when the chart reports a
		/// 3D diagram.
		/// </summary>
		bool Enabled { get { return chart == null || !chart.Is3DDiagram; } }
		Chart chart;
		ArrayList objs = new ArrayList();
		public IHitTest Selected {
			get {
				foreach (HitTestParams param in objs) 
					if (param.Object.State.Select) 
						return param.Object;
				return null;
			}
		}
		public IHitTest Hot {
			get {
				foreach (HitTestParams param in objs) 
					if (param.Object.State.Hot) 
						return param.Object;
				return null;
			}
		}
		public HitTestParams[] Items {
			get { return (HitTestParams[])objs.ToArray(typeof(HitTestParams)); }
		}
		
		public HitTestController(Chart chart) {
			this.chart = chart;
		}
		/// <summary>
		/// Disposes each entry's region before dropping it. In 3D this does nothing, so earlier
		/// entries are kept.
		/// </summary>
		public void Clear() {
			if (!Enabled) return;
			foreach (HitTestParams param in objs) 
				param.Dispose();
			objs.Clear();
		}
		public void BeforeDrawing() {
			Clear();
		}
		public void Register(HitTestParams prms) {
			if (!Enabled) return;
			objs.Add(prms);
		}
		/// <summary>
		/// Scans from the last registered entry backward and returns the first hit that carries
		/// ChartScrollParameters.
		/// </summary>
		public ChartScrollParameters FindScrollCommand(Point pt) {
			for (int i = objs.Count - 1; i >= 0; i--) {
				HitTestParams param = (HitTestParams)objs[i];
				if (param.HitTest(pt)) {
					ChartScrollParameters prm = param.AdditionalObj as ChartScrollParameters;
					if (prm != null)
						return prm;
				}
			}
			return null;
		}
		/// <summary>
		/// Collects every hit, newest first, and then removes the scroll-command entries that
		/// FindScrollCommand reports.
		/// </summary>
		public HitTestParams[] Find(Point pt) {
			ArrayList list = new ArrayList();
			for (int i = objs.Count - 1; i >= 0; i--) {
				HitTestParams param = (HitTestParams)objs[i];
				if (param.HitTest(pt)) 
					list.Add(param);
			}
			FilterScrollCommands(list);
			return (HitTestParams[])list.ToArray(typeof(HitTestParams));
		}
		/// <summary>
		/// The index advances only when nothing was removed, because RemoveAt shifts the next entry
		/// into the current slot.
		/// </summary>
		void FilterScrollCommands(ArrayList list) {
			int cnt = 0;
			while (cnt < list.Count)
				if (((HitTestParams)list[cnt]).AdditionalObj is ChartScrollParameters)
					list.RemoveAt(cnt);
				else
					cnt++;
		}
	}
	/// <summary>
	/// masterSelect, which DoSelect sets, overrides hot, so a just-selected object reads as Select
	/// even while hovered. Without it, hot hides a plain select: select and hot both true give Hot.
	/// </summary>
	public class HitTestState {
		bool hot = false;
		bool select = false;
		bool masterSelect = false;
		public bool Hot { get { return hot && !masterSelect; } }
		public bool Select { get { return (select && !hot) || masterSelect; } }
		public bool Normal { get { return !Hot && !Select; } }
		public Color ActualColor { 
			get {
				if (Hot) return HitTestColors.Hot;
				if (Select) return HitTestColors.Selected; 
				return Color.Empty;					
			}
		}
		public Color HatchColor { 
			get {
				if (Hot) return HitTestColors.HotHatch;
				if (Select) return HitTestColors.SelectHatch; 
				return Color.Transparent;					
			}
		}
		public Color HatchColorLight { 
			get {
				if (Hot) return HitTestColors.HotHatchLight;
				if (Select) return HitTestColors.SelectHatchLight; 
				return Color.Transparent;					
			}
		}
		public HatchStyle HatchStyle { get { return HatchStyle.WideUpwardDiagonal; } } 
		public void DoEnter() {
			hot = true;
		}
		/// <summary>
		/// Keeps select, so a previously selected object goes back to Select.
		/// </summary>
		public void DoLeave() {
			hot = false;
			masterSelect = false;
		}
		public void DoSelect() {
			select = true;
			masterSelect = true;
		}
		public void UndoSelect(bool clearHot) {
			if (clearHot) hot = false;
			select = false;
			masterSelect = false;
		}
	}
}
