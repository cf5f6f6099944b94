/*
 * Turns XML text into a nested display model in two stages. First, a loader chosen by
 * XmlContentLoaderFactory parses the text into a ParaListComposite tree. Then a recursive walk
 * turns each child into ParaDetailTransferData entries on a ParaTransferData root. Lists become
 * details that hold a ParaListTransferData, and each list item becomes its own ParaTransferData
 * inside that list. Both public methods catch exceptions, write them to the console and return
 * null instead. The isfristP field is shared across the recursion and across calls on the same
 * instance, and it links a "p" list to the next Para leaf.
 */
using System;

using JALBEREX.BPOffline.ParaComponents.Client.ParaStructure;
using JALBEREX.BPOffline.ParaComponents.Client.ParaTransferStructure;

namespace JALBEREX.BPOffline.ParaComponents.Client
{
	
	public class ParaComponentBuilder
	{
		#region 变量定义
		/// <summary>
		/// Set when a child list of type "p" is entered, and cleared by the first Para leaf that
		/// follows, which is then marked NewLine. Because it lives on the instance, a "p" list with
		/// no Para leaf leaves it set for the next call.
		/// </summary>
		private bool isfristP = false;
		#endregion
		#region 构造函数
		public ParaComponentBuilder ()
		{

		}
		#endregion
		#region 成员函数
		
		//解析xml文本构造为paraListComposite
		public ParaListComposite BuilderParaListComposite(string xmlContent)
		{
			// Stays null for null or empty input, when the factory returns no loader, or when
			// loading throws, so callers must check for null.
			ParaListComposite paraListComposite = null;
			try
			{
				//将xml字符串作为树形型别显示
				if(!string.IsNullOrEmpty(xmlContent)) 
				{
					XmlContentLoader loader = XmlContentLoaderFactory.GetXmlContentLoader(xmlContent);
					if(null != loader)
					{
						paraListComposite = loader.LoaderParaComponent();
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}

			return paraListComposite;
		}
		
		//将para 渲染成一棵树
		public ParaTransferData BuilderParaTransferData(string xmlContent)
		{
			ParaTransferData paraTransferData = null;
		 	try
			{
				// Parsing exceptions are already caught inside BuilderParaListComposite, so a null
				// tree here means the text could not be loaded.
				ParaListComposite	 paraTree =BuilderParaListComposite(xmlContent);
				if(null != paraTree)
				{
					paraTransferData =	RenderParaNodeTransferData(paraTree);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}

			return paraTransferData;
		
		}
		//将para 渲染成一棵树
		private ParaTransferData RenderParaNodeTransferData(ParaListComposite para)
		{
			ParaTransferData paraTransferData = null;
			try
			{
				// A tree with no children yields null, not an empty root.
				if(null != para && 0 < para.Count)
				{
					paraTransferData = new ParaTransferData();
					//树形结构化
					renderParaNodeTransferData(paraTransferData,para);
				}
            }
			catch (Exception e)
			{
				Console.WriteLine(e);
				// A partly built tree is not returned as if it were complete.
				paraTransferData = null;
			}
			finally
			{
               
			}
			//返回树形对象
			return paraTransferData;
		}
		
		// 递归渲染.
		private void renderParaNodeTransferData(ParaTransferData transferData,ParaListComposite paraList)
		{
			//para 空的不能渲染
			if(null != paraList  && 0 < paraList.Count)
			{
				// Children are handled in order, and the order matters: ListItem children attach
				// to whatever detail is last in transferData at that moment, and the isfristP flag
				// is consumed by the next Para leaf.
				for (int i = 0; i < paraList.Count; i++) 
				{
					ParaComponent paraComponent = paraList.GetChild(i);
					//如果为空,继续
					if(null == paraComponent)
					{
						continue;
					}
					// Only ParaType decides the branch; a child whose ParaType matches no branch,
					// including None, adds nothing.
					if(ComponentType.List == paraComponent.ParaType)
					{
						// ValueOf returns null unless the runtime type is the requested type or
						// derives from it. A child whose ParaType is List but which is not a
						// ParaListComposite is skipped silently.
						ParaListComposite tempPara = paraComponent.ValueOf<ParaListComposite>();
						if(null != tempPara)
						{
							// Example: a "ul" list with two items adds one detail holding an empty
							// ParaListTransferData, then recurses with the same transferData. Each
							// ListItem child then finds that detail through getLastParaDetail and
							// adds its own ParaTransferData to its ParaItems.
							if(tempPara.Type.Equals("ul"))
							{
								//创建明细数据
								ParaDetailTransferData detailData = new ParaDetailTransferData();
								//创建列表数据
								ParaListTransferData listData = new ParaListTransferData();
								detailData.ParaList =listData;
								//加入到树形结构中
								transferData.ParaDetails.Add(detailData);
								//处理列表中的每个节点
								renderParaNodeTransferData(transferData,tempPara);
							}
							else
							{
								// Lists other than "ul" add no detail of their own; their children
								// are flattened into the same transferData.
								if(tempPara.Type.Equals("p"))
								{
									isfristP =true;
									renderParaNodeTransferData(transferData,tempPara);
								}
								else
								
									//处理列表中的每个节点
									renderParaNodeTransferData(transferData,tempPara);
							}
						}
					} 
					else if (ComponentType.ListItem == paraComponent.ParaType)
					{
							// 获取当前列表最后一层
							System.Collections.Generic.List<ParaTransferData> parentItems = transferData.getLastParaDetail().ParaList.ParaItems;
							// 创建子项数据
							ParaTransferData itemData = new ParaTransferData();
							//加到父数据
							parentItems.Add(itemData);
							// 将此结点转换成列表结点.
							ParaListItemComposite itemTemp = paraComponent.ValueOf<ParaListItemComposite>();
							//递归渲染列表数据
							renderParaNodeTransferData(itemData,itemTemp);
					}
					else if (ComponentType.Para == paraComponent.ParaType)
					{
							//获得明细对象
							ParaLeaf tempPara = paraComponent.ValueOf<ParaLeaf>();
							if(null != tempPara)
							{
								ParaDetailTransferData detailData = new ParaDetailTransferData();
								//获得节点的content
								detailData.Content = tempPara;
								// Example: after a "p" list is entered, its first Para leaf gets
								// NewLine true and resets the flag, so a second Para leaf in the
								// same list gets NewLine false.
								detailData.NewLine = isfristP;
								if(isfristP)
									isfristP = false;
								
								//加入树形结构中.
						 		transferData.ParaDetails.Add(detailData);
							}

					} 
					// 如果是 a标签.
					else if(ComponentType.EvidenceScoreLink == paraComponent.ParaType)
					{
						//获得节点 EvidenceScoreLink
						EvidenceScoreLinkLeaf tempPara =paraComponent.ValueOf<EvidenceScoreLinkLeaf>();
						//非空判断
						if(null != tempPara)
						{
							//创建明细节点
							ParaDetailTransferData detailData = new ParaDetailTransferData();
							//设置节点的EvidenceScoreLink
							detailData.EvidenceScoreLink = tempPara;
							//添加树形结构中
							transferData.ParaDetails.Add(detailData);
						}
					}
					// 如果是figureLink 标签
					else if(ComponentType.FigureLink == paraComponent.ParaType)
					{
						//获得节点 FigureLinkLeaf
						FigureLinkLeaf tempPara =  paraComponent.ValueOf<FigureLinkLeaf>();
						//非空判断
						if(null != tempPara)
						{
							//创建明细节点
							ParaDetailTransferData detailData = new ParaDetailTransferData();
							//设置节点的FigureLinkLeaf
							detailData.FigureLink= tempPara;
							//添加树形结构中
							transferData.ParaDetails.Add(detailData);
						}
					}
					// 如果 figure 标签.
					else if(ComponentType.Figure == paraComponent.ParaType)
					{
						//获得节点 figure
						FigureLeaf tempPara =paraComponent.ValueOf<FigureLeaf>();
						//非空判断
						if(null != tempPara)
						{
							//创建明细节点
							ParaDetailTransferData detailData = new ParaDetailTransferData();
							//设置节点的Figure
							detailData.Figure = tempPara;
							// Figure and Reference details are given NewLine true here; link,
							// organism and evidence details keep the default false.
							detailData.NewLine = true;
							//添加树形结构中
							transferData.ParaDetails.Add(detailData);
						}
					}
					// 如果是 referenceLink 标签.
					else if(ComponentType.ReferenceLink == paraComponent.ParaType)
					{
						//获得节点 ReferenceLinkLeaf
						ReferenceLinkLeaf tempPara =  paraComponent.ValueOf<ReferenceLinkLeaf>();
						//非空判断
						if(null != tempPara)
						{
							//创建明细节点
							ParaDetailTransferData detailData = new ParaDetailTransferData();
							//设置节点的ReferenceLink
							detailData.ReferenceLink = tempPara;
							//添加树形结构中
							transferData.ParaDetails.Add(detailData);
						}
					}
					// 如果 reference 标签.
					else if(ComponentType.Reference == paraComponent.ParaType)
					{
						//获得节点 reference
						ReferenceLeaf tempPara =paraComponent.ValueOf<ReferenceLeaf>();
						//非空判断
						if(null != tempPara)
						{
							//创建明细节点
							ParaDetailTransferData detailData = new ParaDetailTransferData();
							//设置节点的Reference
							detailData.Reference = tempPara;
							detailData.NewLine = true;
							//添加树形结构中
							transferData.ParaDetails.Add(detailData);
						}
					}
					// 如果 Organism 标签.
					else if(ComponentType.Organism == paraComponent.ParaType)
					{
						//获得节点
						OrganismLeaf tempPara =paraComponent.ValueOf<OrganismLeaf>();
						//非空判断
						if(null != tempPara)
						{
							//创建明细节点
							ParaDetailTransferData detailData = new ParaDetailTransferData();
							//设置节点的Organism
							detailData.Organism = tempPara;
							//添加树形结构中
							transferData.ParaDetails.Add(detailData);
						}
					}else if (ComponentType.None == paraComponent.ParaType) {
						continue;
					}
				}
			}
			
		}
		#endregion
		
	}
}
