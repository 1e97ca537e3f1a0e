namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class LicenseChain : Schema {
        private ElsLicense[] elsLicenseField;

        private string idField;

        private long endDateField;

        private bool endDateFieldSpecified;

        private long expireDateField;

        private bool expireDateFieldSpecified;

        private long warnDateField;

        private bool warnDateFieldSpecified;

        private string checksumField;

        private int meterCountField;

        private bool meterCountFieldSpecified;

        private int graceCountField;

        private bool graceCountFieldSpecified;

        private LicenseChainClientProductType clientProductTypeField;

        private bool clientProductTypeFieldSpecified;

        private string renewalURLField;

        private bool suspendedField;

        public LicenseChain() {
            this.suspendedField = false;
        }

        [System.Xml.Serialization.XmlElementAttribute("ElsLicense", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ElsLicense[] ElsLicense {
            get {
                return this.elsLicenseField;
            }
            set {
                this.elsLicenseField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long EndDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EndDateSpecified {
            get {
                return this.endDateFieldSpecified;
            }
            set {
                this.endDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ExpireDate {
            get {
                return this.expireDateField;
            }
            set {
                this.expireDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpireDateSpecified {
            get {
                return this.expireDateFieldSpecified;
            }
            set {
                this.expireDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long WarnDate {
            get {
                return this.warnDateField;
            }
            set {
                this.warnDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarnDateSpecified {
            get {
                return this.warnDateFieldSpecified;
            }
            set {
                this.warnDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Checksum {
            get {
                return this.checksumField;
            }
            set {
                this.checksumField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MeterCount {
            get {
                return this.meterCountField;
            }
            set {
                this.meterCountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MeterCountSpecified {
            get {
                return this.meterCountFieldSpecified;
            }
            set {
                this.meterCountFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int GraceCount {
            get {
                return this.graceCountField;
            }
            set {
                this.graceCountField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GraceCountSpecified {
            get {
                return this.graceCountFieldSpecified;
            }
            set {
                this.graceCountFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public LicenseChainClientProductType ClientProductType {
            get {
                return this.clientProductTypeField;
            }
            set {
                this.clientProductTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClientProductTypeSpecified {
            get {
                return this.clientProductTypeFieldSpecified;
            }
            set {
                this.clientProductTypeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RenewalURL {
            get {
                return this.renewalURLField;
            }
            set {
                this.renewalURLField = value;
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
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ClientPackageLicenseInfo : Schema {
        private string srcLicenseFilePathField;

        private string exportedLicenseFileNameField;

        private string licenseFileContentField;

        private bool packageNeedLicenseField;

        public ClientPackageLicenseInfo() {
            this.packageNeedLicenseField = true;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SrcLicenseFilePath {
            get {
                return this.srcLicenseFilePathField;
            }
            set {
                this.srcLicenseFilePathField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ExportedLicenseFileName {
            get {
                return this.exportedLicenseFileNameField;
            }
            set {
                this.exportedLicenseFileNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LicenseFileContent {
            get {
                return this.licenseFileContentField;
            }
            set {
                this.licenseFileContentField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PackageNeedLicense {
            get {
                return this.packageNeedLicenseField;
            }
            set {
                this.packageNeedLicenseField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IPLTechContactInfo : Schema {
        private string techContactFirstNameField;

        private string techContactLastNameField;

        private string techContactEmailAddressField;

        private string techContactPhoneNumberField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TechContactFirstName {
            get {
                return this.techContactFirstNameField;
            }
            set {
                this.techContactFirstNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TechContactLastName {
            get {
                return this.techContactLastNameField;
            }
            set {
                this.techContactLastNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TechContactEmailAddress {
            get {
                return this.techContactEmailAddressField;
            }
            set {
                this.techContactEmailAddressField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TechContactPhoneNumber {
            get {
                return this.techContactPhoneNumberField;
            }
            set {
                this.techContactPhoneNumberField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class IPLCompanyContactInfo : Schema {
        private string contactFirstNameField;

        private string contactLastNameField;

        private string contactEmailAddressField;

        private string contactPhoneNumberField;

        private string companyNameField;

        private string companyInfoAddress1Field;

        private string companyInfoAddress2Field;

        private string companyInfoAddress3Field;

        private string companyInfoCountryField;

        private string companyInfoStateField;

        private string companyInfoCityField;

        private string companyInfoPostalCodeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ContactFirstName {
            get {
                return this.contactFirstNameField;
            }
            set {
                this.contactFirstNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ContactLastName {
            get {
                return this.contactLastNameField;
            }
            set {
                this.contactLastNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ContactEmailAddress {
            get {
                return this.contactEmailAddressField;
            }
            set {
                this.contactEmailAddressField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ContactPhoneNumber {
            get {
                return this.contactPhoneNumberField;
            }
            set {
                this.contactPhoneNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyInfoAddress1 {
            get {
                return this.companyInfoAddress1Field;
            }
            set {
                this.companyInfoAddress1Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyInfoAddress2 {
            get {
                return this.companyInfoAddress2Field;
            }
            set {
                this.companyInfoAddress2Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyInfoAddress3 {
            get {
                return this.companyInfoAddress3Field;
            }
            set {
                this.companyInfoAddress3Field = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyInfoCountry {
            get {
                return this.companyInfoCountryField;
            }
            set {
                this.companyInfoCountryField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyInfoState {
            get {
                return this.companyInfoStateField;
            }
            set {
                this.companyInfoStateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyInfoCity {
            get {
                return this.companyInfoCityField;
            }
            set {
                this.companyInfoCityField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyInfoPostalCode {
            get {
                return this.companyInfoPostalCodeField;
            }
            set {
                this.companyInfoPostalCodeField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class License : Schema {
        private LicenseCode[] licenseCodeField;

        private OverdeployedLicense overdeployedLicenseField;

        private TrialwareLicense trialwareLicenseField;

        private UpgradeLicense upgradeLicenseField;

        private LicenseChain[] licenseChainField;

        private IPLCompanyContactInfo iPLCompanyContactInfoField;

        private IPLTechContactInfo iPLTechContactInfoField;

        private bool notifyAdminLicenseExpirationField;

        private bool notifyAdminLicenseExpirationFieldSpecified;

        private LicenseLicenseState licenseStateField;

        private bool licenseExpiredField;

        public License() {
            this.licenseStateField = LicenseLicenseState.UNKNOWN;
            this.licenseExpiredField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute("LicenseCode", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LicenseCode[] LicenseCode {
            get {
                return this.licenseCodeField;
            }
            set {
                this.licenseCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OverdeployedLicense OverdeployedLicense {
            get {
                return this.overdeployedLicenseField;
            }
            set {
                this.overdeployedLicenseField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TrialwareLicense TrialwareLicense {
            get {
                return this.trialwareLicenseField;
            }
            set {
                this.trialwareLicenseField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public UpgradeLicense UpgradeLicense {
            get {
                return this.upgradeLicenseField;
            }
            set {
                this.upgradeLicenseField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("LicenseChain", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LicenseChain[] LicenseChain {
            get {
                return this.licenseChainField;
            }
            set {
                this.licenseChainField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IPLCompanyContactInfo IPLCompanyContactInfo {
            get {
                return this.iPLCompanyContactInfoField;
            }
            set {
                this.iPLCompanyContactInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public IPLTechContactInfo IPLTechContactInfo {
            get {
                return this.iPLTechContactInfoField;
            }
            set {
                this.iPLTechContactInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool NotifyAdminLicenseExpiration {
            get {
                return this.notifyAdminLicenseExpirationField;
            }
            set {
                this.notifyAdminLicenseExpirationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NotifyAdminLicenseExpirationSpecified {
            get {
                return this.notifyAdminLicenseExpirationFieldSpecified;
            }
            set {
                this.notifyAdminLicenseExpirationFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(LicenseLicenseState.UNKNOWN)]
        public LicenseLicenseState LicenseState {
            get {
                return this.licenseStateField;
            }
            set {
                this.licenseStateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool LicenseExpired {
            get {
                return this.licenseExpiredField;
            }
            set {
                this.licenseExpiredField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SemSiteArray : Schema {
        private ObjReference[] objReferenceField;

        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SemDomainArray : Schema {
        private ObjReference[] objReferenceField;

        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RootAdministratorArray : Schema {
        private SemAdministrator[] semAdministratorField;

        [System.Xml.Serialization.XmlElementAttribute("SemAdministrator", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemAdministrator[] SemAdministrator {
            get {
                return this.semAdministratorField;
            }
            set {
                this.semAdministratorField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PresharedSecret : Schema {
        private string secretHashField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SecretHash {
            get {
                return this.secretHashField;
            }
            set {
                this.secretHashField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SemSiteFarm : Schema {
        private string idField;

        private string nameField;

        private string descriptionField;

        private string refIdField;

        private long creationTimeField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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
        public long CreationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CompanyInformation : Schema {
        private string companyNameField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class SemConfigRoot : TopLevelObject {
        private SemDomainArray semDomainArrayField;

        private RootAdministratorArray rootAdministratorArrayField;

        private SemSiteArray semSiteArrayField;

        private SemSiteFarm semSiteFarmField;

        private PresharedSecret presharedSecretField;

        private License licenseField;

        private ObjReference objReferenceField;

        private GlobalObjectPool globalObjectPoolField;

        private TelemetryMetadata telemetryMetadataField;

        private TelemetryClientInstallData telemetryClientInstallDataField;

        private PartnerInformation partnerInformationField;

        private CompanyInformation companyInformationField;

        private SpcGlobalConfig spcGlobalConfigField;

        private long latestSepNewsLastModifiedTimeField;

        private bool latestSepNewsLastModifiedTimeFieldSpecified;

        private string idField;

        private string formatVersionField;

        private string descriptionField;

        private int stateField;

        private bool isPSWRecoverableField;

        private SemConfigRootPrefferedCommSecurity prefferedCommSecurityField;

        public SemConfigRoot() {
            this.stateField = 1;
            this.isPSWRecoverableField = true;
            this.prefferedCommSecurityField = SemConfigRootPrefferedCommSecurity.HTTPS_ONLY;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemDomainArray SemDomainArray {
            get {
                return this.semDomainArrayField;
            }
            set {
                this.semDomainArrayField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RootAdministratorArray RootAdministratorArray {
            get {
                return this.rootAdministratorArrayField;
            }
            set {
                this.rootAdministratorArrayField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemSiteArray SemSiteArray {
            get {
                return this.semSiteArrayField;
            }
            set {
                this.semSiteArrayField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemSiteFarm SemSiteFarm {
            get {
                return this.semSiteFarmField;
            }
            set {
                this.semSiteFarmField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PresharedSecret PresharedSecret {
            get {
                return this.presharedSecretField;
            }
            set {
                this.presharedSecretField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public License License {
            get {
                return this.licenseField;
            }
            set {
                this.licenseField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GlobalObjectPool GlobalObjectPool {
            get {
                return this.globalObjectPoolField;
            }
            set {
                this.globalObjectPoolField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TelemetryMetadata TelemetryMetadata {
            get {
                return this.telemetryMetadataField;
            }
            set {
                this.telemetryMetadataField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TelemetryClientInstallData TelemetryClientInstallData {
            get {
                return this.telemetryClientInstallDataField;
            }
            set {
                this.telemetryClientInstallDataField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PartnerInformation PartnerInformation {
            get {
                return this.partnerInformationField;
            }
            set {
                this.partnerInformationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyInformation CompanyInformation {
            get {
                return this.companyInformationField;
            }
            set {
                this.companyInformationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SpcGlobalConfig SpcGlobalConfig {
            get {
                return this.spcGlobalConfigField;
            }
            set {
                this.spcGlobalConfigField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LatestSepNewsLastModifiedTime {
            get {
                return this.latestSepNewsLastModifiedTimeField;
            }
            set {
                this.latestSepNewsLastModifiedTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LatestSepNewsLastModifiedTimeSpecified {
            get {
                return this.latestSepNewsLastModifiedTimeFieldSpecified;
            }
            set {
                this.latestSepNewsLastModifiedTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FormatVersion {
            get {
                return this.formatVersionField;
            }
            set {
                this.formatVersionField = value;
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
        [System.ComponentModel.DefaultValueAttribute(1)]
        public int State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool IsPSWRecoverable {
            get {
                return this.isPSWRecoverableField;
            }
            set {
                this.isPSWRecoverableField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(SemConfigRootPrefferedCommSecurity.HTTPS_ONLY)]
        public SemConfigRootPrefferedCommSecurity PrefferedCommSecurity {
            get {
                return this.prefferedCommSecurityField;
            }
            set {
                this.prefferedCommSecurityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class SysAdministratorArray : TopLevelObject {
        private SemAdministrator[] semAdministratorField;

        private string idField;

        [System.Xml.Serialization.XmlElementAttribute("SemAdministrator", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemAdministrator[] SemAdministrator {
            get {
                return this.semAdministratorField;
            }
            set {
                this.semAdministratorField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
}
