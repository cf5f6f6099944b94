/*
 * Command that configures OpenGL fixed-function lighting and material from four stored values,
 * then turns lighting off again in its after-execute step. GDI+ execution and the OpenGL
 * before-execute step do nothing.
 */
using System.Drawing;
using DevExpress.XtraCharts.GLGraphics;
namespace DevExpress.XtraCharts.Native {
	public class LightingGraphicsCommand : GraphicsCommand {
		Color ambientColor;
		Color materialSpecularColor;
		Color materialEmissionColor;
		float materialShininess;
		public LightingGraphicsCommand(Color ambientColor, Color materialSpecularColor, Color materialEmissionColor, float materialShininess) {
			this.ambientColor = ambientColor;
			this.materialSpecularColor = materialSpecularColor;
			this.materialEmissionColor = materialEmissionColor;
			this.materialShininess = materialShininess;
		}
		protected override void ExecuteInternal(Graphics gr) {
		}
		protected override void BeforeExecute(OpenGLGraphics gr) {
		}
		/// <summary>
		/// Turns off only the three states that ExecuteInternal enabled. The light model, material
		/// values and blend function stay as set.
		/// </summary>
		protected override void AfterExecute(OpenGLGraphics gr) {
			GL.Disable(DevExpress.XtraCharts.GLGraphics.Enum.Lighting);
			GL.Disable(DevExpress.XtraCharts.GLGraphics.Enum.Color_Material);
			GL.Disable(DevExpress.XtraCharts.GLGraphics.Enum.Normalize);
		}
		/// <summary>
		/// Sets two-sided lighting and the global ambient color, and makes the current color drive
		/// ambient and diffuse on both faces. Specular, emission and shininess are fixed for both
		/// faces. Normals are rescaled to unit length before lighting is enabled. One four-float
		/// buffer is refilled for each color, which works because each GL call reads its values
		/// before the next fill.
		/// </summary>
		protected override void ExecuteInternal(OpenGLGraphics gr) {
			float[] colorArr = new float[4];
			GL.LightModeli(DevExpress.XtraCharts.GLGraphics.Enum.Light_Model_Two_Side, 1);
			OpenGLGraphics.CalculateColorComponents(ambientColor, colorArr);
			GL.LightModelfv(DevExpress.XtraCharts.GLGraphics.Enum.Light_Model_Ambient, colorArr);
			GL.ColorMaterial(DevExpress.XtraCharts.GLGraphics.Enum.Front_And_Back, DevExpress.XtraCharts.GLGraphics.Enum.Ambient_And_Diffuse);
			OpenGLGraphics.CalculateColorComponents(materialSpecularColor, colorArr);
			GL.Materialfv(DevExpress.XtraCharts.GLGraphics.Enum.Front_And_Back, DevExpress.XtraCharts.GLGraphics.Enum.Specular, colorArr);
			OpenGLGraphics.CalculateColorComponents(materialEmissionColor, colorArr);
			GL.Materialfv(DevExpress.XtraCharts.GLGraphics.Enum.Front_And_Back, DevExpress.XtraCharts.GLGraphics.Enum.Emission, colorArr);
			GL.Materialf(DevExpress.XtraCharts.GLGraphics.Enum.Front_And_Back, DevExpress.XtraCharts.GLGraphics.Enum.Shininess, materialShininess);
			// Only the blend factors are set here; blending itself is not enabled by this command.
			GL.BlendFunc(DevExpress.XtraCharts.GLGraphics.Enum.Src_Alpha, DevExpress.XtraCharts.GLGraphics.Enum.One_Minus_Src_Alpha);
			GL.Enable(DevExpress.XtraCharts.GLGraphics.Enum.Normalize);
			GL.Enable(DevExpress.XtraCharts.GLGraphics.Enum.Lighting);
			GL.Enable(DevExpress.XtraCharts.GLGraphics.Enum.Color_Material);
		}
	}
}
