namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ServerCertificate : Schema {
    
    private bool enableSignatureValidationField;
    
    public ServerCertificate() {
      this.enableSignatureValidationField = true;
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool EnableSignatureValidation {
      get {
        return this.enableSignatureValidationField;
      }
      set {
        this.enableSignatureValidationField = value;
      }
    }
  }
}
