namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WebMailHeuristics : Schema {
        private bool enableOEHField;
        private bool lockEnableOEHField;
        private WebMailHeuristicsApplyModeEnableOEH applyModeEnableOEHField;
        private WebMailHeuristicsFirstAction firstActionField;
        private bool lockFirstActionField;
        private WebMailHeuristicsApplyModeFirstAction applyModeFirstActionField;
        private WebMailHeuristicsSecondAction secondActionField;
        private bool lockSecondActionField;
        private WebMailHeuristicsApplyModeSecondAction applyModeSecondActionField;

        public WebMailHeuristics() {
            this.enableOEHField = true;
            this.lockEnableOEHField = false;
            this.applyModeEnableOEHField = WebMailHeuristicsApplyModeEnableOEH.ADMIN;
            this.firstActionField = WebMailHeuristicsFirstAction.QUARANTINE_THREAT;
            this.lockFirstActionField = false;
            this.applyModeFirstActionField = WebMailHeuristicsApplyModeFirstAction.ADMIN;
            this.secondActionField = WebMailHeuristicsSecondAction.DELETE_THREAT;
            this.lockSecondActionField = false;
            this.applyModeSecondActionField = WebMailHeuristicsApplyModeSecondAction.ADMIN;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EnableOEH {
            get {
                return this.enableOEHField;
            }
            set {
                this.enableOEHField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockEnableOEH {
            get {
                return this.lockEnableOEHField;
            }
            set {
                this.lockEnableOEHField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(WebMailHeuristicsApplyModeEnableOEH.ADMIN)]
        public WebMailHeuristicsApplyModeEnableOEH ApplyModeEnableOEH {
            get {
                return this.applyModeEnableOEHField;
            }
            set {
                this.applyModeEnableOEHField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(WebMailHeuristicsFirstAction.QUARANTINE_THREAT)]
        public WebMailHeuristicsFirstAction FirstAction {
            get {
                return this.firstActionField;
            }
            set {
                this.firstActionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockFirstAction {
            get {
                return this.lockFirstActionField;
            }
            set {
                this.lockFirstActionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(WebMailHeuristicsApplyModeFirstAction.ADMIN)]
        public WebMailHeuristicsApplyModeFirstAction ApplyModeFirstAction {
            get {
                return this.applyModeFirstActionField;
            }
            set {
                this.applyModeFirstActionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(WebMailHeuristicsSecondAction.DELETE_THREAT)]
        public WebMailHeuristicsSecondAction SecondAction {
            get {
                return this.secondActionField;
            }
            set {
                this.secondActionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool LockSecondAction {
            get {
                return this.lockSecondActionField;
            }
            set {
                this.lockSecondActionField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(WebMailHeuristicsApplyModeSecondAction.ADMIN)]
        public WebMailHeuristicsApplyModeSecondAction ApplyModeSecondAction {
            get {
                return this.applyModeSecondActionField;
            }
            set {
                this.applyModeSecondActionField = value;
            }
        }
    }
}
