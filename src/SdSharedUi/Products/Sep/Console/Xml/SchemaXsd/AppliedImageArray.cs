namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class AppliedImageArray : Schema {
    
    private AppliedImage[] appliedImageField;
    
    [System.Xml.Serialization.XmlElementAttribute("AppliedImage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AppliedImage[] AppliedImage {
      get {
        return this.appliedImageField;
      }
      set {
        this.appliedImageField = value;
      }
    }
  }
}
