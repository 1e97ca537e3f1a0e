namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PauseOptions : Schema {
        private bool limitPauseTimeField;
        
        private int maxPauseMinutesField;
        
        private int maxNumberOfSnoozeField;
        
        private bool extendSnoozeTimeField;
        
        public PauseOptions() {
            this.limitPauseTimeField = false;
            this.maxPauseMinutesField = 60;
            this.maxNumberOfSnoozeField = 3;
            this.extendSnoozeTimeField = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LimitPauseTime {
            get {
                return this.limitPauseTimeField;
            }
            set {
                this.limitPauseTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(60)]
        public int MaxPauseMinutes {
            get {
                return this.maxPauseMinutesField;
            }
            set {
                this.maxPauseMinutesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(3)]
        public int MaxNumberOfSnooze {
            get {
                return this.maxNumberOfSnoozeField;
            }
            set {
                this.maxNumberOfSnoozeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ExtendSnoozeTime {
            get {
                return this.extendSnoozeTimeField;
            }
            set {
                this.extendSnoozeTimeField = value;
            }
        }
    }
}
