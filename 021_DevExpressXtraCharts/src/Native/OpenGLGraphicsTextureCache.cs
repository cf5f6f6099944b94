using System.Collections;
using System.Drawing;

namespace DevExpress.XtraCharts.Native
{
	public class OpenGLGraphicsTextureCache
	{
		/// <summary>
		/// Raw textures are keyed by the image itself; texture sets are keyed only by the combined
		/// hash of image and maximum texture size.
		/// </summary>
		private Hashtable cache = new Hashtable();
		private Hashtable cache1= new Hashtable(); 

		private int CalcHash(Image image, int maxTexSize)
		{
			// Mixes the size into the key so one image can hold separate entries per maximum
			// texture size.
			return image.GetHashCode()^maxTexSize;
		}

		public byte[] GetTexture(Image image)
		{
			return (byte[])cache[image];
		}
		
		public TextureInfo[] GetTexture(Image image, int maxTexSize)
		{
			int hash = CalcHash(image, maxTexSize);
			return (TextureInfo[])cache1[hash];
		}
		
		public void Add(Image image, byte[] texture)
		{
			cache[image] = texture;
		}

		public void Add(Image image, int maxTexSize, TextureInfo[] texInfos)
		{
			int hash = CalcHash(image, maxTexSize);
			cache1[hash] = texInfos;
		}

		/// <summary>
		/// Empties both caches together.
		/// </summary>
		public void Clear()
		{
			cache.Clear();
			cache1.Clear();
		}
	}
}
