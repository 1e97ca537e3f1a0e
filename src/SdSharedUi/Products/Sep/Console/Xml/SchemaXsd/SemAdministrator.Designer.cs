namespace Diag.Ui.Products.Sep.Console.Xml.SchemaXsd
{

	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class SemAdministrator : Schema
	{
		private AdminPayload adminPayloadField;
		private DirectoryAuthentication directoryAuthenticationField;
		private AdminPreference adminPreferenceField;
		private DisplayFilter displayFilterField;
		private RsaTempToken rsaTempTokenField;
		private string idField;
		private bool enableField;
		private string nameField;
		private string descriptionField;
		private string refIdField;
		private string fullNameField;
		private string emailAddressField;
		private string passwordHashField;
		private string randomPasswordHashField;
		private int passwordAgeField;
		private bool useSecurIdField;
		private SemAdministratorAuthenticationMethod authenticationMethodField;
		private bool authenticationMethodFieldSpecified;
		private long creationTimeField;
		private long randomPasswordCreationTimeField;
		private bool randomPasswordCreationTimeFieldSpecified;
		private int resetPasswordTimesField;
		private bool hasAdminLoggedInField;
		private bool disableCopyPolicyReminderField;
		private bool disableCIWReminderField;
		private string lastViewedVersionField;
		private string sAEPRefreshTokenField;
		private long sAEPRefreshTokenExpiresByField;
		private bool sAEPRefreshTokenExpiresByFieldSpecified;
		
		public SemAdministrator()
		{
			this.enableField = true;
			this.passwordAgeField = 60;
			this.useSecurIdField = false;
			this.resetPasswordTimesField = 0;
			this.hasAdminLoggedInField = false;
			this.disableCopyPolicyReminderField = false;
			this.disableCIWReminderField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AdminPayload AdminPayload
		{
			get
			{
				return this.adminPayloadField;
			}
			set
			{
				this.adminPayloadField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DirectoryAuthentication DirectoryAuthentication
		{
			get
			{
				return this.directoryAuthenticationField;
			}
			set
			{
				this.directoryAuthenticationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AdminPreference AdminPreference
		{
			get
			{
				return this.adminPreferenceField;
			}
			set
			{
				this.adminPreferenceField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DisplayFilter DisplayFilter
		{
			get
			{
				return this.displayFilterField;
			}
			set
			{
				this.displayFilterField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public RsaTempToken RsaTempToken
		{
			get
			{
				return this.rsaTempTokenField;
			}
			set
			{
				this.rsaTempTokenField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string Id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enable
		{
			get
			{
				return this.enableField;
			}
			set
			{
				this.enableField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string Name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string Description
		{
			get
			{
				return this.descriptionField;
			}
			set
			{
				this.descriptionField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string RefId
		{
			get
			{
				return this.refIdField;
			}
			set
			{
				this.refIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string FullName
		{
			get
			{
				return this.fullNameField;
			}
			set
			{
				this.fullNameField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string EmailAddress
		{
			get
			{
				return this.emailAddressField;
			}
			set
			{
				this.emailAddressField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string PasswordHash
		{
			get
			{
				return this.passwordHashField;
			}
			set
			{
				this.passwordHashField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string RandomPasswordHash
		{
			get
			{
				return this.randomPasswordHashField;
			}
			set
			{
				this.randomPasswordHashField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(60)]
		public int PasswordAge
		{
			get
			{
				return this.passwordAgeField;
			}
			set
			{
				this.passwordAgeField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool UseSecurId
		{
			get
			{
				return this.useSecurIdField;
			}
			set
			{
				this.useSecurIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public SemAdministratorAuthenticationMethod AuthenticationMethod
		{
			get
			{
				return this.authenticationMethodField;
			}
			set
			{
				this.authenticationMethodField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool AuthenticationMethodSpecified
		{
			get
			{
				return this.authenticationMethodFieldSpecified;
			}
			set
			{
				this.authenticationMethodFieldSpecified = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public long CreationTime
		{
			get
			{
				return this.creationTimeField;
			}
			set
			{
				this.creationTimeField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public long RandomPasswordCreationTime
		{
			get
			{
				return this.randomPasswordCreationTimeField;
			}
			set
			{
				this.randomPasswordCreationTimeField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool RandomPasswordCreationTimeSpecified
		{
			get
			{
				return this.randomPasswordCreationTimeFieldSpecified;
			}
			set
			{
				this.randomPasswordCreationTimeFieldSpecified = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(0)]
		public int ResetPasswordTimes
		{
			get
			{
				return this.resetPasswordTimesField;
			}
			set
			{
				this.resetPasswordTimesField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool HasAdminLoggedIn
		{
			get
			{
				return this.hasAdminLoggedInField;
			}
			set
			{
				this.hasAdminLoggedInField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool DisableCopyPolicyReminder
		{
			get
			{
				return this.disableCopyPolicyReminderField;
			}
			set
			{
				this.disableCopyPolicyReminderField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool DisableCIWReminder
		{
			get
			{
				return this.disableCIWReminderField;
			}
			set
			{
				this.disableCIWReminderField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string LastViewedVersion
		{
			get
			{
				return this.lastViewedVersionField;
			}
			set
			{
				this.lastViewedVersionField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string SAEPRefreshToken
		{
			get
			{
				return this.sAEPRefreshTokenField;
			}
			set
			{
				this.sAEPRefreshTokenField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public long SAEPRefreshTokenExpiresBy
		{
			get
			{
				return this.sAEPRefreshTokenExpiresByField;
			}
			set
			{
				this.sAEPRefreshTokenExpiresByField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool SAEPRefreshTokenExpiresBySpecified
		{
			get
			{
				return this.sAEPRefreshTokenExpiresByFieldSpecified;
			}
			set
			{
				this.sAEPRefreshTokenExpiresByFieldSpecified = value;
			}
		}
	}

	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class AdminPayload : Schema
	{
		private SemAdminNotification semAdminNotificationField;
		private LoginConfig loginConfigField;
		private bool doNotNotifyMtnLicenseExpirationField;
		
		public AdminPayload()
		{
			this.doNotNotifyMtnLicenseExpirationField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SemAdminNotification SemAdminNotification
		{
			get
			{
				return this.semAdminNotificationField;
			}
			set
			{
				this.semAdminNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public LoginConfig LoginConfig
		{
			get
			{
				return this.loginConfigField;
			}
			set
			{
				this.loginConfigField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool DoNotNotifyMtnLicenseExpiration
		{
			get
			{
				return this.doNotNotifyMtnLicenseExpirationField;
			}
			set
			{
				this.doNotNotifyMtnLicenseExpirationField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class SemAdminNotification : Schema
	{
		
		private MessageFlowControl messageFlowControlField;
		
		private GroupId[] groupIdField;
		
		private SecurityAlertNotification securityAlertNotificationField;
		
		private TrafficAlertNotification trafficAlertNotificationField;
		
		private LanSensorNotification lanSensorNotificationField;
		
		private LearnedAppNotification learnedAppNotificationField;
		
		private ClientGroupChangeNotification clientGroupChangeNotificationField;
		
		private LoginNotification loginNotificationField;
		
		private SystemNotification systemNotificationField;
		
		private ReportSubscription reportSubscriptionField;
		
		private bool enableField;
		
		private bool sendToSpecificRecipientField;
		
		private string specificToAddressField;
		
		private string specificCcAddressField;
		
		private bool allAlertUseSameGroupField;
		
		private bool monitorAllGroupsField;
		
		public SemAdminNotification()
		{
			this.enableField = true;
			this.sendToSpecificRecipientField = false;
			this.allAlertUseSameGroupField = false;
			this.monitorAllGroupsField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public MessageFlowControl MessageFlowControl
		{
			get
			{
				return this.messageFlowControlField;
			}
			set
			{
				this.messageFlowControlField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("GroupId", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public GroupId[] GroupId
		{
			get
			{
				return this.groupIdField;
			}
			set
			{
				this.groupIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SecurityAlertNotification SecurityAlertNotification
		{
			get
			{
				return this.securityAlertNotificationField;
			}
			set
			{
				this.securityAlertNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TrafficAlertNotification TrafficAlertNotification
		{
			get
			{
				return this.trafficAlertNotificationField;
			}
			set
			{
				this.trafficAlertNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public LanSensorNotification LanSensorNotification
		{
			get
			{
				return this.lanSensorNotificationField;
			}
			set
			{
				this.lanSensorNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public LearnedAppNotification LearnedAppNotification
		{
			get
			{
				return this.learnedAppNotificationField;
			}
			set
			{
				this.learnedAppNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ClientGroupChangeNotification ClientGroupChangeNotification
		{
			get
			{
				return this.clientGroupChangeNotificationField;
			}
			set
			{
				this.clientGroupChangeNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public LoginNotification LoginNotification
		{
			get
			{
				return this.loginNotificationField;
			}
			set
			{
				this.loginNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SystemNotification SystemNotification
		{
			get
			{
				return this.systemNotificationField;
			}
			set
			{
				this.systemNotificationField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ReportSubscription ReportSubscription
		{
			get
			{
				return this.reportSubscriptionField;
			}
			set
			{
				this.reportSubscriptionField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enable
		{
			get
			{
				return this.enableField;
			}
			set
			{
				this.enableField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool SendToSpecificRecipient
		{
			get
			{
				return this.sendToSpecificRecipientField;
			}
			set
			{
				this.sendToSpecificRecipientField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string SpecificToAddress
		{
			get
			{
				return this.specificToAddressField;
			}
			set
			{
				this.specificToAddressField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string SpecificCcAddress
		{
			get
			{
				return this.specificCcAddressField;
			}
			set
			{
				this.specificCcAddressField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool AllAlertUseSameGroup
		{
			get
			{
				return this.allAlertUseSameGroupField;
			}
			set
			{
				this.allAlertUseSameGroupField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool MonitorAllGroups
		{
			get
			{
				return this.monitorAllGroupsField;
			}
			set
			{
				this.monitorAllGroupsField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class MessageFlowControl : Schema
	{
		private MessageFlowControlMode modeField;
		private int messageDelayField;
		
		public MessageFlowControl()
		{
			this.messageDelayField = 3600;
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public MessageFlowControlMode Mode
		{
			get
			{
				return this.modeField;
			}
			set
			{
				this.modeField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(3600)]
		public int MessageDelay
		{
			get
			{
				return this.messageDelayField;
			}
			set
			{
				this.messageDelayField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class SecurityAlertNotification : Schema
	{
		
		private GroupId[] groupIdField;
		
		private bool enabledField;
		
		private bool monitorAllGroupsField;
		
		public SecurityAlertNotification()
		{
			this.enabledField = true;
			this.monitorAllGroupsField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("GroupId", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public GroupId[] GroupId
		{
			get
			{
				return this.groupIdField;
			}
			set
			{
				this.groupIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool MonitorAllGroups
		{
			get
			{
				return this.monitorAllGroupsField;
			}
			set
			{
				this.monitorAllGroupsField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TrafficAlertNotification : Schema
	{
		
		private GroupId[] groupIdField;
		
		private bool enabledField;
		
		private bool monitorAllGroupsField;
		
		public TrafficAlertNotification()
		{
			this.enabledField = true;
			this.monitorAllGroupsField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("GroupId", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public GroupId[] GroupId
		{
			get
			{
				return this.groupIdField;
			}
			set
			{
				this.groupIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool MonitorAllGroups
		{
			get
			{
				return this.monitorAllGroupsField;
			}
			set
			{
				this.monitorAllGroupsField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class LanSensorNotification : Schema
	{
		
		private GroupId[] groupIdField;
		
		private bool enabledField;
		
		private bool monitorAllGroupsField;
		
		public LanSensorNotification()
		{
			this.enabledField = true;
			this.monitorAllGroupsField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("GroupId", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public GroupId[] GroupId
		{
			get
			{
				return this.groupIdField;
			}
			set
			{
				this.groupIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool MonitorAllGroups
		{
			get
			{
				return this.monitorAllGroupsField;
			}
			set
			{
				this.monitorAllGroupsField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class LearnedAppNotification : Schema
	{
		
		private GroupId[] groupIdField;
		
		private bool enabledField;
		
		private bool monitorAllGroupsField;
		
		public LearnedAppNotification()
		{
			this.enabledField = true;
			this.monitorAllGroupsField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("GroupId", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public GroupId[] GroupId
		{
			get
			{
				return this.groupIdField;
			}
			set
			{
				this.groupIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool MonitorAllGroups
		{
			get
			{
				return this.monitorAllGroupsField;
			}
			set
			{
				this.monitorAllGroupsField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ClientGroupChangeNotification : Schema
	{
		
		private GroupId[] groupIdField;
		
		private bool enabledField;
		
		private bool monitorAllGroupsField;
		
		public ClientGroupChangeNotification()
		{
			this.enabledField = true;
			this.monitorAllGroupsField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("GroupId", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public GroupId[] GroupId
		{
			get
			{
				return this.groupIdField;
			}
			set
			{
				this.groupIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool MonitorAllGroups
		{
			get
			{
				return this.monitorAllGroupsField;
			}
			set
			{
				this.monitorAllGroupsField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class LoginNotification : Schema
	{
		
		private DomainId[] domainIdField;
		
		private bool enabledField;
		
		private bool monitorAllDomainsField;
		
		public LoginNotification()
		{
			this.enabledField = true;
			this.monitorAllDomainsField = false;
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("DomainId", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DomainId[] DomainId
		{
			get
			{
				return this.domainIdField;
			}
			set
			{
				this.domainIdField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool MonitorAllDomains
		{
			get
			{
				return this.monitorAllDomainsField;
			}
			set
			{
				this.monitorAllDomainsField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class SystemNotification : Schema
	{
		
		private bool enabledField;
		
		private string eventListField;
		
		public SystemNotification()
		{
			this.enabledField = true;
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string EventList
		{
			get
			{
				return this.eventListField;
			}
			set
			{
				this.eventListField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ReportSubscription : Schema
	{
		private bool enabledField;
		private bool subscribeToDailyReportField;
		private bool subscribeToWeeklyReportField;
		
		public ReportSubscription()
		{
			this.enabledField = true;
			this.subscribeToDailyReportField = false;
			this.subscribeToWeeklyReportField = false;
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool Enabled
		{
			get
			{
				return this.enabledField;
			}
			set
			{
				this.enabledField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool SubscribeToDailyReport
		{
			get
			{
				return this.subscribeToDailyReportField;
			}
			set
			{
				this.subscribeToDailyReportField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool SubscribeToWeeklyReport
		{
			get
			{
				return this.subscribeToWeeklyReportField;
			}
			set
			{
				this.subscribeToWeeklyReportField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class LoginConfig : Schema
	{
		
		private bool enableEmailAlertWhenFailureField;
		
		private int attemptThresholdBeforeAlertField;
		
		private bool lockAccountUponAlertField;
		
		private int lockTimeField;
		
		private bool showWelcomePageField;
		
		private int attemptThresholdForPasswordVerificationField;
		
		public LoginConfig()
		{
			this.enableEmailAlertWhenFailureField = false;
			this.attemptThresholdBeforeAlertField = 5;
			this.lockAccountUponAlertField = true;
			this.lockTimeField = 900;
			this.showWelcomePageField = true;
			this.attemptThresholdForPasswordVerificationField = 3;
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(false)]
		public bool EnableEmailAlertWhenFailure
		{
			get
			{
				return this.enableEmailAlertWhenFailureField;
			}
			set
			{
				this.enableEmailAlertWhenFailureField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(5)]
		public int AttemptThresholdBeforeAlert
		{
			get
			{
				return this.attemptThresholdBeforeAlertField;
			}
			set
			{
				this.attemptThresholdBeforeAlertField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool LockAccountUponAlert
		{
			get
			{
				return this.lockAccountUponAlertField;
			}
			set
			{
				this.lockAccountUponAlertField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(900)]
		public int LockTime
		{
			get
			{
				return this.lockTimeField;
			}
			set
			{
				this.lockTimeField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(true)]
		public bool ShowWelcomePage
		{
			get
			{
				return this.showWelcomePageField;
			}
			set
			{
				this.showWelcomePageField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute(3)]
		public int AttemptThresholdForPasswordVerification
		{
			get
			{
				return this.attemptThresholdForPasswordVerificationField;
			}
			set
			{
				this.attemptThresholdForPasswordVerificationField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DirectoryAuthentication : Schema
	{
		
		private string accountNameField;
		
		private string serverField;
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string AccountName
		{
			get
			{
				return this.accountNameField;
			}
			set
			{
				this.accountNameField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string Server
		{
			get
			{
				return this.serverField;
			}
			set
			{
				this.serverField = value;
			}
		}
	}

	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class AdminPreference : Schema
	{
		private TablePreference[] tablePreferenceField;
		private string clientViewField;
		
		public AdminPreference()
		{
			this.clientViewField = "DEFAULT";
		}
		
		[global::System.Xml.Serialization.XmlElementAttribute("TablePreference", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TablePreference[] TablePreference
		{
			get
			{
				return this.tablePreferenceField;
			}
			set
			{
				this.tablePreferenceField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute("DEFAULT")]
		public string ClientView
		{
			get
			{
				return this.clientViewField;
			}
			set
			{
				this.clientViewField = value;
			}
		}
	}
	
	[global::System.SerializableAttribute()]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TablePreference : Schema
	{
		private string tableNameField;
		private string modalColumnSeqField;
		private string tableColumnSizeSeqField;
		
		public TablePreference()
		{
			this.tableNameField = "DEFAULT";
			this.modalColumnSeqField = "DEFAULT";
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute("DEFAULT")]
		public string TableName
		{
			get
			{
				return this.tableNameField;
			}
			set
			{
				this.tableNameField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		[global::System.ComponentModel.DefaultValueAttribute("DEFAULT")]
		public string ModalColumnSeq
		{
			get
			{
				return this.modalColumnSeqField;
			}
			set
			{
				this.modalColumnSeqField = value;
			}
		}
		
		[global::System.Xml.Serialization.XmlAttributeAttribute()]
		public string TableColumnSizeSeq
		{
			get
			{
				return this.tableColumnSizeSeqField;
			}
			set
			{
				this.tableColumnSizeSeqField = value;
			}
		}
	}
}
