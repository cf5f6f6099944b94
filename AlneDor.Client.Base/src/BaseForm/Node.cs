using System.Collections.Generic;
namespace AlneDor.Client.Base.BaseForm
{
	/// <summary>
	/// 树节点数据
	/// </summary>
    public class Node
    {
        public Node()
        {
            // Starts empty, so children can be added and iterated without a null check.
            Nodes = new List<Node>();
            // Defaults to -1 rather than 0, so an unset parent stays distinct from an ID of 0.
            ParentID = -1;
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentID { get; set; }

        /// <summary>
        /// 推荐人名称
        /// </summary>
        public string IntroducerName { get; set; }

        /// <summary>
        /// 推荐人ID
        /// </summary>
        public int IntroducerID { get; set; }

        /// <summary>
        /// 节点集合
        /// </summary>
        public List<Node> Nodes { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Order
        { get; set; }

        /// <summary>
        /// 病人ID
        /// </summary>
        public int PatID { get; set; }


		private int _vipCardID = 0;
		public int vipCardID
		{
			get { return _vipCardID; }
			set { _vipCardID = value; }
		}

		/// <summary>
		/// Points and reward both start at zero for a new node.
		/// </summary>
		private double _integral = 0;
		public double Integral
		{
			get { return _integral; }
			set { _integral = value; }
		}
		private double _Reward = 0;
		public double Reward
		{
			get { return _Reward; }
			set { _Reward = value; }
		}
    }
}
