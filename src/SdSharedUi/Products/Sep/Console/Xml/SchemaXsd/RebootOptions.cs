namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class RebootOptions : Schema {
    
    private RebootOptionsRebootMethod rebootMethodField;
    
    private RebootOptionsRebootSchedule rebootScheduleField;
    
    private RebootOptionsRebootDay rebootDayField;
    
    private int rebootMinutesField;
    
    private bool randomizeField;
    
    private int randomizeHoursField;
    
    private bool promptUserField;
    
    private RebootOptionsPromptType promptTypeField;
    
    private string promptMessageField;
    
    private int displayTimeoutField;
    
    private int countdownField;
    
    private int maxSnoozeCountField;
    
    private int snoozeIntervalField;
    
    private bool hardRebootField;
    
    private bool autoRebootField;
    
    private bool lockedField;
    
    public RebootOptions() {
      this.rebootMethodField = RebootOptionsRebootMethod.CLIENT;
      this.rebootScheduleField = RebootOptionsRebootSchedule.LATER;
      this.rebootDayField = RebootOptionsRebootDay.TODAY;
      this.rebootMinutesField = 180;
      this.randomizeField = true;
      this.randomizeHoursField = 2;
      this.promptUserField = true;
      this.promptTypeField = RebootOptionsPromptType.SNOOZE;
      this.displayTimeoutField = 60;
      this.countdownField = 5;
      this.maxSnoozeCountField = 3;
      this.snoozeIntervalField = 60;
      this.hardRebootField = true;
      this.autoRebootField = true;
      this.lockedField = false;
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(RebootOptionsRebootMethod.CLIENT)]
    public RebootOptionsRebootMethod RebootMethod {
      get {
        return this.rebootMethodField;
      }
      set {
        this.rebootMethodField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(RebootOptionsRebootSchedule.LATER)]
    public RebootOptionsRebootSchedule RebootSchedule {
      get {
        return this.rebootScheduleField;
      }
      set {
        this.rebootScheduleField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(RebootOptionsRebootDay.TODAY)]
    public RebootOptionsRebootDay RebootDay {
      get {
        return this.rebootDayField;
      }
      set {
        this.rebootDayField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(180)]
    public int RebootMinutes {
      get {
        return this.rebootMinutesField;
      }
      set {
        this.rebootMinutesField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool Randomize {
      get {
        return this.randomizeField;
      }
      set {
        this.randomizeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(2)]
    public int RandomizeHours {
      get {
        return this.randomizeHoursField;
      }
      set {
        this.randomizeHoursField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool PromptUser {
      get {
        return this.promptUserField;
      }
      set {
        this.promptUserField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(RebootOptionsPromptType.SNOOZE)]
    public RebootOptionsPromptType PromptType {
      get {
        return this.promptTypeField;
      }
      set {
        this.promptTypeField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string PromptMessage {
      get {
        return this.promptMessageField;
      }
      set {
        this.promptMessageField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(60)]
    public int DisplayTimeout {
      get {
        return this.displayTimeoutField;
      }
      set {
        this.displayTimeoutField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(5)]
    public int Countdown {
      get {
        return this.countdownField;
      }
      set {
        this.countdownField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(3)]
    public int MaxSnoozeCount {
      get {
        return this.maxSnoozeCountField;
      }
      set {
        this.maxSnoozeCountField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(60)]
    public int SnoozeInterval {
      get {
        return this.snoozeIntervalField;
      }
      set {
        this.snoozeIntervalField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool HardReboot {
      get {
        return this.hardRebootField;
      }
      set {
        this.hardRebootField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool AutoReboot {
      get {
        return this.autoRebootField;
      }
      set {
        this.autoRebootField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool Locked {
      get {
        return this.lockedField;
      }
      set {
        this.lockedField = value;
      }
    }
  }
}
