namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class BufferOverrunProtection : Schema {
    
    private OpAction opActionField;
    
    private ExcludedAppArray excludedAppArrayField;
    
    private AppliedBufferOverrunAppComPackArray appliedBufferOverrunAppComPackArrayField;
    
    private bool enableField;
    
    private BufferOverrunProtectionProcessToBeProtected processToBeProtectedField;
    
    public BufferOverrunProtection() {
      this.enableField = true;
      this.processToBeProtectedField = BufferOverrunProtectionProcessToBeProtected.ONLY_SERVICE;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public OpAction OpAction {
      get {
        return this.opActionField;
      }
      set {
        this.opActionField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public ExcludedAppArray ExcludedAppArray {
      get {
        return this.excludedAppArrayField;
      }
      set {
        this.excludedAppArrayField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AppliedBufferOverrunAppComPackArray AppliedBufferOverrunAppComPackArray {
      get {
        return this.appliedBufferOverrunAppComPackArrayField;
      }
      set {
        this.appliedBufferOverrunAppComPackArrayField = value;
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
    [System.ComponentModel.DefaultValueAttribute(BufferOverrunProtectionProcessToBeProtected.ONLY_SERVICE)]
    public BufferOverrunProtectionProcessToBeProtected ProcessToBeProtected {
      get {
        return this.processToBeProtectedField;
      }
      set {
        this.processToBeProtectedField = value;
      }
    }
  }
}
