/*
 * Holds a Source and Value string pair. Both fields start as empty strings, and the two-argument
 * constructor and the setters store whatever they are given, null included, without checks.
 */
namespace JALBEREX.BPOffline.ParaComponents.Client.CommonStructure
{
	/// <summary>
	///Uniqueid 从外部传入的唯一唯一标识数据.
	/// </summary>
	public class Uniqueid {
	
		/// <summary>
		/// 数据的key
		/// </summary>
		private string source = string.Empty;
		
		/// <summary>
		/// 数据的具体内容
		/// </summary>
		private string value = string.Empty;
		
		
		#region 构造函数
		public Uniqueid ()
		{

		}
		public Uniqueid (string source,string value)
		{
			this.source = source;
			this.value = value;
		}
		#endregion
		#region 属性定义
		public string Source {
			get {
				return source;
			}
			set {
				source = value;
			}
		}
		
		public string Value {
			get {
				return this.value;
			}
			set {
				this.value = value;
			}
		}
		#endregion
		

	}
	
}
