namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DBMaintenanceTaskState : Schema {

        private string taskNameField;

        private string serverIDField;

        private DBMaintenanceTaskStateStatus statusField;

        private DBMaintenanceTaskStateResult resultField;

        private long lastUpdateTimeField;

        private long startTimeField;

        private long nextStartTimeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TaskName {
            get {
                return this.taskNameField;
            }
            set {
                this.taskNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ServerID {
            get {
                return this.serverIDField;
            }
            set {
                this.serverIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DBMaintenanceTaskStateStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DBMaintenanceTaskStateResult Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LastUpdateTime {
            get {
                return this.lastUpdateTimeField;
            }
            set {
                this.lastUpdateTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long NextStartTime {
            get {
                return this.nextStartTimeField;
            }
            set {
                this.nextStartTimeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DBMaintenanceTaskStates : Schema {

        private DBMaintenanceTaskState[] dBMaintenanceTaskStateField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DBMaintenanceTaskState", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DBMaintenanceTaskState[] DBMaintenanceTaskState {
            get {
                return this.dBMaintenanceTaskStateField;
            }
            set {
                this.dBMaintenanceTaskStateField = value;
            }
        }
    }
}
