namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
  using System.Xml.Serialization;
  using System.ComponentModel;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  public class RepPrevalenceRule : Schema {
    
    private bool enableField;
    
    private RepPrevalenceRuleRepPrevalenceBand repPrevalenceBandField;
    
    public RepPrevalenceRule() {
      this.enableField = false;
      this.repPrevalenceBandField = RepPrevalenceRuleRepPrevalenceBand.FEWER5;
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool Enable {
      get {
        return this.enableField;
      }
      set {
        this.enableField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    [System.ComponentModel.DefaultValueAttribute(RepPrevalenceRuleRepPrevalenceBand.FEWER5)]
    public RepPrevalenceRuleRepPrevalenceBand RepPrevalenceBand {
      get {
        return this.repPrevalenceBandField;
      }
      set {
        this.repPrevalenceBandField = value;
      }
    }
  }
}
