namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]

    public class TelemetryDataConfigSettings : Schema {
        private bool optInValueField;

        private string serverWebInterfaceUrlField;

        private int defaultDataCollectionIntervalField;

        private bool enableAnonymousTransferField;

        private bool enableInitialRandomDelayField;

        public TelemetryDataConfigSettings() {
            this.optInValueField = true;
            this.serverWebInterfaceUrlField = "https://telemetry.example:443/SEPM/";
            this.defaultDataCollectionIntervalField = 7;
            this.enableAnonymousTransferField = true;
            this.enableInitialRandomDelayField = true;
        }

        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool OptInValue {
            get {
                return this.optInValueField;
            }
            set {
                this.optInValueField = value;
            }
        }

        [XmlAttributeAttribute()]
        [DefaultValueAttribute("https://telemetry.example:443/SEPM/")]
        public string ServerWebInterfaceUrl {
            get {
                return this.serverWebInterfaceUrlField;
            }
            set {
                this.serverWebInterfaceUrlField = value;
            }
        }

        [XmlAttributeAttribute()]
        [DefaultValueAttribute(7)]
        public int DefaultDataCollectionInterval {
            get {
                return this.defaultDataCollectionIntervalField;
            }
            set {
                this.defaultDataCollectionIntervalField = value;
            }
        }

        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool EnableAnonymousTransfer {
            get {
                return this.enableAnonymousTransferField;
            }
            set {
                this.enableAnonymousTransferField = value;
            }
        }

        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool EnableInitialRandomDelay {
            get {
                return this.enableInitialRandomDelayField;
            }
            set {
                this.enableInitialRandomDelayField = value;
            }
        }
    }
}
