/*
 * Gathers data about one Windows service from a ServiceController into a WinServiceCache record
 * plus one WinServiceDependencyCache record per dependency, then passes the service's binary to
 * the file collector. Create drives the work: it fills the record through SetOsService, yields
 * that record and the dependency records, and only after the last item asks the file collector for
 * the service file. Each property read is wrapped, so a failure, often from access rights, leaves
 * that field at a fallback or unset and collection goes on.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Text;
using Diag.Collect.Lib;
using Diag.Database.Models.Win;
using static Diag.SdOs;
using Diag.Database;
using ServiceType = Diag.Database.Models.Win.ServiceType;

namespace Diag.Collect.Win.Api.Service
{
	internal class Service
	{
		private readonly Diag.Collect.Os.FileSystem.File _file;
		private readonly ServiceController _service;
		/// <summary>
		/// Filled in place by SetOsService. _dependencies is appended to by WriteServiceDependency
		/// and never cleared, so each Create enumeration adds another set of records.
		/// </summary>
		private readonly WinServiceCache _osService = new WinServiceCache();
		private readonly List<WinServiceDependencyCache> _dependencies = new List<WinServiceDependencyCache>();

		public Service(Diag.Collect.Os.FileSystem.File file, ServiceController service)
		{
			_file = file;
			_service = service;
		}

		/// <summary>
		/// Lazy iterator: nothing is collected until enumeration starts, and the file collection
		/// after the loop runs only if the caller enumerates to the end.
		/// </summary>
		internal IEnumerable<IRealmObjectCache> Create(PlatformId platformId)
		{
			SetOsService(platformId);
			yield return _osService;
			foreach( var d in _dependencies )
			{
				yield return d;
			}

			// ServiceConfig.SetServiceFile sets ServiceFile only when an image path was found, so
			// services with no known binary skip file collection.
			if (!string.IsNullOrEmpty(_osService.ServiceFile))
			{
				_file.CollectWithDir(SdPath.CleanPath(_osService.ServiceFile), false, platformId);
			}
		}

		/// <summary>
		/// Status and type are set before ServiceConfig.SetServiceConfig because that method
		/// compares _osService.ServiceType with the driver types to decide whether to take LogonAs
		/// from the configuration.
		/// </summary>
		private void SetOsService(PlatformId platformId)
		{
			_osService.DisplayName = DisplayName;
			_osService.ServiceName = ServiceName;
			SetServiceStatus();
			SetServiceType();
			ServiceConfig.SetServiceConfig(_osService, _service, platformId);
			SetServiceProcess();
			SetCanPauseAndContinue();
			SetCanShutdown();
			SetCanStop();
			SetServiceDependency();
		}


		/// <summary>
		/// Any exception from the controller yields an empty string; ServiceName below does the
		/// same.
		/// </summary>
		private string DisplayName
		{
			get
			{
				try
				{
					return _service.DisplayName;
				}
				catch
				{
					return string.Empty;
				}
			}
		}

		private string ServiceName
		{
			get
			{
				try
				{
					return _service.ServiceName;
				}
				catch
				{
					return string.Empty;
				}
			}
		}

		private void SetServiceStatus()
		{
			try
			{
				// The controller status is cast to the database ServiceStatus enum and stored by
				// name; any failure stores Unknown.
				_osService.Status = ((ServiceStatus) _service.Status).ToString();
			}
			catch
			{
				_osService.Status = ServiceStatus.Unknown.ToString();
			}
		}

		private void SetServiceType()
		{
			ServiceTypeBasic typeBasic = ServiceTypeBasic.Unknown;
			try
			{
				_osService.ServiceType = ((ServiceType) _service.ServiceType).ToString();
				_osService.ServiceTypeFlags = ((ServiceTypeFlag) _service.ServiceType).ToString();

				// Sorts the detailed type into three groups; a value not listed leaves typeBasic
				// at Unknown. For example, RecognizerDriver is grouped with FileSystemDriver.
				switch ((ServiceType) _service.ServiceType)
				{
					case ServiceType.KernelDriver:  // SERVICE_KERNEL_DRIVER
						typeBasic = ServiceTypeBasic.KernelDriver;
						break;
					case ServiceType.FileSystemDriver: // SERVICE_FILE_SYSTEM_DRIVER
					case ServiceType.RecognizerDriver: // SERVICE_RECOGNIZER_DRIVER
						typeBasic = ServiceTypeBasic.FileSystemDriver;
						break;
					case ServiceType.Adapter: // SERVICE_ADAPTER
					case ServiceType.Win32OwnProcess: // SERVICE_WIN32_OWN_PROCESS
					case ServiceType.Win32ShareProcess: // SERVICE_WIN32_SHARE_PROCESS
					case ServiceType.Win32OwnShareProcess: // SERVICE_WIN32
					case ServiceType.UserService: // SERVICE_USER_SERVICE
					case ServiceType.UserServiceInstance: // SERVICE_USERSERVICE_INSTANCE
					case ServiceType.UserServiceOwnInstance:
					case ServiceType.UserServiceShareInstance:
					case ServiceType.UserServiceOwnShareInstance:
					case ServiceType.InteractiveProcess: // SERVICE_INTERACTIVE_PROCESS
					case ServiceType.Win32OwnProcessInteractive:
					case ServiceType.Win32ShareProcessInteractive:
						typeBasic = ServiceTypeBasic.Service;
						break;
				}

				_osService.ServiceTypeBasic = typeBasic.ToString();
			}
			catch (Exception)
			{
				// Collection of ServiceType will fail
				_osService.ServiceType = ServiceType.Unknown.ToString();
				_osService.ServiceTypeBasic = ServiceTypeBasic.Unknown.ToString();
				return;
			}
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
		private void SetServiceProcess()
		{
			try
			{
				// If GetProcessStatus or its Win32 calls fail, ExitCode, ExitCodeSpecific,
				// ProcessId and ServiceFlag keep their previous values.
				Lib.SERVICE_STATUS_PROCESS p = Lib.GetProcessStatus(_service);
				// In the default unchecked context the uint fields wrap on the cast to int, so an
				// exit code of 0xFFFFFFFF is stored as -1.
				_osService.ExitCode = (int) p.dwWin32ExitCode;
				_osService.ExitCodeSpecific = (int) p.dwServiceSpecificExitCode;
				_osService.ProcessId = (int) p.dwProcessId;
				// Stores the raw bits, where 1 means RunsInSystemProcess.
				_osService.ServiceFlag = (int) p.dwServiceFlags;
			}
			catch (Exception)
			{
				// Suppress collection of ProcessId
			}
		}

		private void SetCanPauseAndContinue()
		{
			try
			{
				_osService.CanPauseAndContinue = _service.CanPauseAndContinue;
			}
			catch
			{
				// Suppress collection of CanPauseAndContinue
			}
		}

		private void SetCanShutdown()
		{
			try
			{
				_osService.CanShutdown = _service.CanShutdown;
			}
			catch (Exception)
			{
				// Suuppress collection of CanShutdown
			}
		}

		private void SetCanStop()
		{
			try
			{
				_osService.CanStop = _service.CanStop;
			}
			catch
			{
				// Suppress collection of CanStop
			}
		}

		/// <summary>
		/// Each direction is read in its own try, so a failure in one still leaves the other; a
		/// failure reading the controller array leaves that direction's string empty.
		/// </summary>
		private void SetServiceDependency()
		{
			var usedBy = new StringBuilder();
			var dependOn = new StringBuilder();

			try
			{
 				// Services that use this service (need access rights)
				WriteServiceDependency(_service.DependentServices, WinServiceDependency.Type.UsedBy, usedBy);
			}
			catch
			{
				// Just suppress exception if accessing service properties not allowed
			}

			try
			{
				// The service that this service depends upon to run (need access rights)
				WriteServiceDependency(_service.ServicesDependedOn, WinServiceDependency.Type.DependsOn, dependOn);
			}
			catch
			{
				// Just suppress exception if accessing service properties not allowed
			}

			_osService.UsedBy = usedBy.ToString();
			_osService.DependOn = dependOn.ToString();
		}

		/// <summary>
		/// Adds one dependency record and one name per controller, and AppendDelimited joins the
		/// names with ", ". A controller that throws is skipped and the rest continue.
		/// </summary>
		private void WriteServiceDependency(ServiceController[] dependList, WinServiceDependency.Type dependType, StringBuilder strList)
		{
			foreach (ServiceController svc in dependList)
			{
				try
				{
					_dependencies.Add(new WinServiceDependencyCache()
					{
						Service = _service.ServiceName,
						Dependent = svc.ServiceName,
						TypeOfI = (int) dependType,
						TypeOf = dependType.ToString()
					});
					strList.AppendDelimited(svc.ServiceName, ", ");
				}
				catch
				{
					// Suppress collection to continue with other dependextServices
				}
			}
		}
	}
}
