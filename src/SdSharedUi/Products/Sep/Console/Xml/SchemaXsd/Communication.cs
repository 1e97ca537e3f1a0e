namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class Communication : Schema {
    
    private AppUpload appUploadField;
    
    private ObjReference objReferenceField;
    
    private bool enableField;
    
    private CommunicationMode modeField;
    
    private long pollModeHeartbeatFreqField;
    
    private bool pollModeHeartbeatFreqFieldSpecified;
    
    private long pushModeKeepAliveHeartbeatFreqField;

    private bool pushModeKeepAliveHeartbeatFreqFieldSpecified;
    
    private long pushModeMaxConnectionTimeField;

    private bool pushModeMaxConnectionTimeFieldSpecified;
    
    private long uploadLogHeartbeatFreqField;

    private bool uploadLogHeartbeatFreqFieldSpecified;
    
    private long uploadOpStateHeartbeatFreqField;

    private bool uploadOpStateHeartbeatFreqFieldSpecified;
    
    private long uploadCmdStateHeartbeatFreqField;

    private bool uploadCmdStateHeartbeatFreqFieldSpecified;
    
    private bool downloadProfileField;
    
    private CommunicationRandomizationFrequency randomizationFrequencyField;
    
    private int randomizationRangeField;
    
    private bool randomizationEnabledField;
    
    private bool rememberCurrentGroupField;
    
    private bool rememberCurrentPolicyModeField;
    
    private bool allowClientUploadCriticalEventImmediatelyField;
    
    public Communication() {
      this.enableField = true;
      this.downloadProfileField = true;
      this.randomizationFrequencyField = CommunicationRandomizationFrequency.MINUTES;
      this.randomizationRangeField = 300;
      this.randomizationEnabledField = true;
      this.rememberCurrentGroupField = true;
      this.rememberCurrentPolicyModeField = true;
      this.allowClientUploadCriticalEventImmediatelyField = true;
    }
    
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public AppUpload AppUpload {
      get {
        return this.appUploadField;
      }
      set {
        this.appUploadField = value;
      }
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
    public CommunicationMode Mode {
      get {
        return this.modeField;
      }
      set {
        this.modeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long PollModeHeartbeatFreq {
      get {
        return this.pollModeHeartbeatFreqField;
      }
      set {
        this.pollModeHeartbeatFreqField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PollModeHeartbeatFreqSpecified {
      get {
        return this.pollModeHeartbeatFreqFieldSpecified;
      }
      set {
        this.pollModeHeartbeatFreqFieldSpecified = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long PushModeKeepAliveHeartbeatFreq {
      get {
        return this.pushModeKeepAliveHeartbeatFreqField;
      }
      set {
        this.pushModeKeepAliveHeartbeatFreqField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PushModeKeepAliveHeartbeatFreqSpecified {
      get {
        return this.pushModeKeepAliveHeartbeatFreqFieldSpecified;
      }
      set {
        this.pushModeKeepAliveHeartbeatFreqFieldSpecified = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long PushModeMaxConnectionTime {
      get {
        return this.pushModeMaxConnectionTimeField;
      }
      set {
        this.pushModeMaxConnectionTimeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool PushModeMaxConnectionTimeSpecified {
      get {
        return this.pushModeMaxConnectionTimeFieldSpecified;
      }
      set {
        this.pushModeMaxConnectionTimeFieldSpecified = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long UploadLogHeartbeatFreq {
      get {
        return this.uploadLogHeartbeatFreqField;
      }
      set {
        this.uploadLogHeartbeatFreqField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool UploadLogHeartbeatFreqSpecified {
      get {
        return this.uploadLogHeartbeatFreqFieldSpecified;
      }
      set {
        this.uploadLogHeartbeatFreqFieldSpecified = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long UploadOpStateHeartbeatFreq {
      get {
        return this.uploadOpStateHeartbeatFreqField;
      }
      set {
        this.uploadOpStateHeartbeatFreqField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool UploadOpStateHeartbeatFreqSpecified {
      get {
        return this.uploadOpStateHeartbeatFreqFieldSpecified;
      }
      set {
        this.uploadOpStateHeartbeatFreqFieldSpecified = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public long UploadCmdStateHeartbeatFreq {
      get {
        return this.uploadCmdStateHeartbeatFreqField;
      }
      set {
        this.uploadCmdStateHeartbeatFreqField = value;
      }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool UploadCmdStateHeartbeatFreqSpecified {
      get {
        return this.uploadCmdStateHeartbeatFreqFieldSpecified;
      }
      set {
        this.uploadCmdStateHeartbeatFreqFieldSpecified = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool DownloadProfile {
      get {
        return this.downloadProfileField;
      }
      set {
        this.downloadProfileField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(CommunicationRandomizationFrequency.MINUTES)]
    public CommunicationRandomizationFrequency RandomizationFrequency {
      get {
        return this.randomizationFrequencyField;
      }
      set {
        this.randomizationFrequencyField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(300)]
    public int RandomizationRange {
      get {
        return this.randomizationRangeField;
      }
      set {
        this.randomizationRangeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool RandomizationEnabled {
      get {
        return this.randomizationEnabledField;
      }
      set {
        this.randomizationEnabledField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool RememberCurrentGroup {
      get {
        return this.rememberCurrentGroupField;
      }
      set {
        this.rememberCurrentGroupField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool RememberCurrentPolicyMode {
      get {
        return this.rememberCurrentPolicyModeField;
      }
      set {
        this.rememberCurrentPolicyModeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool AllowClientUploadCriticalEventImmediately {
      get {
        return this.allowClientUploadCriticalEventImmediatelyField;
      }
      set {
        this.allowClientUploadCriticalEventImmediatelyField = value;
      }
    }
  }
}
