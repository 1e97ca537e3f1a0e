namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TimeFrame : Schema {
        private int startHourField;

        private int endHourField;

        private int startMinField;

        private int endMinField;

        public TimeFrame() {
            this.startHourField = 0;
            this.endHourField = 24;
            this.startMinField = 0;
            this.endMinField = 0;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int StartHour {
            get {
                return this.startHourField;
            }
            set {
                this.startHourField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(24)]
        public int EndHour {
            get {
                return this.endHourField;
            }
            set {
                this.endHourField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int StartMin {
            get {
                return this.startMinField;
            }
            set {
                this.startMinField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int EndMin {
            get {
                return this.endMinField;
            }
            set {
                this.endMinField = value;
            }
        }
    }
}
