using System.ServiceProcess;
using Microsoft.Win32;
using Seltabex.Collect.Win.Api.WMI;
using Seltabex.SdOs;
using Seltabex.Collect.Lib;
using Seltabex.Collect.Win.Api.FileSystem;
using Seltabex.Database.Models.Win;

namespace Seltabex.Collect.Win.Api.Service
{
	/// <summary>
	/// Declares no members, so it carries no state or behavior.
	/// </summary>
	public class ServiceFile
	{
	}
}
