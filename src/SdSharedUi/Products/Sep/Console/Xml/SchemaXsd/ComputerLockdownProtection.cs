namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class ComputerLockdownProtection : Schema {
    
    private ComputerLockdownNotification computerLockdownNotificationField;
    
    private LockdownSet lockdownSetField;
    
    private bool enableField;
    
    private ComputerLockdownProtectionMode modeField;
    
    private bool blacklistEnabledField;
    
    private long testItemsLastModifiedTimeField;
    
    private bool testItemsLastModifiedTimeFieldSpecified;
    
    public ComputerLockdownProtection() {
      this.enableField = true;
      this.modeField = ComputerLockdownProtectionMode.TEST;
      this.blacklistEnabledField = false;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public ComputerLockdownNotification ComputerLockdownNotification {
      get {
        return this.computerLockdownNotificationField;
      }
      set {
        this.computerLockdownNotificationField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LockdownSet LockdownSet {
      get {
        return this.lockdownSetField;
      }
      set {
        this.lockdownSetField = value;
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
    [System.ComponentModel.DefaultValueAttribute(ComputerLockdownProtectionMode.TEST)]
    public ComputerLockdownProtectionMode Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool BlacklistEnabled {
      get {
        return this.blacklistEnabledField;
      }
      set {
        this.blacklistEnabledField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long TestItemsLastModifiedTime {
      get {
        return this.testItemsLastModifiedTimeField;
      }
      set {
        this.testItemsLastModifiedTimeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TestItemsLastModifiedTimeSpecified {
      get {
        return this.testItemsLastModifiedTimeFieldSpecified;
      }
      set {
        this.testItemsLastModifiedTimeFieldSpecified = value;
      }
    }
  }
}
