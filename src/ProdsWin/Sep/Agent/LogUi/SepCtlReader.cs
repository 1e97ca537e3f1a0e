/*
 * Builds the agent's list of ETW providers from the SEP.ctl file in its install directory, which
 * is found through the registry path expansion map. Each usable line becomes a selected EtwGuid
 * with a cleaned-up name, and two fixed providers are appended when their GUIDs are not already
 * listed. A missing install path or file gives an empty list, without the two fixed providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Diag.Collect.Win.Api.Registry;
using Diag.Collect.Win.Lib;
using static Diag.Collect.Win.Lib.EtwTrace;
using static Diag.Database.Models.Sep.SepAgentConfig.Enums;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using static Diag.SdOs;

namespace Diag.Collect.Products.Win.Sep.Agent.LogUi
{
	internal class SepCtlReader
	{
		/// <summary>
		/// Names here override the cleanup in FixName for the listed GUID; the key must match the
		/// GUID text in the file exactly, including case.
		/// </summary>
		private static Dictionary<string, string> GuidToName = new Dictionary<string, string>
		{
			{ "2B57A096-D392-4b74-BA94-E719F5279A4A", "BU" }
		};

		internal static List<EtwGuid> Read(PlatformId platformId)
		{
			ClientType clientType = Config.WriteConfig.GetClientType(platformId);
			string pathName = ((clientType != ClientType.EnterpriseProduct64Bit) ? SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR32") : SdMap.GetNameFromId("SepAgent.Dir.INSTALLDIR64"));
			string installPath = GetInstallPath(clientType, pathName);
			// GetInstallPath returns empty when the key cannot be opened and null when the value
			// is absent; both cases end here.
			if (installPath.IsNullOrEmpty())
			{
				return new List<EtwGuid>();
			}
			string path = System.IO.Path.Combine(installPath, "SEP.ctl");
			if (!System.IO.File.Exists(path))
			{
				return new List<EtwGuid>();
			}
			string[] lines = System.IO.File.ReadAllLines(path);
			List<EtwGuid> epProviders = GetEpProviders(lines);
			EtwGuid guid = new EtwGuid(isSelected: true, "SETDAD-MINIDM", "54DECE32-9026-4380-AB85-9AF33464CCAD");
			// Added at the end only when no provider from the file already has this GUID, so a
			// file entry keeps its own name.
			if (epProviders.All((EtwGuid p) => p.Guid != guid.Guid))
			{
				epProviders.Add(guid);
			}
			EtwGuid trapsGuid = new EtwGuid(isSelected: true, "SETDAD_TRAPS", "EF6F3F7D-ABAF-4645-AF79-7A26B5E4FD7D");
			if (epProviders.All((EtwGuid p) => p.Guid != trapsGuid.Guid))
			{
				epProviders.Add(trapsGuid);
			}
			return epProviders;
		}

		private static List<EtwGuid> GetEpProviders(string[] lines)
		{
			List<EtwGuid> list = new List<EtwGuid>();
			foreach (string line in lines)
			{
				EtwGuid etwGuid = CreateEpProvider(line);
				if (etwGuid != null)
				{
					list.Add(etwGuid);
				}
			}
			return list;
		}

		private static EtwGuid? CreateEpProvider(string line)
		{
			// Only lines with exactly two tokens, GUID first and name second, are used; blank
			// lines and lines with more words are skipped.
			string[] array = line.SplitOnWhitespace(StringSplitOptions.RemoveEmptyEntries);
			if (array.Length != 2)
			{
				return null;
			}
			return new EtwGuid(isSelected: true, FixName(array[1], array[0]), array[0]);
		}

		private static string FixName(string value, string guid)
		{
			if (GuidToName.TryGetValue(guid, out string value2))
			{
				return value2;
			}
			// Markers are removed wherever they occur, longest first, and then one trailing
			// underscore is dropped. For example, "FOO_WPP_GUID" becomes "FOO", and "BAR_GUID"
			// becomes "BAR_" and then "BAR".
			string text = new StringBuilder(value).Replace("_WPP_GUID", string.Empty).Replace("WPPGUID", string.Empty)
				.Replace("GUID", string.Empty)
				.Replace("WPP", string.Empty)
				.ToString();
			if (text.EndsWith("_"))
			{
				text = text.Substring(0, text.Length - 1);
			}
			return text;
		}

		private static string GetInstallPath(ClientType clientType, string pathName)
		{
			string keyPath = MapIdsSepAgent.GetPathExpansionMap();
			OsRedirection osRedirection = (clientType.HasFlag(ClientType.Managed32For64BitWindows) ? OsRedirection.Sys32Redirected : OsRedirection.System32);
			using RegKey regKey = RegKey.Open(osRedirection, keyPath);
			if (Diag.Collect.Win.Api.Registry.Lib.IsNull(regKey))
			{
				return string.Empty;
			}
			return regKey.GetValue(pathName, Microsoft.Win32.RegistryValueOptions.None)?.ToString();
		}
	}
}
