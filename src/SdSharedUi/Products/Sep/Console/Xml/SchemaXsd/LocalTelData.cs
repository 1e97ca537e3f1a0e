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

    public class LocalTelData : Schema {
        private CategoryField[] categoryFieldField;

        [XmlElementAttribute("CategoryField", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CategoryField[] CategoryField {
            get {
                return this.categoryFieldField;
            }
            set {
                this.categoryFieldField = value;
            }
        }
    }
}
