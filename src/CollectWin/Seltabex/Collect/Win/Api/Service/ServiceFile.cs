/*
 * Declares an empty ServiceFile class in the service collection namespace.
 */
using System.ServiceProcess;
using Microsoft.Win32;
using static Diag.SdOs;
using Diag.Collect.Lib;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Database.Models.Win;

namespace Diag.Collect.Win.Api.Service
{
	public class ServiceFile
	{
	}
}
