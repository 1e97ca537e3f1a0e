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
    public class RenewLicensePlus : Schema {
        
        private LicenseChain licenseChainField;
        
        private ElsLicense elsLicenseField;
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LicenseChain LicenseChain {
            get {
                return this.licenseChainField;
            }
            set {
                this.licenseChainField = value;
            }
        }
        
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ElsLicense ElsLicense {
            get {
                return this.elsLicenseField;
            }
            set {
                this.elsLicenseField = value;
            }
        }
    }
}
