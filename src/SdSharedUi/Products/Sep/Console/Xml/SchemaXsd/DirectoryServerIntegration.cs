namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    
    public class DirectoryServerIntegration : Schema {
        private DirectoryServer[] directoryServerField;

        private bool enableField;

        private int syncFreqField;

        private bool syncFreqFieldSpecified;

        public DirectoryServerIntegration() {
            this.enableField = true;
        }
        
        [XmlElementAttribute("DirectoryServer", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DirectoryServer[] DirectoryServer {
            get {
                return this.directoryServerField;
            }
            set {
                this.directoryServerField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public int SyncFreq {
            get {
                return this.syncFreqField;
            }
            set {
                this.syncFreqField = value;
            }
        }
        
        [XmlIgnoreAttribute()]
        public bool SyncFreqSpecified {
            get {
                return this.syncFreqFieldSpecified;
            }
            set {
                this.syncFreqFieldSpecified = value;
            }
        }
    }
}
