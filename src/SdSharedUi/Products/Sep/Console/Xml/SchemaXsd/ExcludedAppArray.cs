namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ExcludedAppArray : Schema {
    
    private Executable[] executableField;
    
    [System.Xml.Serialization.XmlElementAttribute("Executable", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public Executable[] Executable {
      get {
        return this.executableField;
      }
      set {
        this.executableField = value;
      }
    }
  }
}
