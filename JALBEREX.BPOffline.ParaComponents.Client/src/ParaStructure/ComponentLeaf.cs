using System;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaStructure
{
	/// <summary>
	/// EvidenceScoreLinkLeaf a 标签对应的实体类
	/// </summary>
	public class EvidenceScoreLinkLeaf : ParaComponent
	{
		#region 变量定义
		// 目标字符串
		private string target = string.Empty;
		// 评分
		private string  score = string.Empty;
		// 记录编写者设置的链接文本
		private string  paraValue = string.Empty;
        #endregion
		
		#region 构造函数
		public  EvidenceScoreLinkLeaf () {
			
			this.ParaType = ComponentType.EvidenceScoreLink;
		}
		#endregion
		
		#region 属性定义
		/// <summary>
		/// 目标字符串
		/// </summary>
		public string Target {
			get {
				return target;
			}
			set {
				target = value;
			}
		}
		
		 /// <summary>
		/// 评分
		/// </summary>
		public string Score {
			get {
				return score;
			}
			set {
				score = value;
			}
		}

		/// <summary>
		/// 记录编写者设置的链接文本
		/// </summary>
		public string Value {
			get {
				return paraValue;
			}
			set {
				paraValue = value;
			}
		}
		#endregion
		#region 成员函数
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public new  T ValueOf<T>() where T : EvidenceScoreLinkLeaf
		{
			// 相等的
			if(this.GetType().IsAssignableFrom(typeof(T))) {
				// Returns this only when T is the runtime type or a type derived from it. Asking
				// for a base type returns null, not a cast.
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}
		
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public static EvidenceScoreLinkLeaf ValueOf(ParaComponent component)
		{
			if(null != component)
			{
				// 相等的
				if(component.GetType().IsAssignableFrom(typeof(EvidenceScoreLinkLeaf))) {
					// Null input, or a component that is not an EvidenceScoreLinkLeaf or a
					// subtype, gives null.
					return (EvidenceScoreLinkLeaf)(Object)component;
				}
			}
			//不是则返回的空
			return null;
		}
		#endregion
	}
	
	/// <summary>
	/// FigureLinkLeaf figureLink标签.
	/// </summary>
	public class FigureLinkLeaf : ParaComponent
	{

		
		#region 变量定义	
		// 引用link节点
		private string target = string.Empty;
		// 记录编写者设置 象征link引用的图片是否显示为inline
		private string inline = string.Empty;
		// 记录编写者设置的链接文本
		private string paraValue = string.Empty;
		
		#endregion
		
		#region 构造函数
		public	FigureLinkLeaf () {
			this.ParaType = ComponentType.FigureLink;
		}	
		#endregion
		
		#region 属性定义
		/// <summary>
		/// 对应<link rel=Figure title=绘图名/> 节点对应的target属性
		/// </summary>
		public string Target {
			get {
				return target;
			}
			set {
				// Target of the figure link. Inline and Value together decide how the link is
				// shown.
				target = value;
			}
		}
		

		/// <summary>
		/// 记录编写者设置figureLink是否显示为inline
		/// 如果显示为inline Img表示显示为图片，inline 表示显示为文本
		/// </summary>
		public string Inline {
			get {
				return inline;
			}
			set {
				inline = value;
			}
		}
		

		/// <summary>
		/// 记录编写者设置figureLink链接的文本
		/// (此时inline属性存储的值为 none, Img, inline等值
		/// 。当不存放有效值时，默认显示为none)
		/// </summary>
		public string Value {
			get {
				return paraValue;
			}
			set {
				paraValue = value;
			}
		}
		#endregion
		#region 成员函数
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public new T ValueOf<T>() where T : FigureLinkLeaf
		{
			// 相等的
			if(this.GetType().IsAssignableFrom(typeof(T))) {
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}
		
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public static FigureLinkLeaf ValueOf(ParaComponent component)
		{
			if(null != component)
			{
				// 相等的
				if(component.GetType().IsAssignableFrom(typeof(FigureLinkLeaf))) {
					// Null input, or a component that is not a FigureLinkLeaf or a subtype, gives
					// null.
					return (FigureLinkLeaf)(Object)component;
				}
			}
			//不是则返回的空
			return null;
		}
		#endregion
	}

	/// <summary>
	/// FigureLeaf figure标签.
	/// </summary>
	public class FigureLeaf : ParaComponent
	{

		
		#region 变量定义
		//引用link节点
		private string target = string.Empty;
		//记录编写者设置 该节点象征的figure的版本
		private string  paraValue = string.Empty;
		//表示 figure节点记录的figureLeaf的名称
		private string caption = string.Empty;
		//扩展属性，intraline属性只有当image目录中存在数据时有效
		private string source = string.Empty;
		
		#endregion	
		
		#region 构造函数
		public FigureLeaf()
		{
			// The builder always shows details of this type on a new line.
			this.ParaType = ComponentType.Figure;
		}
		#endregion
		#region 属性定义
		/// <summary>
		/// 引用link节点
		/// </summary>
		public string Target {
			get {
				return target;
			}
			set {
				target = value;
			}
		}
		
		/// <summary>
		/// 记录编写者设置 该节点象征的figure的版本
		/// </summary>
		public string Value {
			get {
				return paraValue;
			}
			set {
				paraValue = value;
			}
		}

		/// <summary>
		/// 表示 figure节点记录的figureLeaf的名称
		/// </summary>
		public string Caption {
			get {
				return caption;
			}
			set {
				caption = value;
			}
		}
		

		/// <summary>
		///扩展属性，intraline属性只有当image目录中存在数据时有效
		/// </summary>
		public string Source {
			get {
				return source;
			}
			set {
				source = value;
			}
		}
		#endregion
		#region "成员函数"
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public new T ValueOf<T>() where T : FigureLeaf
		{
			// 相等的
			if(this.GetType().IsAssignableFrom(typeof(T))) {
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}
		
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public static FigureLeaf ValueOf(ParaComponent component)
		{
			if(null != component)
			{
				// 相等的
				if(component.GetType().IsAssignableFrom(typeof(FigureLeaf))) {
					// Null input, or a component that is not a FigureLeaf or a subtype, gives
					// null.
					return (FigureLeaf)(Object)component;
				}
			}
			//不是则返回的空
			return null;
		}
		#endregion		
	}
		
	/// <summary>
	/// OrganismLeaf 组织(visualmap对应的标签)
	/// </summary>
	public class OrganismLeaf : ParaComponent
	{
		#region
		//记录编写者设置 该节点对应的标题属性 
		private string text = string.Empty;
		#endregion
		#region
		public  OrganismLeaf() 
		{
			this.ParaType = ComponentType.Organism;
		}
		#endregion
		#region
		/// <summary>
		/// 记录编写者设置 该节点对应的标题属性
		/// </summary>
		public string Text {
			get {
				return text;
			}
			set {
				text = value;
			}
		}
		#endregion
		
		#region  成员函数
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public new T ValueOf<T>() where T : OrganismLeaf
		{
			// 相等的
			if(this.GetType().IsAssignableFrom(typeof(T))) {
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}
		
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public static OrganismLeaf ValueOf(ParaComponent component)
		{
			if(null != component)
			{
				// 相等的
				if(component.GetType().IsAssignableFrom(typeof(OrganismLeaf))) {
					// Null input, or a component that is not an OrganismLeaf or a subtype, gives
					// null.
					return (OrganismLeaf)(Object)component;
				}
			}
			//不是则返回的空
			return null;
		}
		#endregion
	}
	
	/// <summary>
	/// ParaLeaf 段落的叶子节点.
	/// </summary>
	public class ParaLeaf : ParaComponent
	{
		#region "变量定义"
		//段落上的标记
		private string text = string.Empty;
		#endregion
		#region "构造函数"
		public  ParaLeaf() 
		{
			// Only leaves of this type take the first-line marker set for "p" lists.
			this.ParaType = ComponentType.Para;
		}
		#endregion
		#region "属性定义"
		/// <summary>
		/// 段落上的标记
		/// </summary>
		public string Text {
			get {
				return text;
			}
			set {
				text = value;
			}
		}
		#endregion
		#region "成员函数"
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public new T ValueOf<T>() where T : ParaLeaf
		{
			// 相等的
			if(this.GetType().IsAssignableFrom(typeof(T))) {
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}
		
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public static ParaLeaf ValueOf(ParaComponent component)
		{
			if(null != component)
			{
				// 相等的
				if(component.GetType().IsAssignableFrom(typeof(ParaLeaf))) {
					// Null input, or a component that is not a ParaLeaf or a subtype, gives null.
					return (ParaLeaf)(Object)component;
				}
			}
			//不是则返回的空
			return null;
		}
		#endregion
		
	}

	/// <summary>
	/// ParaListItemComposite 参考项的显示实体类
	/// </summary>
	public class ParaListItemComposite : ParaListComposite
	{
		#region
		/// <summary>
		/// The base constructor sets List first. This overrides it to ListItem, which sends the
		/// node to the list-item branch of the builder.
		/// </summary>
		public  ParaListItemComposite() {
			this.ParaType = ComponentType.ListItem; 
		}
		#endregion
		#region
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public new T ValueOf<T>() where T : ParaListItemComposite
		{
			// 相等的
			if(this.GetType().IsAssignableFrom(typeof(T))) {
				// Hides the base ValueOf only when called through a ParaListItemComposite
				// reference. Through a ParaComponent reference the base version runs.
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}
		public new static ParaListItemComposite ValueOf(ParaComponent component)
		{
			if(null != component)
			{
				// 相等的
				if(typeof(ParaListItemComposite).IsAssignableFrom(component.GetType())) {
					// Null input, or a component that is not a ParaListItemComposite or a subtype,
					// gives null.
					return (ParaListItemComposite)(Object)component;
				}
			}
			//不是则返回的空
			return null;
		}
		#endregion

	}

}
