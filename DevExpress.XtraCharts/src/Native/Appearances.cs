/*
 * Loads a fixed set of named chart appearances from XML resources embedded in this assembly, once,
 * when the class is first used. The static constructor creates every RootAppearance object first
 * and then fills each one through CreateAppearance, which opens the matching manifest resource and
 * has the object read itself from it.
 */
using System.IO;
using System.Reflection;

namespace DevExpress.XtraCharts.Native {
	public sealed class Appearances {
		const string resourcePrefix = "DevExpress.XtraCharts.Appearance.Data.";
		public static readonly RootAppearance NatureColors;
		public static readonly RootAppearance PastelKit;
		public static readonly RootAppearance InAFog;
		public static readonly RootAppearance TerracottaPie;
		public static readonly RootAppearance NorthernLights;
		public static readonly RootAppearance Chameleon;
		public static readonly RootAppearance TheTrees;
		public static readonly RootAppearance Light;
		public static readonly RootAppearance Gray;
		public static readonly RootAppearance Dark;
		public static readonly RootAppearance DarkFlat;
		public static readonly RootAppearance Default;
		static Appearances() {
			NatureColors = new RootAppearance();
			PastelKit = new RootAppearance();
			InAFog = new RootAppearance();
			TerracottaPie = new RootAppearance();
			NorthernLights = new RootAppearance();
			Chameleon = new RootAppearance();
			TheTrees = new RootAppearance();
			Light = new RootAppearance();
			Gray = new RootAppearance();
			Dark = new RootAppearance();
			DarkFlat = new RootAppearance();
			// Default refers to the same object as NatureColors, so a change made through one is
			// seen through the other.
			Default = NatureColors;
			CreateAppearance(NatureColors, "NatureColors.xml");
			CreateAppearance(PastelKit, "PastelKit.xml");
			CreateAppearance(InAFog, "InAFog.xml");
			CreateAppearance(TerracottaPie, "TerracottaPie.xml");
			CreateAppearance(NorthernLights, "NorthernLights.xml");
			CreateAppearance(Chameleon, "Chameleon.xml");
			CreateAppearance(TheTrees, "TheTrees.xml");
			CreateAppearance(Light, "Light.xml");
			CreateAppearance(Gray, "Gray.xml");
			CreateAppearance(Dark, "Dark.xml");
			CreateAppearance(DarkFlat, "DarkFlat.xml");
		}
		static void CreateAppearance(RootAppearance appearance, string resourceName) {
			// The full resource name is the prefix plus the file name, e.g.
			// "DevExpress.XtraCharts.Appearance.Data." + "Gray.xml"; if no such resource exists
			// the stream is null and the StreamReader constructor throws, which fails the static
			// constructor.
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcePrefix + resourceName);
			TextReader input = new StreamReader(stream);
			try {
			appearance.ReadFromXml(input);
			} finally {
				input.Close();
			}
		}
		/// <summary>
		/// Private constructor: the class only exposes its static members and cannot be
		/// instantiated from outside.
		/// </summary>
		Appearances() {
		}
	}
}
