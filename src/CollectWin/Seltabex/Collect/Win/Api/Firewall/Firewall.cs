/*
 * Reads Windows Firewall state through its COM interfaces and queues it as cache records.
 * WindowsFirewall1 wraps the older manager object and its Domain and Standard profiles.
 * WindowsFirewall2 wraps the newer policy object and lazily builds lists of Fw2Profile, Fw2Product
 * and Fw2Rule, each of which copies its COM data into a cache object when it is constructed.
 * WindowsFirewall2.Store walks those lists, and each item enqueues its cache object on
 * WindowsFirewall.RealmObjects. Rule interface arrays pass through
 * WindowsFirewallWithAdvancedSecurity, which can rebuild their GUIDs before they are joined, and
 * Utilities converts the COM variant arrays along the way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using Diag.Collect.Win.Api.Firewall.V1;
using Diag.Collect.Win.Api.Firewall.V2;

using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api.Firewall
{
	internal static class Utilities
	{
		/// <summary>
		/// Prefixes every element with the separator and then drops the first character: two
		/// categories with numeric values 1 and 2, joined with ',', give ",1,2" and then "1,2".
		/// Null or empty input gives an empty string.
		/// </summary>
		public static string BuildString(NetFwRuleCategory[] array, char separator)
		{
			if (array == null)
				return "";
			if (array.Length == 0)
				return "";

			string s = "";
			foreach (Object o in array)
				s += (separator.ToString() + (int)o);
			return s.Substring(1);
		}

		/// <summary>
		/// Uses the same prefix-and-trim scheme for strings, so {"a","b"} with ';' becomes "a;b"; a
		/// null element adds only its separator.
		/// </summary>
		public static string BuildString(string[] array, char separator)
		{
			if (array == null)
				return "";
			if (array.Length == 0)
				return "";

			string s = "";
			foreach (Object o in array)
				s += (separator.ToString() + o);
			return s.Substring(1);
		}

		/// <summary>
		/// Expects o to be an object[], such as a COM variant array, and casts each element to T,
		/// so an element of the wrong type throws InvalidCastException. A null value becomes an
		/// empty array rather than null.
		/// </summary>
		public static T[] BuildArray<T>(object o)
		{
			if (o == null)
				return new T[0];

			Object[] array = (Object[])o;
			T[] result = new T[array.Length];
			for (int i = 0; i < array.Length; i++)
				result[i] = (T)array[i];

			return result;
		}

		/// <summary>
		/// Null or empty input gives an empty array, and empty pieces are dropped: "80,,443" split
		/// on ',' yields "80" and "443".
		/// </summary>
		public static string[] Split(string s, char c)
		{
			if (String.IsNullOrEmpty(s))
				return new string[0];

			return s.Split(new char[] { c }, StringSplitOptions.RemoveEmptyEntries);
		}
	}

	/// <summary>
	/// Both constructors keep contained implying overlapped, so ToString reports "Invalid" only
	/// when the public fields are set directly to contained without overlapped.
	/// </summary>
	public struct MatchStatus
	{
		public bool contained;
		public bool overlapped;

		public MatchStatus(bool contained)
		{
			this.contained = overlapped = contained;
		}

		public MatchStatus(bool contained, bool overlapped)
		{
			this.contained = contained;
			this.overlapped = overlapped || contained;
		}

		public override string ToString()
		{
			if (contained && overlapped)
				return "Contained";
			if (contained)
				return "Invalid";
			if (overlapped)
				return "Overlapped";
			return "Distinct";
		}
	}


	public class WindowsFirewall1
	{
		internal class DbVarName
		{
			public const string CurrentProfileType = "CurrentProfileType.WinFw";
		}

		/// <summary>
		/// Creates the COM manager and reads its current profile type once, here; GetCurrentProfile
		/// always compares against this snapshot.
		/// </summary>
		public WindowsFirewall1()
		{
			m_manager = GetInstance();
			CurrentProfileType = m_manager.CurrentProfileType;
		}

		private static readonly Guid CLSID_NetFwMgr = new Guid("304CE942-6E39-40D8-943A-B913C40C9CD4");

		// Need to create our own instance since the other may be blocked through DCOM restrictions
		public static INetFwMgr GetInstance()
		{
			return (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_NetFwMgr));
		}
		
		private INetFwMgr m_manager = null;

		private List<Fw1Profile> m_profiles = null;

		public NetFwProfileType CurrentProfileType { get; private set; }

		/// <summary>
		/// Fills the profile list on first use, then returns the first profile whose Type equals
		/// the snapshot, or null when no such profile was loaded, for example because reading it
		/// threw.
		/// </summary>
		public Fw1Profile GetCurrentProfile()
		{
			if (m_profiles == null)
				FillProfiles();

			foreach (Fw1Profile profile in m_profiles)
				if (profile.Type == CurrentProfileType)
					return profile;

			return null;
		}

		public List<Fw1Profile> GetAllProfiles()
		{
			if (m_profiles == null)
				FillProfiles();
			return m_profiles;
		}

		/// <summary>
		/// Requests only Domain and Standard. AddProfile drops a profile that throws or that comes
		/// back with a different Type, so the list holds zero, one or two entries.
		/// </summary>
		private void FillProfiles()
		{
			m_profiles = new List<Fw1Profile>();
			if (m_manager != null)
			{
				INetFwPolicy policy = m_manager.LocalPolicy;
				AddProfile(policy, NetFwProfileType.Domain);
				AddProfile(policy, NetFwProfileType.Standard);
			}
		}

		private void AddProfile(INetFwPolicy policy, NetFwProfileType type)
		{
			try
			{
				INetFwProfile p = policy.GetProfileByType(type);
				if (p.Type == type)
					m_profiles.Add(new Fw1Profile(p));
			}
			catch (Exception) { }
		}

		public void Store(WindowsFirewall windowsFirewall, Message message, Diag.SdOs.PlatformId platformId)
		{
			foreach (Fw1Profile profile in GetAllProfiles())
				profile.Store(windowsFirewall, message, platformId);
		}
	}


	/// <summary>
	/// Builds a manager object from the same CLSID as WindowsFirewall1.GetInstance; every call
	/// returns a new COM instance.
	/// </summary>
	public class WindowsFirewallInstance
	{
		private static readonly Guid CLSID_NetFwMgr = new Guid("304CE942-6E39-40D8-943A-B913C40C9CD4");

		// Need to create our own instance since the other may be blocked through DCOM restrictions
		public static INetFwMgr GetInstance()
		{
			return (INetFwMgr)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_NetFwMgr));
		}
	}

	public class WindowsFirewallWithAdvancedSecurity
	{
		private static readonly Guid CLSID_NetFwRule = new Guid("2C5BC43E-3369-4C33-AB0C-BE9469677AF4");
		private static readonly Guid CLSID_NetFwOpenPort = new Guid("0CA545C6-37AD-4A6C-BF92-9F7610067EF5");
		private static readonly Guid CLSID_NetFwAuthorizedApplication = new Guid("EC9846B3-2762-4A6B-A214-6ACB603462D2");
		private static readonly Guid CLSID_NetFwPolicy2 = new Guid("E2B3C97F-6AE1-41AC-817A-F6F92166D7DD");
		private static readonly Guid CLSID_NetFwProduct = new Guid("9D745ED8-C514-4D1D-BF42-751FED2D5AC7");
		private static readonly Guid CLSID_NetFwProducts = new Guid("CC19079B-8272-4D73-BB70-CDB533527B61");
		private static readonly Guid CLSID_NetFwMgr = new Guid("304CE942-6E39-40D8-943A-B913C40C9CD4");

		// Need to create our own instance since the other may be blocked through DCOM restrictions
		public static INetFwPolicy2 GetInstance()
		{
			return (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_NetFwPolicy2));
		}

		public static INetFwProducts GetProducts()
		{
			return (INetFwProducts)Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_NetFwProducts));
		}

		/// <summary>
		/// Collects the Id of every adapter the framework reports, for use as the list of known
		/// interface GUIDs.
		/// </summary>
		private static List<string> GetInterfaceGuids()
		{
			List<string> result = new List<string>();
			foreach (NetworkInterface i in NetworkInterface.GetAllNetworkInterfaces())
				result.Add(i.Id);
			return result;
		}

		/// <summary>
		/// Bytes 4 to 7 of Guid.ToByteArray hold the second and third GUID fields. A GUID of the
		/// form {xxxxxxxx-0000-0000-...} therefore counts as invalid unless it appears exactly, by
		/// string equality, among the adapter ids.
		/// </summary>
		private static bool InterfaceGuidIsInvalid(string interface_guid, List<string> valid_guids)
		{
			Byte[] b = new Guid(interface_guid).ToByteArray();
			return (b[4] == 0 && b[5] == 0 && b[6] == 0 && b[7] == 0) && !valid_guids.Contains(interface_guid);
		}

		/// <summary>
		/// Rebuilds one GUID from the last eight bytes of the first entry followed by the first
		/// eight bytes of the next, then formats it in upper case inside braces.
		/// </summary>
		private static string FixInterfaceGuid(string first_part, string last_part)
		{
			Byte[] b1 = new Guid(first_part).ToByteArray();
			Byte[] b2 = new Guid(last_part).ToByteArray();

			byte[] b = new byte[] {
					b1[8], b1[9], b1[10], b1[11], b1[12], b1[13], b1[14], b1[15],
					b2[0], b2[1], b2[2], b2[3], b2[4], b2[5], b2[6], b2[7] 
				};
			return "{" + new Guid(b).ToString().ToUpperInvariant() + "}";
		}

		/// <summary>
		/// The last entry has no entry after it, so only its last eight bytes are kept and the rest
		/// are zeroed. The first 20 characters of "{" plus that GUID string are the brace, the
		/// first three fields and the hyphen after them, which is exactly those eight bytes.
		/// Returns the first adapter id that starts with this upper-case prefix, or else the
		/// 20-character prefix itself.
		/// </summary>
		private static string FixInterfaceGuid(string first_part, List<string> valid_guids)
		{
			Byte[] b1 = new Guid(first_part).ToByteArray();
			byte[] b = new byte[] {
					b1[8], b1[9], b1[10], b1[11], b1[12], b1[13], b1[14], b1[15],
					0, 0, 0, 0, 0, 0, 0, 0
				};
			string compare_key = "{" + new Guid(b).ToString();
			compare_key = compare_key.Substring(0, 20).ToUpperInvariant();

			foreach (string guid in valid_guids)
				if (guid.StartsWith(compare_key))
					return guid;

			return compare_key;
		}

		/// <summary>
		/// Only the first entry decides whether the whole array is rewritten in place. The loop
		/// runs upward so entry i+1 is still unchanged when entry i takes its first half, and the
		/// last entry is completed from the adapter list. A malformed GUID string makes the Guid
		/// constructor throw FormatException to the caller.
		/// </summary>
		public static void FixInterfaceArrayBugWin7x64(string[] interfaces)
		{
			if (interfaces == null || interfaces.Length == 0)
				return;

			List<string> guids = GetInterfaceGuids();
			if (InterfaceGuidIsInvalid(interfaces[0], guids))
			{
				for (int i = 0; i < interfaces.Length - 1; i++)
					interfaces[i] = FixInterfaceGuid(interfaces[i], interfaces[i + 1]);
				interfaces[interfaces.Length - 1] = FixInterfaceGuid(interfaces[interfaces.Length - 1], guids);
			}
		}
	}


	public class WindowsFirewall2
	{
		internal class DbVarName
		{
			public const string CurrentProfileType = "CurrentProfileType.WinFw";
			public const string CurrentProfileTypes = "CurrentProfileTypes.WinFw";
			public const string LocalPolicyModifyState = "ModifyState.WinFw";
		}

		/// <summary>
		/// Reads the current profile types and the modify state once, at construction;
		/// GetCurrentProfiles compares against this snapshot.
		/// </summary>
		public WindowsFirewall2()
		{
			m_policy = WindowsFirewallWithAdvancedSecurity.GetInstance();

			CurrentProfileTypes = m_policy.CurrentProfileTypes;
			LocalPolicyModifyState = m_policy.LocalPolicyModifyState;
		}

		public NetFwProfileType2 CurrentProfileTypes { get; private set; }
		public NetFwModifyState LocalPolicyModifyState { get; private set; }


		/// <summary>
		/// Creates a new products COM object on every call; unlike profiles and rules, the result
		/// is not cached.
		/// </summary>
		public static List<Fw2Product> Get3rdPartyFwProducts(Diag.SdOs.PlatformId platformId)
		{

			INetFwProducts products = WindowsFirewallWithAdvancedSecurity.GetProducts();
			List<Fw2Product> result = new List<Fw2Product>();
			foreach (INetFwProduct f in products)
			{
				result.Add(new Fw2Product(f, platformId));
			}

			return result;
		}

		private INetFwPolicy2 m_policy = null;

		private List<Fw2Profile> m_profiles = null;
		/// <summary>
		/// Builds the list once per instance, in the order Domain, Private, Public; a profile whose
		/// construction throws is left out without notice.
		/// </summary>
		public List<Fw2Profile> GetProfiles()
		{
			if (m_profiles == null)
			{
				m_profiles = new List<Fw2Profile>();
				if (m_policy != null)
				{
					AddProfile(NetFwProfileType2.Domain);
					AddProfile(NetFwProfileType2.Private);
					AddProfile(NetFwProfileType2.Public);
				}
			}
			return m_profiles;
		}

		private void AddProfile(NetFwProfileType2 type)
		{
			try
			{
				Fw2Profile fw = new Fw2Profile(m_policy, type);
				if (fw.ProfileType == type)
					m_profiles.Add(fw);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Keeps a profile only when every bit of its type is set in the snapshot: when
		/// CurrentProfileTypes is Private | Public, the Private and Public profiles are returned
		/// and Domain is not.
		/// </summary>
		public List<Fw2Profile> GetCurrentProfiles()
		{
			GetProfiles();

			List<Fw2Profile> result = new List<Fw2Profile>();
			foreach (Fw2Profile profile in m_profiles)
				if ((profile.ProfileType & CurrentProfileTypes) == profile.ProfileType)
					result.Add(profile);

			return result;
		}

		private List<Fw2Rule> m_rules = null;
		/// <summary>
		/// Caches the list on the first call, so that call's platformId sets every rule's FileId
		/// and later arguments are ignored. GetServiceRestrictionRules caches its own list the same
		/// way and marks its rules as coming from service restrictions.
		/// </summary>
		public List<Fw2Rule> GetRules(Diag.SdOs.PlatformId platformId)
		{
			if (m_rules == null)
			{
				m_rules = new List<Fw2Rule>();
				if (m_policy != null)
				{
					foreach (INetFwRule rule in m_policy.Rules)
						m_rules.Add(new Fw2Rule(rule, platformId, false));
				}
			}
			return m_rules;
		}

		private List<Fw2Rule> m_service_rules = null;
		public List<Fw2Rule> GetServiceRestrictionRules(Diag.SdOs.PlatformId platformId)
		{
			if (m_service_rules == null)
			{
				m_service_rules = new List<Fw2Rule>();
				if (m_policy != null)
				{
					foreach (INetFwRule rule in m_policy.ServiceRestriction.Rules)
						m_service_rules.Add(new Fw2Rule(rule, platformId, true));
				}
			}
			return m_service_rules;
		}

		/// <summary>
		/// Enqueues profiles, then third-party products, then ordinary rules, then
		/// service-restriction rules; the products are fetched fresh and the other lists come from
		/// their caches.
		/// </summary>
		public void Store(WindowsFirewall windowsFirewall, Message message, Diag.SdOs.PlatformId platformId)
		{
			var dbName = new ObjectName();
			foreach (Fw2Profile profile in GetProfiles())
				profile.Store(windowsFirewall);
			foreach (Fw2Product product in Get3rdPartyFwProducts(platformId))
				product.Store(windowsFirewall);
			foreach (Fw2Rule rule in GetRules(platformId))
				rule.Store(windowsFirewall);
			foreach (Fw2Rule rule in GetServiceRestrictionRules(platformId))
				rule.Store(windowsFirewall);
		}
	}


	public class Fw2Product
	{
		/// <summary>
		/// Reads all fields from the COM product at construction, so Store enqueues this snapshot.
		/// The rule categories are converted from their variant array and joined as enum names.
		/// </summary>
		internal Fw2Product(INetFwProduct product, Diag.SdOs.PlatformId platformId)
		{
			_firewall2Product = new WinFirewall2ProductCache
			{
				Name = product.DisplayName,
				File = product.PathToSignedProductExe,
				FileId = product.PathToSignedProductExe.Sha256OsId(platformId),
				RuleCategories = ConvertToString(Utilities.BuildArray<NetFwRuleCategory>(product.RuleCategories))
			};
		}
		private WinFirewall2ProductCache _firewall2Product;

		private string ConvertToString(NetFwRuleCategory[] buildArray)
		{
			StringBuilder sb = new StringBuilder();
			foreach (NetFwRuleCategory packMemberType in buildArray)
			{
				sb.AppendDelimited(packMemberType.ToString(), ",");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Enqueues the same cache object on every call, so calling Store twice queues it twice.
		/// </summary>
		public void Store(WindowsFirewall windowsFirewall)
		{
			windowsFirewall.RealmObjects.Enqueue(_firewall2Product);
		}
	}


	public class Fw2Profile
	{

		/// <summary>
		/// Bit values behind the boolean properties; BlockAllInboundTraffic sits at bit 15 (value
		/// 32768), apart from the low three bits.
		/// </summary>
		private enum Flags
		{
			None = 0,
			FirewallEnabled = 1 << 0,
			NotificationsDisabled = 1 << 1,
			UnicastResponsesToMulticastBroadcastDisabled = 1 << 2,
			BlockAllInboundTraffic = 1 << 15,
		}

		private Flags m_flags = Flags.None;
		private WinFirewall2ProfileCache _firewall2Profile = new WinFirewall2ProfileCache();
		public NetFwProfileType2 ProfileType { get; private set; }

		public bool BlockAllInboundTraffic
		{
			get { return (m_flags & Flags.BlockAllInboundTraffic) != 0; }
			set
			{
				SetFlag(Flags.BlockAllInboundTraffic, value);
			}
		}

		public bool FirewallEnabled
		{
			get { return (m_flags & Flags.FirewallEnabled) != 0; }
			set
			{
				SetFlag(Flags.FirewallEnabled, value);
			}
		}


		public bool NotificationsDisabled
		{
			get { return (m_flags & Flags.NotificationsDisabled) != 0; }
			set
			{
				SetFlag(Flags.NotificationsDisabled, value);
			}
		}


		public bool UnicastResponsesToMulticastBroadcastDisabled
		{
			get { return (m_flags & Flags.UnicastResponsesToMulticastBroadcastDisabled) != 0; }
			set
			{
				SetFlag(Flags.UnicastResponsesToMulticastBroadcastDisabled, value);
			}
		}


		/// <summary>
		/// Each setter updates m_flags, and the Flags text is taken only after all four have run,
		/// so it reflects all of them. Flags has no FlagsAttribute, so ToString gives a name for a
		/// single bit or for None, but a number for a combination: enabled plus notifications
		/// disabled gives "3".
		/// </summary>
		internal Fw2Profile(INetFwPolicy2 policy, NetFwProfileType2 type)
		{
			ProfileType = type;
			FirewallEnabled = policy.get_FirewallEnabled(type);
			BlockAllInboundTraffic = policy.get_BlockAllInboundTraffic(type);
			NotificationsDisabled = policy.get_NotificationsDisabled(type);
			UnicastResponsesToMulticastBroadcastDisabled = policy.get_UnicastResponsesToMulticastBroadcastDisabled(type);
			_firewall2Profile.Type = type.ToString();
			_firewall2Profile.DefaultInboundAction = policy.get_DefaultInboundAction(type).ToString();
			_firewall2Profile.DefaultOutboundAction = policy.get_DefaultOutboundAction(type).ToString();

			// Joins the excluded interfaces as they are returned, without the GUID repair that
			// rule interfaces receive.
			string[] interfaces = Utilities.BuildArray<string>(policy.get_ExcludedInterfaces(type));
			_firewall2Profile.ExcludedInterfaces = interfaces.ToDelimitedList(",");
			_firewall2Profile.Flags = m_flags.ToString();
		}

		public void Store(WindowsFirewall windowsFirewall)
		{
			windowsFirewall.RealmObjects.Enqueue(_firewall2Profile);
		}

		/// <summary>
		/// ORs the bits in when the value is true and masks them out when it is false, leaving the
		/// other flags as they were.
		/// </summary>
		private void SetFlag(Flags which_flags, bool new_value)
		{
			if (new_value)
				m_flags |= which_flags;
			else
				m_flags = m_flags & ~which_flags;
		}
	}


	public class Fw2Rule
	{
		public NetFwAction Action { get; private set; }

		public string ApplicationName { get; private set; }

		public string Description { get; private set; }

		public NetFwRuleDirection Direction { get; private set; }

		public bool EdgeTraversal { get; private set; }

		public bool Enabled { get; private set; }

		public string Grouping { get; private set; }

		public string[] IcmpTypesAndCodes { get; private set; }

		public string[] Interfaces { get; private set; }

		public string[] InterfaceTypes { get; private set; }

		public string[] LocalAddresses { get; private set; }

		public string[] LocalPorts { get; private set; }

		public string Name { get; private set; }

		public NetFwProfileType2 Profiles { get; private set; }

		public NetFwIpProtocol Protocol { get; private set; }

		public string[] RemoteAddresses { get; private set; }

		public string[] RemotePorts { get; private set; }

		public string ServiceName { get; private set; }

		public NetFwEdgeTraversalType EdgeTraversalOptions { get; private set; }

		public long FileUID { get; private set; }

		private WinFirewall2RuleCache _firewall2Rule = new WinFirewall2RuleCache();

		/// <summary>
		/// Copies every rule field into the cache object at construction. Enum values are stored as
		/// their ToString text, and the interface array is repaired and then comma-joined.
		/// </summary>
		internal Fw2Rule(INetFwRule rule, Diag.SdOs.PlatformId platformId, bool fromServiceRestriction = false)
		{
			_firewall2Rule.Action = rule.Action.ToString();
			_firewall2Rule.File = rule.ApplicationName;
			_firewall2Rule.FileId = rule.ApplicationName.Sha256OsId(platformId);
			_firewall2Rule.Description = rule.Description;
			_firewall2Rule.Direction = rule.Direction.ToString();
			_firewall2Rule.IsEdgeTraversal = rule.EdgeTraversal;
			_firewall2Rule.IsEnabled = rule.Enabled;
			_firewall2Rule.Group = rule.Grouping;
			_firewall2Rule.IcmpTypesAndCodes = rule.IcmpTypesAndCodes;

			string[] interfaces = Utilities.BuildArray<string>(rule.Interfaces);
			// Must run before the join, because the repair rewrites the array in place.
			WindowsFirewallWithAdvancedSecurity.FixInterfaceArrayBugWin7x64(interfaces);
			_firewall2Rule.Interfaces = interfaces.ToDelimitedList(",");

			_firewall2Rule.InterfaceTypes = rule.InterfaceTypes;
			_firewall2Rule.LocalAddresses = rule.LocalAddresses;
			_firewall2Rule.LocalPorts = rule.LocalPorts;
			_firewall2Rule.Name = rule.Name;
			_firewall2Rule.Profiles = rule.Profiles.ToString();
			_firewall2Rule.Protocol = rule.Protocol.ToString();
			_firewall2Rule.RemoteAddresses = rule.RemoteAddresses;
			_firewall2Rule.RemotePorts = rule.RemotePorts;
			_firewall2Rule.ServiceName = rule.ServiceName;
			_firewall2Rule.IsFromServiceRestrictions = fromServiceRestriction;

			try
			{
				// If the rule object lacks INetFwRule2, the cast throws InvalidCastException, and
				// the catch then records Allow as the edge traversal option.
				_firewall2Rule.EdgeTraversalOptions = ((INetFwRule2)rule).EdgeTraversalOptions.ToString();
			}
			catch (Exception)
			{
				_firewall2Rule.EdgeTraversalOptions = NetFwEdgeTraversalType.Allow.ToString();
			}
		}

		/// <summary>
		/// Enqueues the cache object built in the constructor, without changing it.
		/// </summary>
		public void Store(WindowsFirewall windowsFirewall)
		{
			windowsFirewall.RealmObjects.Enqueue(_firewall2Rule);
		}
	}
}
