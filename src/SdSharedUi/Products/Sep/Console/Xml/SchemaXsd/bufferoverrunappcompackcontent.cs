namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BufferOverrunAppComPackContent : Schema {
        private BufferOverrunAppComCode[] bufferOverrunAppComCodeField;

        [XmlElement("BufferOverrunAppComCode", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BufferOverrunAppComCode[] BufferOverrunAppComCode {
            get {
                return this.bufferOverrunAppComCodeField;
            }
            set {
                this.bufferOverrunAppComCodeField = value;
            }
        }
    }
}
