namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class AppliedImage : Schema {
    
    private ObjReference objReferenceField;
    
    private AppliedImageMode modeField;
    
    public AppliedImage() {
      this.modeField = AppliedImageMode.NORMAL;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public ObjReference ObjReference {
      get {
        return this.objReferenceField;
      }
      set {
        this.objReferenceField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(AppliedImageMode.NORMAL)]
    public AppliedImageMode Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }
  }
}
