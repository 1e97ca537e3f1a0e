namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HppNotifications : Schema {
        
        private bool displayAlertField;
        
        private bool lockDisplayAlertField;
        
        private bool promptTerminateProcessField;
        
        private bool lockPromptTerminateProcessField;
        
        private bool promptStopServiceField;
        
        private bool lockPromptStopServiceField;
        
        public HppNotifications() {
            this.displayAlertField = true;
            this.lockDisplayAlertField = false;
            this.promptTerminateProcessField = false;
            this.lockPromptTerminateProcessField = false;
            this.promptStopServiceField = false;
            this.lockPromptStopServiceField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayAlert {
            get {
                return this.displayAlertField;
            }
            set {
                this.displayAlertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockDisplayAlert {
            get {
                return this.lockDisplayAlertField;
            }
            set {
                this.lockDisplayAlertField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool PromptTerminateProcess {
            get {
                return this.promptTerminateProcessField;
            }
            set {
                this.promptTerminateProcessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockPromptTerminateProcess {
            get {
                return this.lockPromptTerminateProcessField;
            }
            set {
                this.lockPromptTerminateProcessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool PromptStopService {
            get {
                return this.promptStopServiceField;
            }
            set {
                this.promptStopServiceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockPromptStopService {
            get {
                return this.lockPromptStopServiceField;
            }
            set {
                this.lockPromptStopServiceField = value;
            }
        }
    }
}
