namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class AppliedPolicyArray : Schema {
    
    private ObjReference[] objReferenceField;
    
    private bool enableField;
    
    private string descriptionField;
    
    public AppliedPolicyArray() {
      this.enableField = true;
    }
    
    [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public ObjReference[] ObjReference {
      get {
        return this.objReferenceField;
      }
      set {
        this.objReferenceField = value;
      }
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
