namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuGeneralConfig : Schema {
        private bool allowLocalScheduleChangeField;

        private bool allowManualLiveUpdateField;

        private bool allowLocalProxySettingChangeField;

        private bool allowPatchByLiveUpdateField;

        private bool standardHttpHeadersField;

        private bool allowSecurityUpdatesDownloadField;

        private bool useLiveUpdateServerForSmallerAVContentPackagesField;

        public LuGeneralConfig() {
            this.allowLocalScheduleChangeField = false;
            this.allowManualLiveUpdateField = false;
            this.allowLocalProxySettingChangeField = false;
            this.allowPatchByLiveUpdateField = false;
            this.standardHttpHeadersField = true;
            this.allowSecurityUpdatesDownloadField = true;
            this.useLiveUpdateServerForSmallerAVContentPackagesField = true;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AllowLocalScheduleChange {
            get {
                return this.allowLocalScheduleChangeField;
            }
            set {
                this.allowLocalScheduleChangeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AllowManualLiveUpdate {
            get {
                return this.allowManualLiveUpdateField;
            }
            set {
                this.allowManualLiveUpdateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AllowLocalProxySettingChange {
            get {
                return this.allowLocalProxySettingChangeField;
            }
            set {
                this.allowLocalProxySettingChangeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AllowPatchByLiveUpdate {
            get {
                return this.allowPatchByLiveUpdateField;
            }
            set {
                this.allowPatchByLiveUpdateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool StandardHttpHeaders {
            get {
                return this.standardHttpHeadersField;
            }
            set {
                this.standardHttpHeadersField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowSecurityUpdatesDownload {
            get {
                return this.allowSecurityUpdatesDownloadField;
            }
            set {
                this.allowSecurityUpdatesDownloadField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool UseLiveUpdateServerForSmallerAVContentPackages {
            get {
                return this.useLiveUpdateServerForSmallerAVContentPackagesField;
            }
            set {
                this.useLiveUpdateServerForSmallerAVContentPackagesField = value;
            }
        }
    }
}
