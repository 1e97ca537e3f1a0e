namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MacExceptionList : Schema {
        private ExceptionEvent[] exceptionEventField;

        [System.Xml.Serialization.XmlElementAttribute("ExceptionEvent", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ExceptionEvent[] ExceptionEvent {
            get {
                return this.exceptionEventField;
            }
            set {
                this.exceptionEventField = value;
            }
        }
    }
}
