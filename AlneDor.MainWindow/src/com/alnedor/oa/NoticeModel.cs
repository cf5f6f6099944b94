namespace AlneDor.MainWindow.com.alnedor.oa {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NoticeModel {
        
        private string titleField;
        
        private System.DateTime operTimeField;
        
        private string urlField;
        
        private string authorField;
        
        private bool isTopField;

        /// <remarks/>
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime OperTime {
            get {
                return this.operTimeField;
            }
            set {
                this.operTimeField = value;
            }
        }
        
        /// <remarks/>
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
        
        /// <remarks/>
        public string Author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
            }
        }
        
        /// <remarks/>
        public bool IsTop {
            get {
                return this.isTopField;
            }
            set {
                this.isTopField = value;
            }
        }
    }
}
