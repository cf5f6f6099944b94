using System.Collections;
using System.Drawing;

namespace DevExpress.XtraCharts.Native
{
	public class OpenGLGraphicsTextureCache
	{
		/// <summary>
		/// Raw textures are keyed by the image itself; texture sets are keyed by the image and then
		/// by maximum texture size.
		/// </summary>
		private Hashtable cache = new Hashtable();
		private Hashtable cache1= new Hashtable(); 

		public byte[] GetTexture(Image image)
		{
			return (byte[])cache[image];
		}
		
		public TextureInfo[] GetTexture(Image image, int maxTexSize)
		{
			Hashtable sizes = (Hashtable)cache1[image];
			return sizes == null ? null : (TextureInfo[])sizes[maxTexSize];
		}
		
		public void Add(Image image, byte[] texture)
		{
			cache[image] = texture;
		}

		public void Add(Image image, int maxTexSize, TextureInfo[] texInfos)
		{
			Hashtable sizes = (Hashtable)cache1[image];
			if (sizes == null)
			{
				sizes = new Hashtable();
				cache1[image] = sizes;
			}
			sizes[maxTexSize] = texInfos;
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
