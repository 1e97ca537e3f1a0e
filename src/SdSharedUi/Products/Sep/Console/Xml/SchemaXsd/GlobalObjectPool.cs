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
    public class GlobalObjectPool : Schema {
        
        private LuDownloadedContentPool luDownloadedContentPoolField;
        
        private LuSesmContentCatalogPool luSesmContentCatalogPoolField;
        
        private HiReqTemplateLibraryPool hiReqTemplateLibraryPoolField;
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuDownloadedContentPool LuDownloadedContentPool {
            get {
                return this.luDownloadedContentPoolField;
            }
            set {
                this.luDownloadedContentPoolField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuSesmContentCatalogPool LuSesmContentCatalogPool {
            get {
                return this.luSesmContentCatalogPoolField;
            }
            set {
                this.luSesmContentCatalogPoolField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiReqTemplateLibraryPool HiReqTemplateLibraryPool {
            get {
                return this.hiReqTemplateLibraryPoolField;
            }
            set {
                this.hiReqTemplateLibraryPoolField = value;
            }
        }
    }
}
