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

    public class CategoryField : Schema {
        [XmlAttributeAttribute()]
        public string FieldName {
            get {
                return this.fieldNameField;
            }
            set {
                this.fieldNameField = value;
            }
        }

        private Field[] fieldField;

        private GroupField[] groupFieldField;

        private MultiAttrField[] multiAttrFieldField;

        private string fieldNameField;

        [XmlElementAttribute("Field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Field[] Field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
            }
        }
        
        [XmlElementAttribute("GroupField", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GroupField[] GroupField {
            get {
                return this.groupFieldField;
            }
            set {
                this.groupFieldField = value;
            }
        }
        
        [XmlElementAttribute("MultiAttrField", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MultiAttrField[] MultiAttrField {
            get {
                return this.multiAttrFieldField;
            }
            set {
                this.multiAttrFieldField = value;
            }
        }
        
    }
}
