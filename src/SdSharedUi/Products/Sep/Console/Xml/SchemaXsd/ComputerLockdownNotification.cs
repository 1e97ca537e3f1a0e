namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ComputerLockdownNotification : Schema {
    
    private bool enableField;
    
    private string additionalTextField;
    
    public ComputerLockdownNotification() {
      this.enableField = true;
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool Enable {
      get {
        return this.enableField;
      }
      set {
        this.enableField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string AdditionalText {
      get {
        return this.additionalTextField;
      }
      set {
        this.additionalTextField = value;
      }
    }
  }
}
