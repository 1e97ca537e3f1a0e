namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LinuxAvScanPolicy : Schema {
        private ObjReference[] objReferenceField;

        private AvScanSettings avScanSettingsField;

        private CommandScan commandScanField;

        private HeuristicsOptions heuristicsOptionsField;

        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvScanSettings AvScanSettings {
            get {
                return this.avScanSettingsField;
            }
            set {
                this.avScanSettingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CommandScan CommandScan {
            get {
                return this.commandScanField;
            }
            set {
                this.commandScanField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HeuristicsOptions HeuristicsOptions {
            get {
                return this.heuristicsOptionsField;
            }
            set {
                this.heuristicsOptionsField = value;
            }
        }
    }
}
