/*
 * Draws chart solids with immediate-mode OpenGL calls and computes the two transform matrices for
 * a tree of graphics commands. The disk, cylinder and facet routines split a sweep into one slice
 * per whole degree (GetSlicesCount). When given a texture generator, they color each vertex from a
 * 256-entry RGBA gradient table built by Create1DTexture and indexed through SetColor.
 * CalculateMatrices starts a model-view and a projection GLMatrix at identity and walks the same
 * command tree through each. Each matrix applies only its own command kinds, multiplying on the
 * right in tree order and returning column-major arrays.
 */
using System;
using System.Drawing;
namespace DevExpress.XtraCharts.GLGraphics {
	public class GLHelper {
		public const int MinTexCoord = 0;
		public const int MidTexCoord = 127;
		public const int MaxTexCoord = 255;
		/// <summary>
		/// Clamps to 0..1 and scales to an index in 0..255. Convert.ToInt32 rounds half to even, so
		/// 0.5 gives 127.5 and then 128, and 1.2 is clamped to 255.
		/// </summary>
		public static int ConvertTexCoord(float texCoord) {
			if(texCoord < 0)
				return MinTexCoord;
			else 
				if(texCoord > 1)
					return MaxTexCoord;
				else
					return Convert.ToInt32(texCoord * (float)255);
		}
		/// <summary>
		/// Linear gradient of MaxTexCoord + 1 = 256 entries, four floats each (1024 in all), laid
		/// out r,g,b,a. Entry 0 is color and entry 255 reaches color2, apart from float rounding,
		/// because each channel steps by (c2 - c1) / 255.
		/// </summary>
		public static float[] Create1DTexture(Color color, Color color2) {
			float r1, g1, b1, a1;
			Native.OpenGLGraphics.CalculateColorComponents(color, out r1, out g1, out b1, out a1);
			float r2, g2, b2, a2;
			Native.OpenGLGraphics.CalculateColorComponents(color2, out r2, out g2, out b2, out a2);
			int count = MaxTexCoord;
			float rd = (r2 - r1) / count;
			float gd = (g2 - g1) / count;
			float bd = (b2 - b1) / count;
			float ad = (a2 - a1) / count;
			float[] res = new float[(count + 1) * 4];
			for(int i = 0, j = 0; i <= count; i++) {
				res[j++] = r1 + rd * i;
				res[j++] = g1 + gd * i;
				res[j++] = b1 + bd * i;
				res[j++] = a1 + ad * i;
			}
			return res;
		}
		/// <summary>
		/// One slice per degree: the sweep is rounded half to even and made positive, so -90.4
		/// gives 90 and 2.5 gives 2. A sweep below 0.5 gives 0 slices, and the drawing loops then
		/// emit nothing.
		/// </summary>
		public static int GetSlicesCount(double sweepAngle) {
			int res = (int)Math.Round(sweepAngle);
			return res < 0 ? -res : res;
		}
		/// <summary>
		/// Line strip of 21 points in the YZ plane at x = position. Each step is sweep * PI / 3600,
		/// which is one twentieth of the sweep in radians, taken in the negative direction. For
		/// sweep 90 the points run from (position, radius, 0) to (position, 0, -radius) in 4.5
		/// degree steps. Each normal points outward along the radius.
		/// </summary>
		public static void Arc(float position, float radius, float sweepAngle) {
			float angleTo = -(float)(sweepAngle * Math.PI) / 3600;
			GL.Begin(PrimitiveType.LineStrip);
			for(int i = 0; i <= 20; i++) {
				double r = i * angleTo;
				float y = (float)Math.Sin(r);
				float z = (float)Math.Cos(r);
				GL.Normal3d(0, z, y);
				GL.Vertex3d(position, z * radius, y * radius);
			}
			GL.End();
		}
		public delegate void DrawingFunction();
		/// <summary>
		/// Maps a vertex position to an index into a gradient table. SetColor multiplies the index
		/// by 4, so it must stay within the table, which means 0..255 for one built by
		/// Create1DTexture.
		/// </summary>
		public delegate int Gen1DTextureCoord(double x, double y, double z);
		public static void PartialDisk(float radius, float startAngle, float sweepAngle) {
			PartialDisk(radius, startAngle, sweepAngle, null, null);
		}
		/// <summary>
		/// Triangle fan around the origin in the z = 0 plane, with one triangle per slice and a
		/// single +z normal. deltaAngle keeps the sign of sweepAngle, so a negative sweep turns
		/// clockwise from startAngle. For example, start 0, sweep 90 and radius 1 gives 90
		/// triangles, the first (0,0), (1,0), (cos 1°, sin 1°). The color is set before each vertex
		/// only when a generator is given, and the texture is read only then.
		/// </summary>
		public static void PartialDisk(float radius, float startAngle, float sweepAngle, float[] texture, Gen1DTextureCoord textureGenerator) {
			float delta = (float)(startAngle * Math.PI / 180.0);
			int slices = GetSlicesCount(sweepAngle);
			float deltaAngle = (float)(sweepAngle * Math.PI / slices / 180);
			GL.Normal3d(0, 0, 1);
			GL.Begin(DevExpress.XtraCharts.GLGraphics.PrimitiveType.Triangles);
			for(int i = 0, j = 1; i < slices; i++, j++) {
				double r = i * deltaAngle + delta;
				double x1 = Math.Cos(r) * (double)radius;
				double y1 = Math.Sin(r) * (double)radius;
				r = j * deltaAngle + delta;
				double x2 = Math.Cos(r) * (double)radius;
				double y2 = Math.Sin(r) * (double)radius;
				if(textureGenerator != null)
					SetColor(texture, textureGenerator(0, 0, 0));
				GL.Vertex3d(0, 0, 0);
				if(textureGenerator != null)
					SetColor(texture, textureGenerator(x1, y1, 0));
				GL.Vertex3d(x1, y1, 0);
				if(textureGenerator != null)
					SetColor(texture, textureGenerator(x2, y2, 0));
				GL.Vertex3d(x2, y2, 0);
			}
			GL.End();
		}
		public static void PartialCylinder(float height, float radius, float startAngle, float sweepAngle) {
			PartialCylinder(height, radius, startAngle, sweepAngle, null, null);
		}
		/// <summary>
		/// Side wall of a cylinder sector from z = 0 to z = height, drawn as one quad per slice
		/// with its own Begin/End. The vertices run top, bottom, bottom, top. Each edge gets its
		/// own radial normal, so shading varies smoothly around the wall, and its color is sampled
		/// from the generator at that edge's z = 0 point.
		/// </summary>
		public static void PartialCylinder(float height, float radius, float startAngle, float sweepAngle, float[] texture, Gen1DTextureCoord textureGenerator) {
			float delta = (float)(startAngle * Math.PI / 180.0);
			int slices = GetSlicesCount(sweepAngle);
			float deltaAngle = (float)(sweepAngle * Math.PI / slices / 180);
			for(int i = 0, j = 1; i < slices; i++, j++) {
				double r = i * deltaAngle + delta;
				float cos1 = (float)Math.Cos(r);
				float sin1 = (float)Math.Sin(r);
				r = j * deltaAngle + delta;
				float cos2 = (float)Math.Cos(r);
				float sin2 = (float)Math.Sin(r);
				// Unit radial normals, built from the angle values before they are scaled by
				// radius.
				Native.DiagramPoint n1 = new Native.DiagramPoint(cos1, sin1, 0f);
				Native.DiagramPoint n2 = new Native.DiagramPoint(cos2, sin2, 0f);
				cos1 *= radius;
				sin1 *= radius;
				cos2 *= radius;
				sin2 *= radius;
				GL.Begin(DevExpress.XtraCharts.GLGraphics.PrimitiveType.Quads);
				if(textureGenerator != null)
					SetColor(texture, textureGenerator(cos1, sin1, 0));
				GL.Normal3d(n1.X, n1.Y, n1.Z);
				GL.Vertex3d(cos1, sin1, height);
				GL.Vertex3d(cos1, sin1, 0);
				if(textureGenerator != null)
					SetColor(texture, textureGenerator(cos2, sin2, 0));
				GL.Normal3d(n2.X, n2.Y, n2.Z);
				GL.Vertex3d(cos2, sin2, 0);
				GL.Vertex3d(cos2, sin2, height);
				GL.End();
			}
		}
		public static void PartialFacet(float height, float radius1, float radius2, float startAngle, float sweepAngle) {
			PartialFacet(height, radius1, radius2, startAngle, sweepAngle, null, null);
		}
		/// <summary>
		/// Side of a cone sector with radius1 at z = 0 and radius2 at z = height. Each slice is a
		/// flat quad whose single normal comes from three of its corners, so the shading is
		/// faceted, not smooth. The corner order matches PartialCylinder.
		/// </summary>
		public static void PartialFacet(float height, float radius1, float radius2, float startAngle, float sweepAngle, float[] texture, Gen1DTextureCoord textureGenerator) {
			float delta = (float)(startAngle * Math.PI / 180.0);
			int slices = GetSlicesCount(sweepAngle);
			float deltaAngle = (float)(sweepAngle * Math.PI / slices / 180);
			for(int i = 0, j = 1; i < slices; i++, j++) {
				double r = i * deltaAngle + delta;
				float cos1 = (float)Math.Cos(r);
				float sin1 = (float)Math.Sin(r);
				r = j * deltaAngle + delta;
				float cos2 = (float)Math.Cos(r);
				float sin2 = (float)Math.Sin(r);
				Native.DiagramPoint n1 = new Native.DiagramPoint(cos1, sin1, 0f);
				Native.DiagramPoint n2 = new Native.DiagramPoint(cos2, sin2, 0f);
				Native.DiagramPoint p11 = new Native.DiagramPoint(cos1 * radius2, sin1 * radius2, height);
				Native.DiagramPoint p12 = new Native.DiagramPoint(cos1 * radius1, sin1 * radius1, 0);
				Native.DiagramPoint p21 = new Native.DiagramPoint(cos2 * radius1, sin2 * radius1, 0);
				Native.DiagramPoint p22 = new Native.DiagramPoint(cos2 * radius2, sin2 * radius2, height);
				Native.DiagramPoint norm = Native.DiagramPoint.CalcNormal(p11, p12, p21);
				GL.Normal3d(norm.X, norm.Y, norm.Z);
				GL.Begin(DevExpress.XtraCharts.GLGraphics.PrimitiveType.Quads);
				if(textureGenerator != null)
					SetColor(texture, textureGenerator(p11.X, p11.Y, 0));
				GL.Vertex3d(p11.X, p11.Y, p11.Z);
				GL.Vertex3d(p12.X, p12.Y, p12.Z);
				if(textureGenerator != null)
					SetColor(texture, textureGenerator(p21.X, p21.Y, 0));
				GL.Vertex3d(p21.X, p21.Y, p21.Z);
				GL.Vertex3d(p22.X, p22.Y, p22.Z);
				GL.End();
			}
		}
		/// <summary>
		/// Sets the current GL color from table entry index. Entry 255 reads elements 1020..1023.
		/// </summary>
		public static void SetColor(float[] texture, int index) {
			GL.Color4f(texture[index * 4], texture[index * 4 + 1], texture[index * 4 + 2], texture[index * 4 + 3]);
		}
		/// <summary>
		/// 4x4 matrix of doubles in OpenGL's column-major layout, where element [col * 4 + row]
		/// holds the entry and elements 12..14 are the translation. matrixKind decides which
		/// commands the matrix reacts to: ModelView takes translate, rotate and free transforms,
		/// while Projection takes orthographic and frustum commands.
		/// </summary>
		private class GLMatrix {
			Native.TransformMatrix matrixKind;
			/// <summary>
			/// Outer product v·vᵀ of the rotation axis, filling the upper 3x3 and zeroing
			/// everything else, including [15].
			/// </summary>
			static GLMatrix CalculateVMultVt(Native.DiagramPoint p) {
				float[] arr = p.GetUniformVectorCoords();
				GLMatrix res = new GLMatrix(Native.TransformMatrix.ModelView);
				res.array[0] = arr[0] * arr[0];
				res.array[1] = arr[0] * arr[1];
				res.array[2] = arr[0] * arr[2];
				res.array[3] = 0.0f;
				res.array[4] = arr[1] * arr[0];
				res.array[5] = arr[1] * arr[1];
				res.array[6] = arr[1] * arr[2];
				res.array[7] = 0.0f;
				res.array[8] = arr[2] * arr[0];
				res.array[9] = arr[2] * arr[1];
				res.array[10] = arr[2] * arr[2];
				res.array[11] = 0.0f;
				res.array[12] = 0.0f;
				res.array[13] = 0.0f;
				res.array[14] = 0.0f;
				res.array[15] = 0.0f;
				return res;
			}
			public double[] Array { get { return array; } }
			double[] array = new double[16];
			/// <summary>
			/// Every new matrix is the identity, whatever its kind.
			/// </summary>
			public GLMatrix(Native.TransformMatrix matrixKind) {
				this.matrixKind = matrixKind;
				array[0] = 1.0;
				array[4] = 0.0;
				array[8] = 0.0;
				array[12] = 0.0;
				array[1] = 0.0;
				array[5] = 1.0;
				array[9] = 0.0;
				array[13] = 0.0;
				array[2] = 0.0;
				array[6] = 0.0;
				array[10] = 1.0;
				array[14] = 0.0;
				array[3] = 0.0;
				array[7] = 0.0;
				array[11] = 0.0;
				array[15] = 1.0;
			}
			/// <summary>
			/// Right-multiplies by a translation, as glTranslate does. Commands of other types fail
			/// the cast and are ignored.
			/// </summary>
			public void PerformTranslateCommand(Native.GraphicsCommand command) {
				if(matrixKind == Native.TransformMatrix.ModelView) {
					Native.TranslateGraphicsCommand tc = command as Native.TranslateGraphicsCommand;
					if(tc != null) {
						GLMatrix res = new GLMatrix(this.matrixKind);
						res.array[12] = tc.XTranslate;
						res.array[13] = tc.YTranslate;
						res.array[14] = tc.ZTranslate;
						GLMatrix temp = this * res;
						this.array = temp.array;
					}
				}
			}
			/// <summary>
			/// Rodrigues' formula: R = vvᵀ + cos θ (I − vvᵀ) + sin θ S, where S is the skew matrix
			/// of the normalized axis. Example: axis (0,0,1) at 90 degrees. vvᵀ has only [10] = 1,
			/// cos is 0, and sin·S puts 1 at [1] and -1 at [4], so x maps to y, counterclockwise as
			/// with glRotate.
			/// </summary>
			public void PerformRotateCommand(Native.GraphicsCommand command) {
				if(matrixKind == Native.TransformMatrix.ModelView) {
					Native.RotateGraphicsCommand rc = command as Native.RotateGraphicsCommand;
					if(rc != null) {
						Native.DiagramPoint p = rc.RotateVector;
						p.Normalize();
						double r = rc.Angle * Math.PI / 180.0;
						GLMatrix VMultVt = CalculateVMultVt(p);
						GLMatrix quasiSkew = new GLMatrix(this.matrixKind);
						quasiSkew.array[0] = 0;
						quasiSkew.array[1] = p.Z;
						quasiSkew.array[2] = -p.Y;
						quasiSkew.array[3] = 0;
						quasiSkew.array[4] = -p.Z;
						quasiSkew.array[5] = 0;
						quasiSkew.array[6] = p.X;
						quasiSkew.array[7] = 0;
						quasiSkew.array[8] = p.Y;
						quasiSkew.array[9] = -p.X;
						quasiSkew.array[10] = 0;
						quasiSkew.array[11] = 0;
						quasiSkew.array[12] = 0;
						quasiSkew.array[13] = 0;
						quasiSkew.array[14] = 0;
						quasiSkew.array[15] = 0;
						GLMatrix temp = VMultVt + (Math.Cos(r) * (new GLMatrix(this.matrixKind) - VMultVt))
							+ (Math.Sin(r) * quasiSkew);
						// The identity's [15] = 1 passes through the cos term, so the fourth row
						// and column are reset to make R a pure 3x3 rotation.
						temp.array[3] = 0;
						temp.array[7] = 0;
						temp.array[11] = 0;
						temp.array[12] = 0;
						temp.array[13] = 0;
						temp.array[14] = 0;
						temp.array[15] = 1;
						GLMatrix res = this * temp;
						this.array = res.array;
					}
				}
			}
			public void PerformTransformCommand(Native.GraphicsCommand command) {
				if(matrixKind == Native.TransformMatrix.ModelView) {
					Native.TransformGraphicsCommand transform = command as Native.TransformGraphicsCommand;
					if(transform != null) {
						// The sixteen values are taken in the same column-major order and
						// right-multiplied onto the current matrix.
						double[] arr = transform.TransformMatrix;
						GLMatrix res = new GLMatrix(this.matrixKind);
						for(int j = 0; j < 16; j++)
							res.array[j] = arr[j];
						GLMatrix temp = this * res;
						this.array = temp.array;
					}
				}
			}
			/// <summary>
			/// glOrtho matrix with P1 as (left, bottom, near) and P2 as (right, top, far). For
			/// example, P1 (-1,-1,-1) and P2 (1,1,1) give scales 1, 1 and -1 with no translation,
			/// so only z is flipped. Equal coordinates divide by zero and produce infinities, not
			/// an exception.
			/// </summary>
			public void PerformOrthoCommand(Native.GraphicsCommand command) {
				if(matrixKind == Native.TransformMatrix.Projection) {
					Native.OrthographicProjectionGraphicsCommand ortho = command as Native.OrthographicProjectionGraphicsCommand;
					if(ortho != null) {
						double width = ortho.P2.X - ortho.P1.X;
						double height = ortho.P2.Y - ortho.P1.Y;
						double depth = ortho.P2.Z - ortho.P1.Z;
						GLMatrix res = new GLMatrix(this.matrixKind);
						res.array[0] = 2.0f / width;
						res.array[5] = 2.0f / height;
						res.array[10] = -2.0f / depth;
						res.array[12] = -(ortho.P1.X + ortho.P2.X) / width;
						res.array[13] = -(ortho.P1.Y + ortho.P2.Y) / height;
						res.array[14] = -(ortho.P1.Z + ortho.P2.Z) / depth;
						res.array[15] = 1.0f;
						GLMatrix temp = this * res;
						this.array = temp.array;
					}
				}
			}
			/// <summary>
			/// glFrustum matrix with near = P1.Z and far = P2.Z. [11] = -1 copies -z into w for the
			/// perspective divide, and [15] becomes 0.
			/// </summary>
			public void PerformPerspectiveCommand(Native.GraphicsCommand command) {
				if(matrixKind == Native.TransformMatrix.Projection) {
					Native.FrustumProjectionGraphicsCommand persp = command as Native.FrustumProjectionGraphicsCommand;
					if(persp != null) {
						double width = persp.P2.X - persp.P1.X;
						double height = persp.P2.Y - persp.P1.Y;
						double depth = persp.P2.Z - persp.P1.Z;
						double nzdbl = 2 * persp.P1.Z;
						GLMatrix res = new GLMatrix(this.matrixKind);
						res.array[0] = nzdbl / width;
						res.array[5] = nzdbl / height;
						res.array[8] = (persp.P1.X + persp.P2.X) / width;
						res.array[9] = (persp.P1.Y + persp.P2.Y) / height;
						res.array[10] = -(persp.P1.Z + persp.P2.Z) / depth;
						res.array[11] = -1.0;
						res.array[14] = -2 * persp.P1.Z * persp.P2.Z / depth;
						res.array[15] = 0.0;
						GLMatrix temp = this * res;
						this.array = temp.array;
					}
				}
			}
			/// <summary>
			/// Each command is offered to all five handlers, and each handler ignores anything that
			/// is not its type or not this matrix's kind. Children are then visited depth-first, so
			/// a parent's transform is multiplied in before its children's. Because matrix products
			/// do not commute, this order decides the result.
			/// </summary>
			public void PerformCommand(Native.GraphicsCommand command) {
				PerformTranslateCommand(command);
				PerformRotateCommand(command);
				PerformTransformCommand(command);
				PerformOrthoCommand(command);
				PerformPerspectiveCommand(command);
				foreach(Native.GraphicsCommand cmd in command.Children)
					PerformCommand(cmd);
			}
			/// <summary>
			/// Element-wise operators, used only by the rotation formula. The result takes the left
			/// operand's kind.
			/// </summary>
			public static GLMatrix operator +(GLMatrix m1, GLMatrix m2) {
				GLMatrix res = new GLMatrix(m1.matrixKind);
				for(int i = 0; i < 16; i++)
					res.array[i] = m1.array[i] + m2.array[i];
				return res;
			}
			public static GLMatrix operator -(GLMatrix m1, GLMatrix m2) {
				GLMatrix res = new GLMatrix(m1.matrixKind);
				for(int i = 0; i < 16; i++)
					res.array[i] = m1.array[i] - m2.array[i];
				return res;
			}
			public static GLMatrix operator *(double factor, GLMatrix m) {
				GLMatrix res = new GLMatrix(m.matrixKind);
				for(int i = 0; i < 16; i++)
					res.array[i] = factor * m.array[i];
				return res;
			}
			/// <summary>
			/// Column-major product m1·m2: res[c*4+r] is the sum over k of m1[k*4+r]·m2[c*4+k].
			/// Vertices are therefore transformed by m2 first, then by m1.
			/// </summary>
			public static GLMatrix operator *(GLMatrix m1, GLMatrix m2) {
				GLMatrix res = new GLMatrix(m1.matrixKind);
				res.array[0] = m1.array[0] * m2.array[0] + m1.array[4] * m2.array[1] + m1.array[8] * m2.array[2] + m1.array[12] * m2.array[3];
				res.array[ 1] = m1.array[1] * m2.array[0] + m1.array[5] * m2.array[1] + m1.array[9] * m2.array[2] + m1.array[13] * m2.array[3];
				res.array[2] = m1.array[2] * m2.array[0] + m1.array[6] * m2.array[1] + m1.array[10] * m2.array[2] + m1.array[14] * m2.array[3];
				res.array[3] = m1.array[3] * m2.array[0] + m1.array[7] * m2.array[1] + m1.array[11] * m2.array[2] + m1.array[15] * m2.array[3];
				res.array[4] = m1.array[0] * m2.array[4] + m1.array[4] * m2.array[5] + m1.array[8] * m2.array[6] + m1.array[12] * m2.array[7];
				res.array[5] = m1.array[1] * m2.array[4] + m1.array[5] * m2.array[5] + m1.array[9] * m2.array[6] + m1.array[13] * m2.array[7];
				res.array[6] = m1.array[2] * m2.array[4] + m1.array[6] * m2.array[5] + m1.array[10] * m2.array[6] + m1.array[14] * m2.array[7];
				res.array[7] = m1.array[3] * m2.array[4] + m1.array[7] * m2.array[5] + m1.array[11] * m2.array[6] + m1.array[15] * m2.array[7];
				res.array[8] = m1.array[0] * m2.array[8] + m1.array[4] * m2.array[9] + m1.array[8] * m2.array[10] + m1.array[12] * m2.array[11];
				res.array[9] = m1.array[1] * m2.array[8] + m1.array[5] * m2.array[9] + m1.array[9] * m2.array[10] + m1.array[13] * m2.array[11];
				res.array[10] = m1.array[2] * m2.array[8] + m1.array[6] * m2.array[9] + m1.array[10] * m2.array[10] + m1.array[14] * m2.array[11];
				res.array[11] = m1.array[3] * m2.array[8] + m1.array[7] * m2.array[9] + m1.array[11] * m2.array[10] + m1.array[15] * m2.array[11];
				res.array[12] = m1.array[0] * m2.array[12] + m1.array[4] * m2.array[13] + m1.array[8] * m2.array[14] + m1.array[12] * m2.array[15];
				res.array[13] = m1.array[1] * m2.array[12] + m1.array[5] * m2.array[13] + m1.array[9] * m2.array[14] + m1.array[13] * m2.array[15];
				res.array[14] = m1.array[2] * m2.array[12] + m1.array[6] * m2.array[13] + m1.array[10] * m2.array[14] + m1.array[14] * m2.array[15];
				res.array[15] = m1.array[3] * m2.array[12] + m1.array[7] * m2.array[13] + m1.array[11] * m2.array[14] + m1.array[15] * m2.array[15];
				return res;
			}
		}
		/// <summary>
		/// Both matrices walk the whole tree, and each picks out only its own command kinds. The
		/// out arrays are the matrices' own backing arrays, not copies.
		/// </summary>
		public static void CalculateMatrices(Native.GraphicsCommand command, out double[] modelView, out double[] projection) {
			GLMatrix modelViewMatrix = new GLMatrix(Native.TransformMatrix.ModelView);
			GLMatrix projectionMatrix = new GLMatrix(Native.TransformMatrix.Projection);
			modelViewMatrix.PerformCommand(command);
			projectionMatrix.PerformCommand(command);
			modelView = modelViewMatrix.Array;
			projection = projectionMatrix.Array;
		}
	}
}
