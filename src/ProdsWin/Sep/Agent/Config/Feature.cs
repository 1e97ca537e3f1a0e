/*
 * Holds the fixed catalog of agent features, each pairing an IdType with a display name plus
 * installed and displayed flags, and converts a feature into the SepAgentFeature database model.
 * The static Features list is one shared instance with settable flags, so IsInstalled set on its
 * entries is seen by every reader of the list.
 */
using System.Collections.Generic;
using Diag.Database.Models.Sep;
using static Diag.Database.Models.Sep.SepAgentFeature.Enums;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Products.Win.Sep.Agent.Config
{
	internal class Feature
	{
		/// <summary>
		/// Core Files and Part of Core Files are created hidden and the other twelve entries are
		/// displayed. All fourteen start with IsInstalled false.
		/// </summary>
		internal static List<Feature> Features = new List<Feature>
		{
			new Feature(IdType.ThreatDefenseForActiveDirectory, "Threat Defense for Active Directory"),
			new Feature(IdType.ApplicationHardening, "Application Hardening"),
			new Feature(IdType.CoreFiles, "Core Files")
			{
				IsDisplayed = false
			},
			new Feature(IdType.PartOfCoreFiles, "Part of Core Files")
			{
				IsDisplayed = false
			},
			new Feature(IdType.ApplicationAndDeviceControl, "Application and Device Control"),
			new Feature(IdType.AdvancedDownloadProtection, "Advanced Download Protection"),
			new Feature(IdType.Firewall, "Firewall"),
			new Feature(IdType.IntrusionPrevention, "Intrusion Prevention"),
			new Feature(IdType.NetworkAndHostExploitMitigation, "Network and Host Exploit Mitigation"),
			new Feature(IdType.WebAndCloudAccessProtection, "Web and Cloud Access Protection"),
			new Feature(IdType.OutlookScanner, "Outlook Scanner"),
			new Feature(IdType.ProactiveThreatProtection, "Proactive Threat Protection"),
			new Feature(IdType.VirusSpywareBasicDownloadProtection, "Virus, Spyware, and Basic Download Protection"),
			new Feature(IdType.Sonar, "SONAR")
		};

		public IdType Id { get; }

		public string Name { get; }

		public bool IsInstalled { get; set; }

		public bool IsDisplayed { get; set; }

		public Feature(IdType id, string name)
		{
			Id = id;
			Name = name;
			IsDisplayed = true;
		}

		/// <summary>
		/// Name-only features get IdType.Unknown and are marked installed but hidden.
		/// </summary>
		public Feature(string name)
		{
			Id = IdType.Unknown;
			Name = name;
			IsDisplayed = false;
			IsInstalled = true;
		}

		internal SepAgentFeature CreateSepAgentFeature()
		{
			// Id is stored as the enum member name, so IdType.Firewall becomes "Firewall".
			return new SepAgentFeature
			{
				Id = Id.ToString(),
				IsInstalled = IsInstalled,
				IsDisplayed = IsDisplayed,
				Name = Name
			};
		}
	}
}
