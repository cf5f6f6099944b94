/*
 * Defines the display model the builder fills. A ParaTransferData root holds an ordered list of
 * ParaDetailTransferData entries, and each entry carries one kind of leaf or a
 * ParaListTransferData whose items are nested ParaTransferData roots. Each detail's setters record
 * the kind of content in DetailType, which getLastParaDetail reads to decide whether the last
 * entry is a list that new list items can join.
 */
using System;
using System.Collections.Generic;

using JALBEREX.BPOffline.ParaComponents.Client.ParaStructure;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaTransferStructure
{

	#region 组装数据类

	/// <summary>
	/// 段落传输明细数据,采用与显示面板合拍的数据结构，方便数据组装
	/// </summary>
	public class ParaDetailTransferData:ParaStructure.ParaComponent
	{
		#region 变量定义
	
		/// <summary>
		/// Kept in step by every leaf and list setter: assigning a non-null value copies its
		/// ParaType here. The most recent non-null assignment therefore decides DetailType, and
		/// assigning null leaves it unchanged.
		/// </summary>
		private ComponentType type = ComponentType.None;
		
		private ParaLeaf  content = null;
		// A标签数据内容
		private EvidenceScoreLinkLeaf   evidenceScoreLink = null; //a标签中有外部连接和class属性设定存放是相关参考,外部类型
		// figure标签数据内容
		private FigureLinkLeaf   figureLink = null;
		private FigureLeaf   figure = null;
		//organism标签数据内容
		private OrganismLeaf   organism= null;
		// reference标签数据内容
		private ReferenceLinkLeaf   referenceLink = null;
		private ReferenceLeaf   reference = null;
		
		// 列表数据
		private ParaListTransferData    paraList = null;
		//每个文本数据开始时是否换行了,只有在明细数据里使用到了，列表里不使用
		private bool newLine = false;

		#endregion
		
		#region 属性定义
		/// <summary>
		/// The builder sets this to true for Figure and Reference entries, and for a Para leaf only
		/// when it is the first one after a "p" list is entered.
		/// </summary>
		public bool NewLine {
			get {
				return newLine;
			}
			set {
				newLine = value;
			}
		}
		

		public ComponentType DetailType {
			get {
				return type;
			}
			set {
				type = value;
			}
		}
		
		/// <summary>
		/// 列表对象
		/// </summary>
		public ParaListTransferData ParaList { 
			
			get {
				return paraList;
			}
			set {
				paraList = value;
				// 设置列表类型
				if(null !=value)
				{
					// ParaListTransferData sets its ParaType to List in its constructor, so
					// assigning one here makes DetailType List, which getLastParaDetail tests for.
					type = value.ParaType ;
				}
			}
		}
		
		/// <summary>
		/// 段落文本对象
		/// </summary>
		public ParaLeaf Content { 
			
			get {
				return content;
			}
			set {
				content = value;
				// 设置段落文本类型
				if(null !=value)
				{
					type = value.ParaType ;
				}
			}
		}

		/// <summary>
		/// 证据评级关联对象
		/// </summary>
		public EvidenceScoreLinkLeaf EvidenceScoreLink {
			
			get {
				return evidenceScoreLink;
			}
			set {
				evidenceScoreLink = value;
				// 设置证据评级关联类型
				if(null !=value)
				{
					type = value.ParaType ;
				}
			}
		}
		

		/// <summary>
		/// 图片是链接关联的对象
		/// </summary>
		public FigureLinkLeaf FigureLink {
			
			get {
				return figureLink;
			}
			set {
				figureLink = value;
				// 设置 文本类型
				if(null !=value) {
					type = value.ParaType ;
				}
			}
		}
		
		
		/// <summary>
		/// 图片对象
		/// </summary>
		public FigureLeaf  Figure {
			get {
				return figure;
			}
			set {
				figure = value;
				// 设置 图片类型
				if(null != value) {
					type = value.ParaType ;
				}
			}
		}
		
		
		
		/// <summary>
		/// 组织对象
		/// </summary>
		public OrganismLeaf  Organism {
			get {
				return organism;
			}
			set {
				organism = value;
				// 设置 类型
				if(null != value) {
					type = value.ParaType;
				}
			}
		}
		

		/// <summary>
		/// 参考类链接关联的对象
		/// </summary>
		public ReferenceLinkLeaf ReferenceLink {
			
			get {
				return referenceLink;
			}
			set {
				referenceLink = value;
				// 设置参考类链接类型
				if(null !=value)  {
					type = value.ParaType ;
				}
			}
		}
		
		

		/// <summary>
		/// 参考类对象
		/// </summary>
		public ReferenceLeaf Reference {
			
			get {
				return reference;
			}
			set {
				reference = value;
				// 设置 参考对象
				if(null != value) {
					type = value.ParaType ;
				}
			}
		}
		
		
		#endregion				
	}
	
	public class ParaListTransferData : ParaStructure.ParaComponent
	{
		#region 变量定义
		private string style = string.Empty;
		// 列表的项
		private System.Collections.Generic.List<ParaTransferData> paraDatas =  new System.Collections.Generic.List<ParaTransferData>();
		#endregion
		
		#region 构造函数
		public ParaListTransferData ()
		{
			this.ParaType = ComponentType.List;
		}
		#endregion
		
		#region 属性定义
		public string Style {
			get {
				return style;
			}
			set {
				style = value;
			}
		}
		
		
		/// <summary>
		/// One ParaTransferData per list item, in the order the items were rendered.
		/// </summary>
		public System.Collections.Generic.List<ParaTransferData> ParaItems {
			get {
				return paraDatas;
			}
			set {
				paraDatas = value;
			}
		}
		
		#endregion
		#region 成员函数
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public static ParaListTransferData ValueOf(ParaComponent component)
		{
			if(null != component)
			{
				// 相等的
				if(component.GetType().IsAssignableFrom(typeof(ParaListTransferData))) {
					// Accepts only an object whose runtime type is ParaListTransferData or one of
					// its base types; an instance of a class derived from ParaListTransferData
					// gives null.
					return (ParaListTransferData)(System.Object)component;
				}
			}
			//不是则返回的空
			return null;
		}
		#endregion
	}
	
	//顶层根节点，包含多个段落的显示模型
	public class ParaTransferData
	{
		#region 变量定义
		//段落数据
		private List<ParaDetailTransferData> paraDetails = new List<ParaDetailTransferData>();
		#endregion
		#region 构造函数
		public ParaTransferData() 
		{

		}
		#endregion
		#region 属性定义
		public List<ParaDetailTransferData> ParaDetails {
			get {
				return paraDetails;
			}
			set {
				paraDetails = value;
			}
		}
		#endregion
		#region 成员函数
		/// <summary>
		/// 获得最后一层
		/// </summary>
		public ParaDetailTransferData getLastParaDetail()
		{
			ParaDetailTransferData detailData = null;
			if(null != paraDetails && 0 < paraDetails.Count)
			{
				detailData = paraDetails[paraDetails.Count-1];
			}

			// Example: if the last detail is a Para leaf, or there are no details, a new detail
			// with an empty list is made. If the last detail is a List with no ParaList, an empty
			// list is attached to it in place.
			if(null == detailData || ComponentType.List != detailData.DetailType )
			{
				// The new detail is returned without being added to ParaDetails, so list items
				// placed in it are reachable only through the returned object.
				detailData = new ParaDetailTransferData();
				ParaListTransferData paraList = new ParaListTransferData();
				// 设置列表对象
				detailData.ParaList = paraList;
			}
			else if(null == detailData.ParaList)
			{
				ParaListTransferData paraList = new ParaListTransferData();
				// 设置列表对象
				detailData.ParaList = paraList;
			}

			return detailData;
		}
		#endregion
	}
	
	#endregion
}
