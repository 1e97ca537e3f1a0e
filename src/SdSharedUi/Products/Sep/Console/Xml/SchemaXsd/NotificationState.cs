namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NotificationState : Schema {
        private int loginNotificationTickField;

        private bool loginNotificationTickFieldSpecified;

        private int systemNotificationTickField;

        private bool systemNotificationTickFieldSpecified;

        private int securityAlertNotificationTickField;

        private bool securityAlertNotificationTickFieldSpecified;

        private int trafficAlertNotificationTickField;

        private bool trafficAlertNotificationTickFieldSpecified;

        private int lanSensorNotificationTickField;

        private bool lanSensorNotificationTickFieldSpecified;

        private int clientGroupChangeNotificationTickField;

        private bool clientGroupChangeNotificationTickFieldSpecified;

        private int appLearningNotificationTickField;

        private bool appLearningNotificationTickFieldSpecified;

        private long loginNotificationUSNField;

        private bool loginNotificationUSNFieldSpecified;

        private long systemNotificationUSNField;

        private bool systemNotificationUSNFieldSpecified;

        private long securityAlertNotificationUSNField;

        private bool securityAlertNotificationUSNFieldSpecified;

        private long trafficAlertNotificationUSNField;

        private bool trafficAlertNotificationUSNFieldSpecified;

        private long lanSensorNotificationUSNField;

        private bool lanSensorNotificationUSNFieldSpecified;

        private long clientGroupChangeNotificationUSNField;

        private bool clientGroupChangeNotificationUSNFieldSpecified;

        private long appLearningNotificationUSNField;

        private bool appLearningNotificationUSNFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LoginNotificationTick {
            get {
                return this.loginNotificationTickField;
            }
            set {
                this.loginNotificationTickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoginNotificationTickSpecified {
            get {
                return this.loginNotificationTickFieldSpecified;
            }
            set {
                this.loginNotificationTickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SystemNotificationTick {
            get {
                return this.systemNotificationTickField;
            }
            set {
                this.systemNotificationTickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SystemNotificationTickSpecified {
            get {
                return this.systemNotificationTickFieldSpecified;
            }
            set {
                this.systemNotificationTickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SecurityAlertNotificationTick {
            get {
                return this.securityAlertNotificationTickField;
            }
            set {
                this.securityAlertNotificationTickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SecurityAlertNotificationTickSpecified {
            get {
                return this.securityAlertNotificationTickFieldSpecified;
            }
            set {
                this.securityAlertNotificationTickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int TrafficAlertNotificationTick {
            get {
                return this.trafficAlertNotificationTickField;
            }
            set {
                this.trafficAlertNotificationTickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TrafficAlertNotificationTickSpecified {
            get {
                return this.trafficAlertNotificationTickFieldSpecified;
            }
            set {
                this.trafficAlertNotificationTickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int LanSensorNotificationTick {
            get {
                return this.lanSensorNotificationTickField;
            }
            set {
                this.lanSensorNotificationTickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LanSensorNotificationTickSpecified {
            get {
                return this.lanSensorNotificationTickFieldSpecified;
            }
            set {
                this.lanSensorNotificationTickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ClientGroupChangeNotificationTick {
            get {
                return this.clientGroupChangeNotificationTickField;
            }
            set {
                this.clientGroupChangeNotificationTickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClientGroupChangeNotificationTickSpecified {
            get {
                return this.clientGroupChangeNotificationTickFieldSpecified;
            }
            set {
                this.clientGroupChangeNotificationTickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int AppLearningNotificationTick {
            get {
                return this.appLearningNotificationTickField;
            }
            set {
                this.appLearningNotificationTickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AppLearningNotificationTickSpecified {
            get {
                return this.appLearningNotificationTickFieldSpecified;
            }
            set {
                this.appLearningNotificationTickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LoginNotificationUSN {
            get {
                return this.loginNotificationUSNField;
            }
            set {
                this.loginNotificationUSNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoginNotificationUSNSpecified {
            get {
                return this.loginNotificationUSNFieldSpecified;
            }
            set {
                this.loginNotificationUSNFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long SystemNotificationUSN {
            get {
                return this.systemNotificationUSNField;
            }
            set {
                this.systemNotificationUSNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SystemNotificationUSNSpecified {
            get {
                return this.systemNotificationUSNFieldSpecified;
            }
            set {
                this.systemNotificationUSNFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long SecurityAlertNotificationUSN {
            get {
                return this.securityAlertNotificationUSNField;
            }
            set {
                this.securityAlertNotificationUSNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SecurityAlertNotificationUSNSpecified {
            get {
                return this.securityAlertNotificationUSNFieldSpecified;
            }
            set {
                this.securityAlertNotificationUSNFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long TrafficAlertNotificationUSN {
            get {
                return this.trafficAlertNotificationUSNField;
            }
            set {
                this.trafficAlertNotificationUSNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TrafficAlertNotificationUSNSpecified {
            get {
                return this.trafficAlertNotificationUSNFieldSpecified;
            }
            set {
                this.trafficAlertNotificationUSNFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LanSensorNotificationUSN {
            get {
                return this.lanSensorNotificationUSNField;
            }
            set {
                this.lanSensorNotificationUSNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LanSensorNotificationUSNSpecified {
            get {
                return this.lanSensorNotificationUSNFieldSpecified;
            }
            set {
                this.lanSensorNotificationUSNFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ClientGroupChangeNotificationUSN {
            get {
                return this.clientGroupChangeNotificationUSNField;
            }
            set {
                this.clientGroupChangeNotificationUSNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClientGroupChangeNotificationUSNSpecified {
            get {
                return this.clientGroupChangeNotificationUSNFieldSpecified;
            }
            set {
                this.clientGroupChangeNotificationUSNFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long AppLearningNotificationUSN {
            get {
                return this.appLearningNotificationUSNField;
            }
            set {
                this.appLearningNotificationUSNField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AppLearningNotificationUSNSpecified {
            get {
                return this.appLearningNotificationUSNFieldSpecified;
            }
            set {
                this.appLearningNotificationUSNFieldSpecified = value;
            }
        }
    }
}
