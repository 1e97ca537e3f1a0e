namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HiNotification : Schema {

        private HiNotificationOnFailure hiNotificationOnFailureField;

        private HiNotificationOnPassAfterFailure hiNotificationOnPassAfterFailureField;

        private HiNotificationOnSnooze hiNotificationOnSnoozeField;

        private bool enableField;
        
        /// <remarks/>
        public HiNotification() {
            this.enableField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiNotificationOnFailure HiNotificationOnFailure {
            get => this.hiNotificationOnFailureField;
            set => this.hiNotificationOnFailureField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiNotificationOnPassAfterFailure HiNotificationOnPassAfterFailure {
            get => this.hiNotificationOnPassAfterFailureField;
            set => this.hiNotificationOnPassAfterFailureField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiNotificationOnSnooze HiNotificationOnSnooze {
            get => this.hiNotificationOnSnoozeField;
            set => this.hiNotificationOnSnoozeField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get => this.enableField;
            set => this.enableField = value;
        }
    }
}
