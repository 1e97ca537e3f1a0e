namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Schedule : Schema {
        private Diag.Ui.Products.Sep.Console.Xml.SchemaXsd.TimeFrame timeFrameField;

        private bool enableField;

        private int simpleFrequencyField;

        private bool simpleFrequencyFieldSpecified;

        private int frequencyIntervalField;

        private int startYearField;

        private bool startYearFieldSpecified;

        private string startMonthField;

        private string startDayOfMonthField;

        private string startDayOfWeekField;

        private string startHourField;

        private int startMinuteField;

        private int startSecondField;

        private int hourlyFrequencyField;

        public Schedule() {
            this.enableField = true;
            this.frequencyIntervalField = 1;
            this.startHourField = "0";
            this.startMinuteField = 0;
            this.startSecondField = 0;
            this.hourlyFrequencyField = 1;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Diag.Ui.Products.Sep.Console.Xml.SchemaXsd.TimeFrame TimeFrame {
            get {
                return this.timeFrameField;
            }
            set {
                this.timeFrameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enable {
            get {
                return this.enableField;
            }
            set {
                this.enableField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SimpleFrequency {
            get {
                return this.simpleFrequencyField;
            }
            set {
                this.simpleFrequencyField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SimpleFrequencySpecified {
            get {
                return this.simpleFrequencyFieldSpecified;
            }
            set {
                this.simpleFrequencyFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int FrequencyInterval {
            get {
                return this.frequencyIntervalField;
            }
            set {
                this.frequencyIntervalField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StartYear {
            get {
                return this.startYearField;
            }
            set {
                this.startYearField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartYearSpecified {
            get {
                return this.startYearFieldSpecified;
            }
            set {
                this.startYearFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartMonth {
            get {
                return this.startMonthField;
            }
            set {
                this.startMonthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartDayOfMonth {
            get {
                return this.startDayOfMonthField;
            }
            set {
                this.startDayOfMonthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string StartDayOfWeek {
            get {
                return this.startDayOfWeekField;
            }
            set {
                this.startDayOfWeekField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("0")]
        public string StartHour {
            get {
                return this.startHourField;
            }
            set {
                this.startHourField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int StartMinute {
            get {
                return this.startMinuteField;
            }
            set {
                this.startMinuteField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int StartSecond {
            get {
                return this.startSecondField;
            }
            set {
                this.startSecondField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int HourlyFrequency {
            get {
                return this.hourlyFrequencyField;
            }
            set {
                this.hourlyFrequencyField = value;
            }
        }
    }
}
