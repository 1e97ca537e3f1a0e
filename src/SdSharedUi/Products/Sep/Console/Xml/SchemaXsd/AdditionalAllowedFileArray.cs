namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class AdditionalAllowedFileArray : Schema {
    
    private AdditionalAllowedFile[] additionalAllowedFileField;
    
    [System.Xml.Serialization.XmlElementAttribute("AdditionalAllowedFile", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AdditionalAllowedFile[] AdditionalAllowedFile {
      get {
        return this.additionalAllowedFileField;
      }
      set {
        this.additionalAllowedFileField = value;
      }
    }
  }
}
