using System;
using System.IO;
using System.ServiceProcess;
using Microsoft.Win32;
using Diag.Collect.Lib;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Lib;
using static Diag.SdOs;
using ServiceType = System.ServiceProcess.ServiceType;
using ServiceStartMode = Diag.Database.Models.Win.ServiceStartMode;

namespace Diag.Collect.Win.Api.Service
{
	/// <summary>
	/// Fills start mode, tag, logon account, binary path and arguments. It falls back to the
	/// registry Services key when the service API gives no path.
	/// </summary>
	public class ServiceConfig
	{
		private const string RegServicesPath = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services";

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
		public static void SetServiceConfig(WinServiceCache winService, ServiceController serviceController, PlatformId platformId)
		{
			string serviceImagePath = "";
			winService.LogonAs = "";

			try
			{
				Lib.QUERY_SERVICE_CONFIG config = Lib.GetConfig(serviceController);
				winService.StartMode = config.dwStartType.ToString();
				winService.TagId = config.dwTagId;

				// The logon account is kept only when the type stored earlier is neither a kernel
				// nor a file system driver. The comparison uses the names that SetServiceType
				// wrote.
				if( winService.ServiceType != Diag.Database.Models.Win.ServiceType.KernelDriver.ToString() )
				{
					if( winService.ServiceType != Diag.Database.Models.Win.ServiceType.FileSystemDriver.ToString() )
					{
						winService.LogonAs = config.lpServiceStartName;
					}
				}

				serviceImagePath = config.lpBinaryPathName;
				if (string.IsNullOrEmpty(serviceImagePath))
				{
					// Path fallback order: the API value, then the registry ImagePath, then for
					// drivers a relative system32\DRIVERS\<name>.sys.
					serviceImagePath = GetServiceImagePath(serviceController.ServiceName);
					if (string.IsNullOrEmpty(serviceImagePath))
					{
						if (serviceController.ServiceType == ServiceType.KernelDriver || serviceController.ServiceType == ServiceType.FileSystemDriver)
						{
							// This path is relative, so SetServiceFile passes it through
							// CorrectApiPathSpec.
							serviceImagePath = $@"system32\DRIVERS\{serviceController.ServiceName}.sys";
						}
					}
				}
			}			
			// Devices can throw an InvalidOperationException when calling 
			// QueryServiceConfig. As a work-a-round we look up the path
			// manually.
			catch( InvalidOperationException )
			{
				if (serviceController.ServiceType != ServiceType.KernelDriver)
				{
					serviceImagePath = GetServiceImagePath(serviceController.ServiceName);
					// A result of -1 (read failed) or 0 (key missing) is still cast. Enum.ToString
					// renders a value with no defined name as its number.
					int startMode = GetServiceStartModeFromRegistry(serviceController.ServiceName);
					winService.StartMode = ((ServiceStartMode) startMode).ToString();
				}
			}
			catch
			{
				// Suppress collection of ServiceBinaryPathName
			}

			if (!string.IsNullOrEmpty(serviceImagePath))
			{
				SetServiceFile(winService, serviceImagePath, platformId);
			}

			// Now access rights settings can affect the result of clrwin32ServiceController functions
			// in the next block.
			if (string.IsNullOrEmpty(winService.LogonAs))
			{
				winService.LogonAs = "";
				try
				{
					// ServiceController and Win32_Service don't seem to able to query service config of a driver
					// which can prevent LogonAs from being set for these driver at this point
					// LocalSystem is correct for all known driver; arguably should check for Administrator install of driver
					if (serviceController.ServiceType == ServiceType.KernelDriver || serviceController.ServiceType == ServiceType.FileSystemDriver)
					{
						winService.LogonAs = "LocalSystem";
					}
				}
				catch
				{
					// Suppress collection of LogonAs
				}
			}
		}

		/// <summary>
		/// Returns null when the key is absent, and empty when ImagePath is missing or the read
		/// fails. Callers treat both alike through IsNullOrEmpty.
		/// </summary>
		private static string GetServiceImagePath(string serviceName)
		{
			try
			{
				using (RegKey tagKey = new RegKey(OsRedirection.Redirect64, $@"{RegServicesPath}\{serviceName}", false).Open())
				{
					// Not an error to return null anymore, as we will check the system32 folder 
					if (!tagKey.IsValid)
					{
						return null;
					}

					RegValue ImagePath = tagKey.GetValue("ImagePath", RegistryValueOptions.None);
					if (ImagePath != null)
					{
						return ImagePath.ToString();
					}
				}
			}
			catch
			{
				// Suppress collection of serviceImagePath
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns 0 when the key is absent, and -1 when reading Start fails.
		/// </summary>
		private static int GetServiceStartModeFromRegistry(string serviceName)
		{
			try
			{
				using (RegKey tagKey = new RegKey(OsRedirection.Redirect64, $@"{RegServicesPath}\{serviceName}", false).Open())
				{
					if (!tagKey.IsValid)
					{
						return 0;
					}

					return tagKey.GetValue("Start", RegistryValueOptions.None).IntValue;
				}
			}
			catch
			{
				// Suppress collection of start mode
			}

			return -1;
		}

		/// <summary>
		/// Set the file data that is duplicated with the Windows file table.
		/// </summary>
		/// <param name="winService">Holds service data before updating Registrer.</param>
		/// <param name="serviceBinaryPathName"></param>
		private static void SetServiceFile(WinServiceCache winService, string serviceBinaryPathName, PlatformId platformId)
		{
			winService.ServiceBinaryFile = serviceBinaryPathName;
			if (string.IsNullOrEmpty(serviceBinaryPathName)) return;

			// BinaryPathName is a command line, which can include arguments.
			string serviceImagePath, serviceArg;
			// An NT object path starting with \??\ is taken whole, with no arguments split off.
			if (serviceBinaryPathName.StartsWith(@"\??\"))
			{
				serviceImagePath = serviceBinaryPathName;
				serviceArg = "";
			}
			else if (!FilePath.SplitFileCmdLine(serviceBinaryPathName, out serviceImagePath, out serviceArg))
			{
				serviceImagePath = serviceBinaryPathName;
				serviceArg = "";
			}
			try
			{
				// Paths with a \SystemRoot\ prefix and relative paths are rewritten. If the
				// rewrite throws, the path is kept as it was.
				if (serviceImagePath.StartsWith(@"\systemroot\", StringComparison.OrdinalIgnoreCase))
				{
					serviceImagePath = SdPath.CleanPath(serviceImagePath);
				}
				else if (!Path.IsPathRooted(serviceImagePath))
				{
					// Not sure if this is OK for documentation
					serviceImagePath = SdPath.CleanPath(serviceImagePath);
				}
			}
			catch
			{
				// Suppress throw of GetFullPath in Initialize, as this could throw unexpected error.
			}

			// Quotes are removed and %VAR% references expanded before hashing. FileId must be
			// derived from the final path string, or it will not match the collected file.
			serviceImagePath = FilePath.UnquoteSpaces(serviceImagePath);
			serviceImagePath = Environment.ExpandEnvironmentVariables(serviceImagePath);

			winService.FileId = serviceImagePath.Sha256OsId(platformId);
			winService.ServiceFile = serviceImagePath;
			winService.ServiceArg = serviceArg;
		}
	}
}
