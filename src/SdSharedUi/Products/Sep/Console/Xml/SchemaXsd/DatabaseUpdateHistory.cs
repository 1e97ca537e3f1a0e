namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class DatabaseUpdateHistory : Schema {
    
    private long updateTimeField;
    
    private string descriptionField;
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long UpdateTime {
      get {
        return this.updateTimeField;
      }
      set {
        this.updateTimeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Description {
      get {
        return this.descriptionField;
      }
      set {
        this.descriptionField = value;
      }
    }
  }
}
