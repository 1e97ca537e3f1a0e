namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeltaParams : Schema {
        
        private CompressParams compressParamsField;
        
        private DecompressParams decompressParamsField;
        
        private string typeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompressParams CompressParams {
            get {
                return this.compressParamsField;
            }
            set {
                this.compressParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DecompressParams DecompressParams {
            get {
                return this.decompressParamsField;
            }
            set {
                this.decompressParamsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ClientDeltaSupport : Schema {
        
        private DeltaParameters deltaParametersField;
        
        private DeltaOptions deltaOptionsField;
        
        private DeltaParams[] deltaParamsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeltaParameters DeltaParameters {
            get {
                return this.deltaParametersField;
            }
            set {
                this.deltaParametersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeltaOptions DeltaOptions {
            get {
                return this.deltaOptionsField;
            }
            set {
                this.deltaOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DeltaParams", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DeltaParams[] DeltaParams {
            get {
                return this.deltaParamsField;
            }
            set {
                this.deltaParamsField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuClientRegistration : Schema {
        
        private ClientDeltaSupport clientDeltaSupportField;
        
        private LegacyMoniker[] legacyMonikerField;
        
        private string productField;
        
        private string versionField;
        
        private string languageField;
        
        private string monikerField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ClientDeltaSupport ClientDeltaSupport {
            get {
                return this.clientDeltaSupportField;
            }
            set {
                this.clientDeltaSupportField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LegacyMoniker", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LegacyMoniker[] LegacyMoniker {
            get {
                return this.legacyMonikerField;
            }
            set {
                this.legacyMonikerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Moniker {
            get {
                return this.monikerField;
            }
            set {
                this.monikerField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuServerRegistration : Schema {
        
        private string productField;
        
        private string versionField;
        
        private string languageField;
        
        private string monikerField;
        
        private LuServerRegistrationDeltaType deltaTypeField;
        
        private string shortNameField;
        
        private bool registerComClassIdField;
        
        private string groupMonikerField;
        
        private string hubMonikerField;
        
        private LuServerRegistrationManagedBy managedByField;
        
        public LuServerRegistration() {
            this.deltaTypeField = LuServerRegistrationDeltaType.NONE;
            this.registerComClassIdField = false;
            this.managedByField = LuServerRegistrationManagedBy.UNMANAGED;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Moniker {
            get {
                return this.monikerField;
            }
            set {
                this.monikerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LuServerRegistrationDeltaType.NONE)]
        public LuServerRegistrationDeltaType DeltaType {
            get {
                return this.deltaTypeField;
            }
            set {
                this.deltaTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ShortName {
            get {
                return this.shortNameField;
            }
            set {
                this.shortNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool RegisterComClassId {
            get {
                return this.registerComClassIdField;
            }
            set {
                this.registerComClassIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string GroupMoniker {
            get {
                return this.groupMonikerField;
            }
            set {
                this.groupMonikerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string HubMoniker {
            get {
                return this.hubMonikerField;
            }
            set {
                this.hubMonikerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LuServerRegistrationManagedBy.UNMANAGED)]
        public LuServerRegistrationManagedBy ManagedBy {
            get {
                return this.managedByField;
            }
            set {
                this.managedByField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuRegistration : Schema {
        
        private LocalizedStrings[] localizedStringsField;
        
        private LuServerRegistration luServerRegistrationField;
        
        private LuClientRegistration luClientRegistrationField;
        
        private bool suspendedField;
        
        private string targetClientPlatformField;
        
        private LuRegistrationTargetProduct targetProductField;
        
        private bool obsoleteField;
        
        private LuRegistrationTargetSize targetSizeField;
        
        public LuRegistration() {
            this.suspendedField = false;
            this.targetClientPlatformField = "All";
            this.targetProductField = LuRegistrationTargetProduct.ALL;
            this.obsoleteField = false;
            this.targetSizeField = LuRegistrationTargetSize.ANY;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LocalizedStrings", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LocalizedStrings[] LocalizedStrings {
            get {
                return this.localizedStringsField;
            }
            set {
                this.localizedStringsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuServerRegistration LuServerRegistration {
            get {
                return this.luServerRegistrationField;
            }
            set {
                this.luServerRegistrationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuClientRegistration LuClientRegistration {
            get {
                return this.luClientRegistrationField;
            }
            set {
                this.luClientRegistrationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Suspended {
            get {
                return this.suspendedField;
            }
            set {
                this.suspendedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("All")]
        public string TargetClientPlatform {
            get {
                return this.targetClientPlatformField;
            }
            set {
                this.targetClientPlatformField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LuRegistrationTargetProduct.ALL)]
        public LuRegistrationTargetProduct TargetProduct {
            get {
                return this.targetProductField;
            }
            set {
                this.targetProductField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Obsolete {
            get {
                return this.obsoleteField;
            }
            set {
                this.obsoleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LuRegistrationTargetSize.ANY)]
        public LuRegistrationTargetSize TargetSize {
            get {
                return this.targetSizeField;
            }
            set {
                this.targetSizeField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LocalizedStrings : Schema {
        
        private string localeField;
        
        private string displayNameField;
        
        private string aliasField;
        
        private string descriptionField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Locale {
            get {
                return this.localeField;
            }
            set {
                this.localeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Alias {
            get {
                return this.aliasField;
            }
            set {
                this.aliasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuContentCategory : Schema {
        
        private LocalizedStrings[] localizedStringsField;
        
        private LuRegistration[] luRegistrationField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        private bool serverOnlyField;
        
        private bool reversableField;
        
        public LuContentCategory() {
            this.serverOnlyField = false;
            this.reversableField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LocalizedStrings", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LocalizedStrings[] LocalizedStrings {
            get {
                return this.localizedStringsField;
            }
            set {
                this.localizedStringsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LuRegistration", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuRegistration[] LuRegistration {
            get {
                return this.luRegistrationField;
            }
            set {
                this.luRegistrationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ServerOnly {
            get {
                return this.serverOnlyField;
            }
            set {
                this.serverOnlyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reversable {
            get {
                return this.reversableField;
            }
            set {
                this.reversableField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuContentCategoryGroup : Schema {
        
        private LocalizedStrings[] localizedStringsField;
        
        private LuContentCategory[] luContentCategoryField;
        
        private string nameField;
        
        private string descriptionField;
        
        private string refIdField;
        
        [System.Xml.Serialization.XmlElementAttribute("LocalizedStrings", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LocalizedStrings[] LocalizedStrings {
            get {
                return this.localizedStringsField;
            }
            set {
                this.localizedStringsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LuContentCategory", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuContentCategory[] LuContentCategory {
            get {
                return this.luContentCategoryField;
            }
            set {
                this.luContentCategoryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuContentSizeSelection : Schema {
        
        private string categoryNameField;
        
        private int downloadSizeField;
        
        public LuContentSizeSelection() {
            this.downloadSizeField = ((int)(0));
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CategoryName {
            get {
                return this.categoryNameField;
            }
            set {
                this.categoryNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((int)(0)))]
        public int DownloadSize {
            get {
                return this.downloadSizeField;
            }
            set {
                this.downloadSizeField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuContentSizeSelections : Schema {
        
        private LuContentSizeSelection[] luContentSizeSelectionField;
        
        [System.Xml.Serialization.XmlElementAttribute("LuContentSizeSelection", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuContentSizeSelection[] LuContentSizeSelection {
            get {
                return this.luContentSizeSelectionField;
            }
            set {
                this.luContentSizeSelectionField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuSupportedClientPlatforms : Schema {
        
        private LuSupportedClientPlatform[] luSupportedClientPlatformField;
        
        [System.Xml.Serialization.XmlElementAttribute("LuSupportedClientPlatform", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuSupportedClientPlatform[] LuSupportedClientPlatform {
            get {
                return this.luSupportedClientPlatformField;
            }
            set {
                this.luSupportedClientPlatformField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Filter : Schema {
        
        private string targetTypeField;
        
        private string versionField;
        
        private string targetProductField;
        
        private string targetClientPlatformField;
        
        private bool obsoleteField;
        
        private bool obsoleteFieldSpecified;
        
        private bool suspendedField;
        
        private bool suspendedFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TargetType {
            get {
                return this.targetTypeField;
            }
            set {
                this.targetTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TargetProduct {
            get {
                return this.targetProductField;
            }
            set {
                this.targetProductField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TargetClientPlatform {
            get {
                return this.targetClientPlatformField;
            }
            set {
                this.targetClientPlatformField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Obsolete {
            get {
                return this.obsoleteField;
            }
            set {
                this.obsoleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObsoleteSpecified {
            get {
                return this.obsoleteFieldSpecified;
            }
            set {
                this.obsoleteFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Suspended {
            get {
                return this.suspendedField;
            }
            set {
                this.suspendedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SuspendedSpecified {
            get {
                return this.suspendedFieldSpecified;
            }
            set {
                this.suspendedFieldSpecified = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Filters : Schema {
        
        private Filter[] filterField;
        
        private string commentField;
        
        [System.Xml.Serialization.XmlElementAttribute("Filter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Filter[] Filter {
            get {
                return this.filterField;
            }
            set {
                this.filterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuCategory : Schema {
        
        private Filters filtersField;
        
        private string categoryNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Filters Filters {
            get {
                return this.filtersField;
            }
            set {
                this.filtersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CategoryName {
            get {
                return this.categoryNameField;
            }
            set {
                this.categoryNameField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuCategories : Schema {
        
        private LuCategory[] luCategoryField;
        
        [System.Xml.Serialization.XmlElementAttribute("LuCategory", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuCategory[] LuCategory {
            get {
                return this.luCategoryField;
            }
            set {
                this.luCategoryField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuConfig : Schema {
        
        private LuDownloadSchedule luDownloadScheduleField;
        
        private LuCategoryName[] luCategoryNameField;
        
        private LuCategories luCategoriesField;
        
        private LuSupportLanguage[] luSupportLanguageField;
        
        private LuContentSourceInfo luContentSourceInfoField;
        
        private LuSupportedClientPlatforms luSupportedClientPlatformsField;
        
        private LuContentSizeSelections luContentSizeSelectionsField;
        
        private int numberOfRevisionsField;

        private bool extractFullPackageField;
        
        public LuConfig() {
            this.numberOfRevisionsField = 42;
            this.extractFullPackageField = false;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuDownloadSchedule LuDownloadSchedule {
            get {
                return this.luDownloadScheduleField;
            }
            set {
                this.luDownloadScheduleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LuCategoryName", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuCategoryName[] LuCategoryName {
            get {
                return this.luCategoryNameField;
            }
            set {
                this.luCategoryNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuCategories LuCategories {
            get {
                return this.luCategoriesField;
            }
            set {
                this.luCategoriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LuSupportLanguage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuSupportLanguage[] LuSupportLanguage {
            get {
                return this.luSupportLanguageField;
            }
            set {
                this.luSupportLanguageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuContentSourceInfo LuContentSourceInfo {
            get {
                return this.luContentSourceInfoField;
            }
            set {
                this.luContentSourceInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuSupportedClientPlatforms LuSupportedClientPlatforms {
            get {
                return this.luSupportedClientPlatformsField;
            }
            set {
                this.luSupportedClientPlatformsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuContentSizeSelections LuContentSizeSelections {
            get {
                return this.luContentSizeSelectionsField;
            }
            set {
                this.luContentSizeSelectionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(((int)(42)))]
        public int NumberOfRevisions {
            get {
                return this.numberOfRevisionsField;
            }
            set {
                this.numberOfRevisionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool ExtractFullPackage {
            get {
                return this.extractFullPackageField;
            }
            set {
                this.extractFullPackageField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuDownloadSchedule : Schema {
        
        private LuDownloadRandomness luDownloadRandomnessField;
        
        private LUScheduleAdditionalOptions lUScheduleAdditionalOptionsField;
        
        private bool enabledField;
        
        private LuDownloadScheduleFrequency frequencyField;
        
        private int frequencyIntervalField;
        
        private bool specifyTimeRangeField;
        
        private bool specifyTimeRangeFieldSpecified;
        
        private long startTimeField;
        
        private bool startTimeFieldSpecified;
        
        private long endTimeField;
        
        private bool endTimeFieldSpecified;
        
        private LuDownloadScheduleDayOfWeek dayOfWeekField;
        
        private bool dayOfWeekFieldSpecified;
        
        private bool allowRetryField;
        
        private int retryWindowField;
        
        private int retryIntervalField;
        
        private bool isChangedByConsoleField;
        
        private bool idleDetectionField;
        
        public LuDownloadSchedule() {
            this.enabledField = false;
            this.frequencyField = LuDownloadScheduleFrequency.HOURLY;
            this.frequencyIntervalField = 240;
            this.allowRetryField = true;
            this.retryWindowField = 1;
            this.retryIntervalField = 15;
            this.isChangedByConsoleField = false;
            this.idleDetectionField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuDownloadRandomness LuDownloadRandomness {
            get {
                return this.luDownloadRandomnessField;
            }
            set {
                this.luDownloadRandomnessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LUScheduleAdditionalOptions LUScheduleAdditionalOptions {
            get {
                return this.lUScheduleAdditionalOptionsField;
            }
            set {
                this.lUScheduleAdditionalOptionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LuDownloadScheduleFrequency.HOURLY)]
        public LuDownloadScheduleFrequency Frequency {
            get {
                return this.frequencyField;
            }
            set {
                this.frequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(240)]
        public int FrequencyInterval {
            get {
                return this.frequencyIntervalField;
            }
            set {
                this.frequencyIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool SpecifyTimeRange {
            get {
                return this.specifyTimeRangeField;
            }
            set {
                this.specifyTimeRangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpecifyTimeRangeSpecified {
            get {
                return this.specifyTimeRangeFieldSpecified;
            }
            set {
                this.specifyTimeRangeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartTimeSpecified {
            get {
                return this.startTimeFieldSpecified;
            }
            set {
                this.startTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndTimeSpecified {
            get {
                return this.endTimeFieldSpecified;
            }
            set {
                this.endTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LuDownloadScheduleDayOfWeek DayOfWeek {
            get {
                return this.dayOfWeekField;
            }
            set {
                this.dayOfWeekField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DayOfWeekSpecified {
            get {
                return this.dayOfWeekFieldSpecified;
            }
            set {
                this.dayOfWeekFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AllowRetry {
            get {
                return this.allowRetryField;
            }
            set {
                this.allowRetryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int RetryWindow {
            get {
                return this.retryWindowField;
            }
            set {
                this.retryWindowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(15)]
        public int RetryInterval {
            get {
                return this.retryIntervalField;
            }
            set {
                this.retryIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool IsChangedByConsole {
            get {
                return this.isChangedByConsoleField;
            }
            set {
                this.isChangedByConsoleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IdleDetection {
            get {
                return this.idleDetectionField;
            }
            set {
                this.idleDetectionField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LuDownloadRandomness : Schema {
        
        private bool enabledField;
        
        private int randomizeTimeField;
        
        private bool randomizeTimeFieldSpecified;
        
        public LuDownloadRandomness() {
            this.enabledField = true;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RandomizeTime {
            get {
                return this.randomizeTimeField;
            }
            set {
                this.randomizeTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RandomizeTimeSpecified {
            get {
                return this.randomizeTimeFieldSpecified;
            }
            set {
                this.randomizeTimeFieldSpecified = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LUScheduleAdditionalOptions : Schema {

        private LUAvDefinitionCheck lUAvDefinitionCheckField;

        private LUChannelFailoverMode lUChannelFailoverModeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LUAvDefinitionCheck LUAvDefinitionCheck {
            get {
                return this.lUAvDefinitionCheckField;
            }
            set {
                this.lUAvDefinitionCheckField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LUChannelFailoverMode LUChannelFailoverMode {
            get {
                return this.lUChannelFailoverModeField;
            }
            set {
                this.lUChannelFailoverModeField = value;
            }
        }
    }
}
