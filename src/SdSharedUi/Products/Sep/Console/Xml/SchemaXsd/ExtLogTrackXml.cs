namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExtLogSyslogTrack : Schema {

        private ExtLogTrackEntity[] extLogTrackEntityField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtLogTrackEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ExtLogTrackEntity[] ExtLogTrackEntity {
            get {
                return this.extLogTrackEntityField;
            }
            set {
                this.extLogTrackEntityField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExtLogTrackEntity : Schema {

        private ExtLogTrackEntityLogType logTypeField;

        private long usnField;

        private bool usnFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ExtLogTrackEntityLogType LogType {
            get {
                return this.logTypeField;
            }
            set {
                this.logTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long Usn {
            get {
                return this.usnField;
            }
            set {
                this.usnField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UsnSpecified {
            get {
                return this.usnFieldSpecified;
            }
            set {
                this.usnFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExtLogFileTrack : Schema {

        private ExtLogTrackEntity[] extLogTrackEntityField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtLogTrackEntity", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ExtLogTrackEntity[] ExtLogTrackEntity {
            get {
                return this.extLogTrackEntityField;
            }
            set {
                this.extLogTrackEntityField = value;
            }
        }
    }
}
