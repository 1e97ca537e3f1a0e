namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AvScanSettings : Schema {
        
        private ScanProgressOptions scanProgressOptionsField;
        
        private bool delayScanWhenRunningOnBatteriesField;
        
        private bool allowScanWithoutLoginField;
        
        private bool notificationWhenLoggedOffField;
        
        private bool runStartupScanOnLoginField;
        
        private bool allowUserModifyStartupScansField;
        
        private bool runQuickScanOnNewDefsField;
        
        public AvScanSettings() {
            this.delayScanWhenRunningOnBatteriesField = true;
            this.allowScanWithoutLoginField = true;
            this.notificationWhenLoggedOffField = true;
            this.runStartupScanOnLoginField = false;
            this.allowUserModifyStartupScansField = true;
            this.runQuickScanOnNewDefsField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ScanProgressOptions ScanProgressOptions {
            get {
                return this.scanProgressOptionsField;
            }
            set {
                this.scanProgressOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DelayScanWhenRunningOnBatteries {
            get {
                return this.delayScanWhenRunningOnBatteriesField;
            }
            set {
                this.delayScanWhenRunningOnBatteriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowScanWithoutLogin {
            get {
                return this.allowScanWithoutLoginField;
            }
            set {
                this.allowScanWithoutLoginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool NotificationWhenLoggedOff {
            get {
                return this.notificationWhenLoggedOffField;
            }
            set {
                this.notificationWhenLoggedOffField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RunStartupScanOnLogin {
            get {
                return this.runStartupScanOnLoginField;
            }
            set {
                this.runStartupScanOnLoginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowUserModifyStartupScans {
            get {
                return this.allowUserModifyStartupScansField;
            }
            set {
                this.allowUserModifyStartupScansField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RunQuickScanOnNewDefs {
            get {
                return this.runQuickScanOnNewDefsField;
            }
            set {
                this.runQuickScanOnNewDefsField = value;
            }
        }
    }
}
