namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class AppAuthenticationProtection : Schema {
    
    private ExcludedAppArray excludedAppArrayField;
    
    private bool enableField;
    
    private bool enableDllAuthenticationField;
    
    private AppAuthenticationProtectionAction actionField;
    
    private string additionalTextField;
    
    private bool allowNewDllField;
    
    private bool allowDllChangeField;
    
    private bool allowKnownNewDllField;
    
    public AppAuthenticationProtection() {
      this.enableField = true;
      this.enableDllAuthenticationField = false;
      this.allowNewDllField = false;
      this.allowDllChangeField = false;
      this.allowKnownNewDllField = false;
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
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool EnableDllAuthentication {
      get {
        return this.enableDllAuthenticationField;
      }
      set {
        this.enableDllAuthenticationField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public AppAuthenticationProtectionAction Action {
      get {
        return this.actionField;
      }
      set {
        this.actionField = value;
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
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool AllowNewDll {
      get {
        return this.allowNewDllField;
      }
      set {
        this.allowNewDllField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool AllowDllChange {
      get {
        return this.allowDllChangeField;
      }
      set {
        this.allowDllChangeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool AllowKnownNewDll {
      get {
        return this.allowKnownNewDllField;
      }
      set {
        this.allowKnownNewDllField = value;
      }
    }
  }
}
