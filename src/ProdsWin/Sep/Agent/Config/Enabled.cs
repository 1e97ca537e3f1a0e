/*
 * Decides whether an agent setting counts as enabled, with each subclass reading its evidence from
 * a different place and returning an EnabledStatusType plus optional detail text. The base class
 * only stores a location (Path), a value name (Name) and the string that signals enabled. The Cc
 * subclasses read these through SepLib.GetCcValue, and the registry subclass reads them through
 * RegKeyStatic; both compare what they read with ValueIfEnabled as a string. EnabledAlways and
 * EnabledFake ignore all inputs and return a fixed status.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Collect.Win.Api.Registry;
using static Diag.Database.Models.Sep.SepAgentConfig.Enums;
using static Diag.Database.Models.Sep.SepAgentProtection.Enums;
using Diag.Database.Models.Win;

namespace Diag.Collect.Products.Win.Sep.Agent.Config
{
	/// <summary>
	/// Path, Name and ValueIfEnabled stay null when the parameterless constructor is used, and only
	/// the fixed-status subclasses use it.
	/// </summary>
	internal abstract class Enabled
	{
		protected string? Path { get; set; }

		protected string? Name { get; set; }

		protected string? ValueIfEnabled { get; set; }

		protected Enabled()
		{
		}

		protected Enabled(string? path, string? name, string? valueIfEnabled)
		{
			Path = path;
			Name = name;
			ValueIfEnabled = valueIfEnabled;
		}

		/// <summary>
		/// Returns the status plus a detail string. Each subclass shown returns string.Empty as the
		/// detail unless a CC read reports an error, finds no value, or throws.
		/// </summary>
		internal abstract (EnabledStatusType enabledStatus, string additionalInfo) GetEnabledStatus(string ipcId, ClientType clientType);
	}
	internal class EnabledAlways : Enabled
	{
		public EnabledAlways()
		{
		}

		internal override (EnabledStatusType enabledStatus, string additionalInfo) GetEnabledStatus(string ipcId, ClientType clientType)
		{
			return (enabledStatus: EnabledStatusType.Enabled, additionalInfo: string.Empty);
		}
	}
	internal class EnabledCcCurrentValue : Enabled
	{
		private CcDtoHelper.CcValueType _ccValueType;

		public EnabledCcCurrentValue(string path, string name, CcDtoHelper.CcValueType ccValueType, string valueIfEnabled)
			: base(path, name, valueIfEnabled)
		{
			_ccValueType = ccValueType;
		}

		internal override (EnabledStatusType enabledStatus, string additionalInfo) GetEnabledStatus(string ipcId, ClientType clientType)
		{
			try
			{
				// Reading with isCurrentValue: true is what separates this check from
				// EnabledCcValue. This class also writes exceptions to the log file.
				CcValueDto ccValue = SepLib.GetCcValue(base.Path, base.Name, _ccValueType, isCurrentValue: true);
				if (ccValue.IsError)
				{
					return (enabledStatus: EnabledStatusType.Error, additionalInfo: "CcSetting error: " + ccValue.Error);
				}
				// A value that is not present counts as Disabled, not Error, though the detail
				// text still carries the CcSetting error prefix and ccValue.Error.
				if (ccValue.IsNotPresent)
				{
					return (enabledStatus: EnabledStatusType.Disabled, additionalInfo: "CcSetting error: " + ccValue.Error);
				}
				// This is exact, case-sensitive string equality. With ValueIfEnabled "1", a
				// ValueStr of "1" gives Enabled, and anything else, including "01" or " 1", gives
				// Disabled.
				return (ccValue.ValueStr == base.ValueIfEnabled) ? (enabledStatus: EnabledStatusType.Enabled, additionalInfo: string.Empty) : (enabledStatus: EnabledStatusType.Disabled, additionalInfo: string.Empty);
			}
			catch (System.Exception ex)
			{
				// Exceptions become an Error status instead of propagating, and the full exception
				// text goes both to the log and into additionalInfo.
				LogFile.Current.Write($"EnabledCcCurrentValue exception: {ex}");
				return (enabledStatus: EnabledStatusType.Error, additionalInfo: $"EnabledCcCurrentValue Exception: {ex}");
			}
		}
	}
	internal class EnabledCcValue : Enabled
	{
		private CcDtoHelper.CcValueType _ccValueType;

		public EnabledCcValue(string path, string name, CcDtoHelper.CcValueType ccValueType, string valueIfEnabled)
			: base(path, name, valueIfEnabled)
		{
			_ccValueType = ccValueType;
		}

		internal override (EnabledStatusType enabledStatus, string additionalInfo) GetEnabledStatus(string ipcId, ClientType clientType)
		{
			try
			{
				// Follows the same flow as EnabledCcCurrentValue but reads with isCurrentValue:
				// false. Exceptions are only returned in additionalInfo, not logged.
				CcValueDto ccValue = SepLib.GetCcValue(base.Path, base.Name, _ccValueType, isCurrentValue: false);
				if (ccValue.IsError)
				{
					return (enabledStatus: EnabledStatusType.Error, additionalInfo: "CcSetting error: " + ccValue.Error);
				}
				if (ccValue.IsNotPresent)
				{
					return (enabledStatus: EnabledStatusType.Disabled, additionalInfo: "CcSetting error: " + ccValue.Error);
				}
				return (ccValue.ValueStr == base.ValueIfEnabled) ? (enabledStatus: EnabledStatusType.Enabled, additionalInfo: string.Empty) : (enabledStatus: EnabledStatusType.Disabled, additionalInfo: string.Empty);
			}
			catch (System.Exception ex)
			{
				return (enabledStatus: EnabledStatusType.Error, additionalInfo: $"EnabledCcValue Exception: {ex}");
			}
		}
	}
	internal class EnabledFake : Enabled
	{
		public EnabledFake()
		{
		}

		internal override (EnabledStatusType enabledStatus, string additionalInfo) GetEnabledStatus(string ipcId, ClientType clientType)
		{
			return (enabledStatus: EnabledStatusType.NotApplicable, additionalInfo: string.Empty);
		}
	}
	internal class EnabledRegistry : Enabled
	{
		public EnabledRegistry(string path, string name, string valueIfEnabled)
			: base(path, name, valueIfEnabled)
		{
		}

		internal override (EnabledStatusType enabledStatus, string additionalInfo) GetEnabledStatus(string ipcId, ClientType clientType)
		{
			// Only a clientType equal to Managed32For64BitWindows reads the redirected registry
			// view; every other value reads System32.
			OsRedirection redirection = ((clientType != ClientType.Managed32For64BitWindows) ? OsRedirection.System32 : OsRedirection.Sys32Redirected);
			// A missing key or value is reported as Disabled rather than Error.
			if (!RegKeyStatic.TryGetValue(base.Path, base.Name, redirection, out var value))
			{
				return (enabledStatus: EnabledStatusType.Disabled, additionalInfo: string.Empty);
			}
			// The DWORD is compared through its decimal text, so ValueIfEnabled must be written in
			// decimal: a DWORD of 1 matches "1" but not "0x1".
			if (!(value.DwordValue.ToString() == base.ValueIfEnabled))
			{
				return (enabledStatus: EnabledStatusType.Disabled, additionalInfo: string.Empty);
			}
			return (enabledStatus: EnabledStatusType.Enabled, additionalInfo: string.Empty);
		}
	}
}
