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
    public class MultiAttrField : Schema {
        
        private AttrField[] attrFieldField;
        
        private string fieldNameField;
        
        private string sqlQueryField;
        
        private string numberOfFieldsField;
        
        private string countOfRowsField;
        
        private string fieldDataTypeField;
        
        private string isXMLField;
        
        private string xPathField;
        
        private string defaultField;
        
        [XmlElementAttribute("AttrField", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AttrField[] AttrField {
            get {
                return this.attrFieldField;
            }
            set {
                this.attrFieldField = value;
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
        
        [XmlAttributeAttribute()]
        public string SqlQuery {
            get {
                return this.sqlQueryField;
            }
            set {
                this.sqlQueryField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string NumberOfFields {
            get {
                return this.numberOfFieldsField;
            }
            set {
                this.numberOfFieldsField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string CountOfRows {
            get {
                return this.countOfRowsField;
            }
            set {
                this.countOfRowsField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string FieldDataType {
            get {
                return this.fieldDataTypeField;
            }
            set {
                this.fieldDataTypeField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string IsXML {
            get {
                return this.isXMLField;
            }
            set {
                this.isXMLField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string XPath {
            get {
                return this.xPathField;
            }
            set {
                this.xPathField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string @default {
            get {
                return this.defaultField;
            }
            set {
                this.defaultField = value;
            }
        }
    }
}
