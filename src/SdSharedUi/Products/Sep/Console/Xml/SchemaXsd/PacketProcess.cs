namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PacketProcess : Schema {
        private bool enableField;

        private PacketProcessPacketProcess packetProcess1Field;

        public PacketProcess() {
            this.enableField = true;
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

        [System.Xml.Serialization.XmlAttributeAttribute("PacketProcess")]
        public PacketProcessPacketProcess PacketProcess1 {
            get {
                return this.packetProcess1Field;
            }
            set {
                this.packetProcess1Field = value;
            }
        }
    }
}
