namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class AdditionalAllowedFile : Schema {
    
    private OpFileNameMatchEntity opFileNameMatchEntityField;
    
    private AdditionalAllowedFileMode modeField;
    
    public AdditionalAllowedFile() {
      this.modeField = AdditionalAllowedFileMode.NORMAL;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public OpFileNameMatchEntity OpFileNameMatchEntity {
      get {
        return this.opFileNameMatchEntityField;
      }
      set {
        this.opFileNameMatchEntityField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(AdditionalAllowedFileMode.NORMAL)]
    public AdditionalAllowedFileMode Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }
  }
}
