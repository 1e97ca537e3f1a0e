namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IdsTriggerExpiration : Schema {
        private long timeField;

        private long packetNumberField;

        [XmlAttribute()]
        public long Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }

        [XmlAttribute()]
        public long PacketNumber {
            get {
                return this.packetNumberField;
            }
            set {
                this.packetNumberField = value;
            }
        }
    }
}
