namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SuspendedItem : Schema {
        private SuspendedItem suspendedItem1Field;

        private ObjReference objReferenceField;

        private long deletedTimeField;

        private string whoDeletedItField;

        private string originalGroupIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SuspendedItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SuspendedItem SuspendedItem1 {
            get {
                return this.suspendedItem1Field;
            }
            set {
                this.suspendedItem1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long DeletedTime {
            get {
                return this.deletedTimeField;
            }
            set {
                this.deletedTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WhoDeletedIt {
            get {
                return this.whoDeletedItField;
            }
            set {
                this.whoDeletedItField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string OriginalGroupId {
            get {
                return this.originalGroupIdField;
            }
            set {
                this.originalGroupIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RecycleBin : Schema {
        private SuspendedItem[] suspendedItemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SuspendedItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SuspendedItem[] SuspendedItem {
            get {
                return this.suspendedItemField;
            }
            set {
                this.suspendedItemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ObjectPool : Schema {
        private RecycleBin recycleBinField;

        private FwIdsLibraryPool fwIdsLibraryPoolField;

        private SoftwarePackagePool softwarePackagePoolField;

        private SemServerListPool semServerListPoolField;

        private FwNetworkServicePool fwNetworkServicePoolField;

        private FwNetworkInterfacePool fwNetworkInterfacePoolField;

        private FwFirewallPolicyPool fwFirewallPolicyPoolField;

        private HiHostIntegrityPolicyPool hiHostIntegrityPolicyPoolField;

        private HiReqTemplateLibraryPool hiReqTemplateLibraryPoolField;

        private OpAppProtTemplateLibraryPool opAppProtTemplateLibraryPoolField;

        private OpAppProtectionPolicyPool opAppProtectionPolicyPoolField;

        private ComputerImagePool computerImagePoolField;

        private BufferOverrunAppComPackPool bufferOverrunAppComPackPoolField;

        private OpDevicePool opDevicePoolField;

        private AvPolicyPool avPolicyPoolField;

        private MemPolicyPool memPolicyPoolField;

        private LicensingSettingPool licensingSettingPoolField;

        private FwNetworkHostGroupPool fwNetworkHostGroupPoolField;

        private AdminDefinedScanPool adminDefinedScanPoolField;

        private MacAdminDefinedScanPool macAdminDefinedScanPoolField;

        private LinuxAdminDefinedScanPool linuxAdminDefinedScanPoolField;

        private PolicyOverridePool policyOverridePoolField;

        private LuPolicyPool luPolicyPoolField;

        private HidPolicyPool hidPolicyPoolField;

        private LuContentPolicyPool luContentPolicyPoolField;

        private ClientInstallationSettingsPool clientInstallationSettingsPoolField;

        private ClientInstallationFeaturesPool clientInstallationFeaturesPoolField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public RecycleBin RecycleBin {
            get {
                return this.recycleBinField;
            }
            set {
                this.recycleBinField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwIdsLibraryPool FwIdsLibraryPool {
            get {
                return this.fwIdsLibraryPoolField;
            }
            set {
                this.fwIdsLibraryPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SoftwarePackagePool SoftwarePackagePool {
            get {
                return this.softwarePackagePoolField;
            }
            set {
                this.softwarePackagePoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemServerListPool SemServerListPool {
            get {
                return this.semServerListPoolField;
            }
            set {
                this.semServerListPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwNetworkServicePool FwNetworkServicePool {
            get {
                return this.fwNetworkServicePoolField;
            }
            set {
                this.fwNetworkServicePoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwNetworkInterfacePool FwNetworkInterfacePool {
            get {
                return this.fwNetworkInterfacePoolField;
            }
            set {
                this.fwNetworkInterfacePoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwFirewallPolicyPool FwFirewallPolicyPool {
            get {
                return this.fwFirewallPolicyPoolField;
            }
            set {
                this.fwFirewallPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiHostIntegrityPolicyPool HiHostIntegrityPolicyPool {
            get {
                return this.hiHostIntegrityPolicyPoolField;
            }
            set {
                this.hiHostIntegrityPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HiReqTemplateLibraryPool HiReqTemplateLibraryPool {
            get {
                return this.hiReqTemplateLibraryPoolField;
            }
            set {
                this.hiReqTemplateLibraryPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpAppProtTemplateLibraryPool OpAppProtTemplateLibraryPool {
            get {
                return this.opAppProtTemplateLibraryPoolField;
            }
            set {
                this.opAppProtTemplateLibraryPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpAppProtectionPolicyPool OpAppProtectionPolicyPool {
            get {
                return this.opAppProtectionPolicyPoolField;
            }
            set {
                this.opAppProtectionPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ComputerImagePool ComputerImagePool {
            get {
                return this.computerImagePoolField;
            }
            set {
                this.computerImagePoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BufferOverrunAppComPackPool BufferOverrunAppComPackPool {
            get {
                return this.bufferOverrunAppComPackPoolField;
            }
            set {
                this.bufferOverrunAppComPackPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public OpDevicePool OpDevicePool {
            get {
                return this.opDevicePoolField;
            }
            set {
                this.opDevicePoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AvPolicyPool AvPolicyPool {
            get {
                return this.avPolicyPoolField;
            }
            set {
                this.avPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemPolicyPool MemPolicyPool {
            get {
                return this.memPolicyPoolField;
            }
            set {
                this.memPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LicensingSettingPool LicensingSettingPool {
            get {
                return this.licensingSettingPoolField;
            }
            set {
                this.licensingSettingPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FwNetworkHostGroupPool FwNetworkHostGroupPool {
            get {
                return this.fwNetworkHostGroupPoolField;
            }
            set {
                this.fwNetworkHostGroupPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AdminDefinedScanPool AdminDefinedScanPool {
            get {
                return this.adminDefinedScanPoolField;
            }
            set {
                this.adminDefinedScanPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MacAdminDefinedScanPool MacAdminDefinedScanPool {
            get {
                return this.macAdminDefinedScanPoolField;
            }
            set {
                this.macAdminDefinedScanPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LinuxAdminDefinedScanPool LinuxAdminDefinedScanPool {
            get {
                return this.linuxAdminDefinedScanPoolField;
            }
            set {
                this.linuxAdminDefinedScanPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PolicyOverridePool PolicyOverridePool {
            get {
                return this.policyOverridePoolField;
            }
            set {
                this.policyOverridePoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuPolicyPool LuPolicyPool {
            get {
                return this.luPolicyPoolField;
            }
            set {
                this.luPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HidPolicyPool HidPolicyPool {
            get {
                return this.hidPolicyPoolField;
            }
            set {
                this.hidPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public LuContentPolicyPool LuContentPolicyPool {
            get {
                return this.luContentPolicyPoolField;
            }
            set {
                this.luContentPolicyPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ClientInstallationSettingsPool ClientInstallationSettingsPool {
            get {
                return this.clientInstallationSettingsPoolField;
            }
            set {
                this.clientInstallationSettingsPoolField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ClientInstallationFeaturesPool ClientInstallationFeaturesPool {
            get {
                return this.clientInstallationFeaturesPoolField;
            }
            set {
                this.clientInstallationFeaturesPoolField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HiReqTemplateLibraryPool : Schema {
        private ObjReference[] objReferenceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ObjReference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ObjReference[] ObjReference {
            get {
                return this.objReferenceField;
            }
            set {
                this.objReferenceField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnforcerPrivilege : Schema {
        private PrivilegeValue privilegeValueField;

        private string refEnforcerIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefEnforcerId {
            get {
                return this.refEnforcerIdField;
            }
            set {
                this.refEnforcerIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PrivilegeValue : Schema {
        private int privilegeField;

        public PrivilegeValue() {
            this.privilegeField = 0;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(0)]
        public int Privilege {
            get {
                return this.privilegeField;
            }
            set {
                this.privilegeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnforcerGroupPrivilege : Schema {
        private PrivilegeValue privilegeValueField;

        private EnforcerPrivilege[] enforcerPrivilegeField;

        private string refEnforcerGroupIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EnforcerPrivilege", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcerPrivilege[] EnforcerPrivilege {
            get {
                return this.enforcerPrivilegeField;
            }
            set {
                this.enforcerPrivilegeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefEnforcerGroupId {
            get {
                return this.refEnforcerGroupIdField;
            }
            set {
                this.refEnforcerGroupIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class EnforcerGroupPrivilegeSet : Schema {
        private PrivilegeValue privilegeValueField;

        private EnforcerGroupPrivilege[] enforcerGroupPrivilegeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EnforcerGroupPrivilege", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcerGroupPrivilege[] EnforcerGroupPrivilege {
            get {
                return this.enforcerGroupPrivilegeField;
            }
            set {
                this.enforcerGroupPrivilegeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerPrivilege : Schema {
        private PrivilegeValue privilegeValueField;

        private string refServerIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefServerId {
            get {
                return this.refServerIdField;
            }
            set {
                this.refServerIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServerPrivilegeSet : Schema {
        private PrivilegeValue privilegeValueField;

        private ServerPrivilege[] serverPrivilegeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ServerPrivilege", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ServerPrivilege[] ServerPrivilege {
            get {
                return this.serverPrivilegeField;
            }
            set {
                this.serverPrivilegeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DatabasePrivilege : Schema {
        private PrivilegeValue privilegeValueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SitePrivilege : Schema {
        private PrivilegeValue privilegeValueField;

        private DatabasePrivilege databasePrivilegeField;

        private ServerPrivilegeSet serverPrivilegeSetField;

        private EnforcerGroupPrivilegeSet enforcerGroupPrivilegeSetField;

        private string refSiteIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DatabasePrivilege DatabasePrivilege {
            get {
                return this.databasePrivilegeField;
            }
            set {
                this.databasePrivilegeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ServerPrivilegeSet ServerPrivilegeSet {
            get {
                return this.serverPrivilegeSetField;
            }
            set {
                this.serverPrivilegeSetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EnforcerGroupPrivilegeSet EnforcerGroupPrivilegeSet {
            get {
                return this.enforcerGroupPrivilegeSetField;
            }
            set {
                this.enforcerGroupPrivilegeSetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RefSiteId {
            get {
                return this.refSiteIdField;
            }
            set {
                this.refSiteIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SitePrivilegeSet : Schema {
        private PrivilegeValue privilegeValueField;

        private SitePrivilege[] sitePrivilegeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PrivilegeValue PrivilegeValue {
            get {
                return this.privilegeValueField;
            }
            set {
                this.privilegeValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SitePrivilege", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SitePrivilege[] SitePrivilege {
            get {
                return this.sitePrivilegeField;
            }
            set {
                this.sitePrivilegeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReadOnlyClientGroup : Schema {
        private GroupId[] groupIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("GroupId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GroupId[] GroupId {
            get {
                return this.groupIdField;
            }
            set {
                this.groupIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DisallowedClientGroup : Schema {
        private GroupId[] groupIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("GroupId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GroupId[] GroupId {
            get {
                return this.groupIdField;
            }
            set {
                this.groupIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AllowedClientGroup : Schema {
        private GroupId[] groupIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("GroupId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public GroupId[] GroupId {
            get {
                return this.groupIdField;
            }
            set {
                this.groupIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SemAdminPrivilege : Schema {
        private AllowedClientGroup allowedClientGroupField;

        private DisallowedClientGroup disallowedClientGroupField;

        private ReadOnlyClientGroup readOnlyClientGroupField;

        private SitePrivilegeSet sitePrivilegeSetField;

        private string allowedPaneField;

        private string disallowedFeatureField;

        private string allowedLegacyDomainField;

        private string allowedLegacyGroupField;

        private string allowedLegacyServerField;

        private string allowedComputerField;

        private string allowedIPField;

        private string disallowedCommandField;

        private bool allowReadOnlyRunCommandsField;

        private SemAdminPrivilegePackagePrivilege packagePrivilegeField;

        public SemAdminPrivilege() {
            this.allowReadOnlyRunCommandsField = false;
            this.packagePrivilegeField = SemAdminPrivilegePackagePrivilege.FULL_ACCESS;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AllowedClientGroup AllowedClientGroup {
            get {
                return this.allowedClientGroupField;
            }
            set {
                this.allowedClientGroupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DisallowedClientGroup DisallowedClientGroup {
            get {
                return this.disallowedClientGroupField;
            }
            set {
                this.disallowedClientGroupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ReadOnlyClientGroup ReadOnlyClientGroup {
            get {
                return this.readOnlyClientGroupField;
            }
            set {
                this.readOnlyClientGroupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SitePrivilegeSet SitePrivilegeSet {
            get {
                return this.sitePrivilegeSetField;
            }
            set {
                this.sitePrivilegeSetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowedPane {
            get {
                return this.allowedPaneField;
            }
            set {
                this.allowedPaneField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DisallowedFeature {
            get {
                return this.disallowedFeatureField;
            }
            set {
                this.disallowedFeatureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowedLegacyDomain {
            get {
                return this.allowedLegacyDomainField;
            }
            set {
                this.allowedLegacyDomainField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowedLegacyGroup {
            get {
                return this.allowedLegacyGroupField;
            }
            set {
                this.allowedLegacyGroupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowedLegacyServer {
            get {
                return this.allowedLegacyServerField;
            }
            set {
                this.allowedLegacyServerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowedComputer {
            get {
                return this.allowedComputerField;
            }
            set {
                this.allowedComputerField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AllowedIP {
            get {
                return this.allowedIPField;
            }
            set {
                this.allowedIPField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DisallowedCommand {
            get {
                return this.disallowedCommandField;
            }
            set {
                this.disallowedCommandField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AllowReadOnlyRunCommands {
            get {
                return this.allowReadOnlyRunCommandsField;
            }
            set {
                this.allowReadOnlyRunCommandsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(SemAdminPrivilegePackagePrivilege.FULL_ACCESS)]
        public SemAdminPrivilegePackagePrivilege PackagePrivilege {
            get {
                return this.packagePrivilegeField;
            }
            set {
                this.packagePrivilegeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ACLItem : Schema {
        private SemAdministrator semAdministratorField;

        private SemAdminPrivilege semAdminPrivilegeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemAdministrator SemAdministrator {
            get {
                return this.semAdministratorField;
            }
            set {
                this.semAdministratorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SemAdminPrivilege SemAdminPrivilege {
            get {
                return this.semAdminPrivilegeField;
            }
            set {
                this.semAdminPrivilegeField = value;
            }
        }
    }
}
