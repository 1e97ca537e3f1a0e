namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiSnooze : Schema {

        private bool enableField;

        private long minimumTimeField;

        private long maximumTimeField;

        private bool maximumTimeFieldSpecified;

        private long maxCancellationField;

        private bool maxCancellationFieldSpecified;
        
        /// <remarks/>
        public HiSnooze() {
            this.enableField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get => this.enableField;
            set => this.enableField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long MinimumTime {
            get => this.minimumTimeField;
            set => this.minimumTimeField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long MaximumTime {
            get => this.maximumTimeField;
            set => this.maximumTimeField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaximumTimeSpecified {
            get => this.maximumTimeFieldSpecified;
            set => this.maximumTimeFieldSpecified = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long MaxCancellation {
            get => this.maxCancellationField;
            set => this.maxCancellationField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxCancellationSpecified {
            get => this.maxCancellationFieldSpecified;
            set => this.maxCancellationFieldSpecified = value;
        }
    }
}
