namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BASHNetworkSettings : Schema {
        
        private bool enabledField;
        
        private bool enableNetworkFileMonitoringField;
        
        private bool lockEnableNetworkFileMonitoringField;
        
        public BASHNetworkSettings() {
            this.enabledField = true;
            this.enableNetworkFileMonitoringField = true;
            this.lockEnableNetworkFileMonitoringField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableNetworkFileMonitoring {
            get {
                return this.enableNetworkFileMonitoringField;
            }
            set {
                this.enableNetworkFileMonitoringField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableNetworkFileMonitoring {
            get {
                return this.lockEnableNetworkFileMonitoringField;
            }
            set {
                this.lockEnableNetworkFileMonitoringField = value;
            }
        }
    }
}
