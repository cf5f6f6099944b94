/*
 * Exposes the built-in chart palettes as static read-only fields, each taken from the Palette of
 * the same-named type in the appearances namespace. The private constructor keeps the class from
 * being instantiated.
 */
using DevExpress.XtraCharts.Native.Appearances;

namespace DevExpress.XtraCharts {
	public sealed class Palettes {
		Palettes() { }

		public static readonly Palette NatureColors = Native.Appearances.NatureColors.Palette;
		public static readonly Palette PastelKit = Native.Appearances.PastelKit.Palette;
		public static readonly Palette InAFog = Native.Appearances.InAFog.Palette;
		public static readonly Palette TerracottaPie = Native.Appearances.TerracottaPie.Palette;
		public static readonly Palette NorthernLights = Native.Appearances.NorthernLights.Palette;
		public static readonly Palette Chameleon = Native.Appearances.Chameleon.Palette;
		public static readonly Palette TheTrees = Native.Appearances.TheTrees.Palette;
	}
}
