/*
 * A data item with a name, an integer ID and a selection flag, meant for data binding. Each of the
 * three setters stores the new value and raises PropertyChanged with that property's name, even
 * when the value is unchanged, so any bound view re-reads it.
 */
using System.ComponentModel;

namespace AlneDor.Client.Base.BaseControl
{
    public class Node : INotifyPropertyChanged
    {
        private string _name;
        private int _id;
        private bool _isSelected;

        /// <summary>
        /// 使用节点名字、节点ID的构造函数
        /// </summary>
        /// <param name="name">节点名字</param>
        /// <param name="id">节点ID</param>
        public Node(string name,int id)
        {
            // The constructor assigns through the properties, so change notifications are raised,
            // but no handler can be attached yet.
            this.Name = name;
            this.ID = id;
        }
        /// <summary>
        /// 节点ID
        /// </summary>
        public int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 节点名字属性
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// 属性值变更报告方法开始
        /// </summary>
        /// <param name="propertyName"></param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and this check avoids a
            // NullReferenceException.
            if (null != this.PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
