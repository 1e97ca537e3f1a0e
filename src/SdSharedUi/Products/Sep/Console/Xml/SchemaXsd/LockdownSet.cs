namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class LockdownSet : Schema {
    
    private AppliedImageArray appliedImageArrayField;
    
    private AdditionalAllowedFileArray additionalAllowedFileArrayField;
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AppliedImageArray AppliedImageArray {
      get {
        return this.appliedImageArrayField;
      }
      set {
        this.appliedImageArrayField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AdditionalAllowedFileArray AdditionalAllowedFileArray {
      get {
        return this.additionalAllowedFileArrayField;
      }
      set {
        this.additionalAllowedFileArrayField = value;
      }
    }
  }
}
