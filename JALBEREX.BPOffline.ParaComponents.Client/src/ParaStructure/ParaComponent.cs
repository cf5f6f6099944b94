using System;
using JALBEREX.BPOffline.ParaComponents.Client.CommonStructure;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaStructure
{
	/// <summary>
	/// ParaComponent 组件接口抽象类，组合模式中的Component
	/// </summary>
	public  abstract class ParaComponent   
	{
		#region 变量定义
		/// <summary>
		///ComponentType 组件类型
		/// </summary>
		private ComponentType paraType = ComponentType.None;
		#endregion
		
		#region 构造函数
		public ParaComponent()
		{
			// Subclass constructors run after this one and replace None with their own type.
			this.ParaType = ComponentType.None;
		}
		
		#endregion
		
		#region 属性定义
		/// <summary>
		/// 段落类型 由 ComponentType 指定
		/// </summary>
		public  ComponentType ParaType { 
			get {
				return paraType;
			}
			set {
				paraType = value;
			}
		}
		#endregion
		
		#region 成员函数
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public T ValueOf<T>() where T : ParaComponent
		{
			// 相等的
			if(typeof(T).IsAssignableFrom(this.GetType())) {
				// Succeeds when the runtime type is T or derives from it. Asking for a base
				// class, such as ParaComponent itself on a leaf, returns this instance.
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}
		
		/// <summary>
		/// 强制类型转换接口类
		/// </summary>
		public T ValueOf<T>(System.Type type) where T : ParaComponent
		{
			// 相等的
			if(this.GetType() == type) 
			{
				// Requires the runtime type to match exactly. A subtype never matches, even when T
				// would accept it.
				return (T)(Object)this;
			}
				
			//不是则返回的空
			return default(T);
		}

		#endregion
		
	}

}
