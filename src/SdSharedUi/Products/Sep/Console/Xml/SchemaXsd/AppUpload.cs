namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class AppUpload : Schema {
    
    private bool enableField;
    
    public AppUpload() {
      this.enableField = false;
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool Enable {
      get {
        return this.enableField;
      }
      set {
        this.enableField = value;
      }
    }
  }
}
