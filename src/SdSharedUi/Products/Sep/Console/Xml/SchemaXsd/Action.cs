namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Action : Schema {
        private PacketProcess packetProcessField;

        private LogProcess logProcessField;

        private bool enableField;

        public Action() {
            this.enableField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PacketProcess PacketProcess {
            get {
                return this.packetProcessField;
            }
            set {
                this.packetProcessField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LogProcess LogProcess {
            get {
                return this.logProcessField;
            }
            set {
                this.logProcessField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }
    }
}
