/*
 * Base for tree nodes that hold ordered child components in a private list. Each public method
 * forwards to a protected On* method that works on that list, and a nested enumerator walks the
 * same list by index. Reads by index return null when out of range, while insert and remove by
 * index pass range errors through from List.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace JALBEREX.BPOffline.ParaComponents.Client.ParaStructure
{
	/// <summary>
	/// ChapterComponent 组合体抽象类
	/// </summary>
	public abstract class ParaCompositeBase : ParaComponent , IEnumerable<ParaComponent> 
	{
		#region 变量定义
		//真正的子组件
		private List<ParaComponent> components = null;
		
		//记录组件迭代器的位置.
		protected int currentIndex = 0;
		#endregion
		#region 构造函数
		/// <summary>
		/// Every composite starts as ComponentType.List with an empty child list. Constructors of
		/// derived types run after this one and may replace the type.
		/// </summary>
		public ParaCompositeBase()
		{
			this.ParaType = ComponentType.List;
			//初始化列表
			this.components =  new List<ParaComponent>();
		}
		#endregion
		#region 属性定义
		//存放节点的队列
		protected  List<ParaComponent> Components {
			get {
				return components;
			}
			set {
				components = value;
			}
		}
		#endregion
		#region 成员函数
		// ComponentNode 的节点.
		public void Add(ParaComponent component){
			OnAdd(component);
		}
		
		public void Insert(int index,ParaComponent component){
			OnInsert(index,component);
		}
		
		public void Remove(ParaComponent component){
			OnRemove(component);
		}
		
		public void RemoveAt(int index){
			OnRemoveAt(index);
		}
		
		public ParaComponent GetChild(int index){
			return OnGetChild(index);
		}
		
		public void SetChild(int index,ParaComponent component){
			 OnSetChild(index,component);
		}

		public int Count {
			get {
			   return  OnCounter();
			}
		}

		public void Clear(){
			OnClear();
		}
		
		public bool Contains(ParaComponent component){
			return OnContains(component);
		}
		
		public int IndexOf(ParaComponent component){
			return OnIndexOf(component);
		}
		
		public bool IsEmpty(){
			return OnIsEmpty();
		}
		
		/// 获得整个List
		public List<ParaComponent> ToList (){
			return OnToList();
		}
		
		// ComponentNode 的节点.
		protected void OnAdd(ParaComponent component){
			components.Add(component);
		}
		protected void OnInsert(int index,ParaComponent component){
			components.Insert(index,component);
		}
		protected void OnRemove(ParaComponent component){
			// Removing a component that is not present does nothing.
			if(Contains(component)){
				components.Remove(component);
			}
		}
		protected void OnRemoveAt(int index){
			components.RemoveAt(index);
		}
		protected ParaComponent OnGetChild(int index) {
			// Example: with 3 children, index 3 or -1 returns null instead of throwing, and the
			// builder skips null children.
			if( Count > index && index >= 0) {
				return components[index];
			}
			return null;
		}
		protected void OnSetChild(int index,ParaComponent component) {
			// Out-of-range indexes are ignored without any signal.
			if(Count > index && index >= 0) {
				components[index] = component;
			}
		}
		protected int OnCounter() {
			return components.Count;
		}
		protected void OnClear() {
			components.Clear();
		}
		protected bool OnContains(ParaComponent component) {
			return components.Contains(component);
		}
		protected int OnIndexOf(ParaComponent component) {
			return components.IndexOf(component);
		}
		protected bool OnIsEmpty() {
			return 0 == components.Count;
		}
		// 获得整个List
		protected List<ParaComponent> OnToList (){
			// Returns the internal list itself, so changes made through it change this composite.
			return components;
		}
		#endregion
		#region 迭代器实现
		/**
		 * 获得循环子项的迭代器
		 */
		public new IEnumerator<ParaComponent> GetEnumerator() 
		{
			// Each call gives a new enumerator positioned before the first child.
			return new ParaCompositeBaseEnumerator(this);
		}

		/**
		 * 获得循环子项的迭代器(包体隐藏版本)
		 */
		IEnumerator IEnumerable.GetEnumerator() 
		{
			return new ParaCompositeBaseEnumerator(this);
		}

		/**
		 * ParaCompositeBase隔体循环子项的迭代器实现
		 */
		private class ParaCompositeBaseEnumerator : IEnumerator<ParaComponent>
		{
			#region 变量定义
			//记录迭代器指针
			private int position = -1;
			//迭代器指向的隔体
			private ParaCompositeBase composite = null;
            #endregion
			#region 构造函数
			public ParaCompositeBaseEnumerator(ParaCompositeBase composite) 
			{
				this.composite = composite;
			}
			#endregion
			#region 属性定义
			/**
			 * 返回迭代器当前对应的隔体
			 */
			public ParaComponent Current {
				
				  get {
					// Reading Current before the first MoveNext uses position -1, which List
					// rejects with an ArgumentOutOfRangeException.
					return composite.Components[position];

				}
				
			}

			/**
			 * 返回迭代器当前of包体对应的隔体
			 */
			object IEnumerator.Current {  
				get {
					return composite.Components[position];
				}
			}
			#endregion
			#region 成员函数
			/**
			 * 迭代器向前移动
			 */
			public bool MoveNext() 
			{
				// Count is read on every step, so children added during enumeration are visited.
				// With 3 children the positions go 0, 1, 2, and the fourth call returns false.
				if (position < composite.Count - 1)
				{
					position++;
					return true;
				} else {
					return false;
				}
			}

			/**
			 * 重置迭代器指针位置
			 */
			public void Reset() 
			{
				position = -1;
			}

			/**
			 * 释放迭代器,此方法必须实现
			 */
			public void Dispose() 
			{
				composite = null;
			}
			#endregion
		}
		#endregion
	}
}
