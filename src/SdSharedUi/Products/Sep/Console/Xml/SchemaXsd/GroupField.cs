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
    public class GroupField : Schema {
        
        private MultiAttrField[] multiAttrFieldField;
        
        private Field[] fieldField;
        
        private string fieldNameField;
        
        [XmlElementAttribute("MultiAttrField", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MultiAttrField[] MultiAttrField {
            get {
                return this.multiAttrFieldField;
            }
            set {
                this.multiAttrFieldField = value;
            }
        }
        
        [XmlElementAttribute("Field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Field[] Field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string FieldName {
            get {
                return this.fieldNameField;
            }
            set {
                this.fieldNameField = value;
            }
        }
    }
}
