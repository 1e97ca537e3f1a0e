/*
 * Builds the list of services whose status and version are checked for the blade product.
 * UpdateVersionChecks first adds the driver services that match the processor platform, then the
 * shared services. It adds the firewall service only when the firewall definitions folder exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Collect.Win.Api.Service;
using static Diag.UserData;

namespace Diag.Collect.Products.Win.Sep.Blade.Collect;

public class SepBladeServices: ServicesStatus
{
    private static readonly List<ServiceVersionCheck> _commonServices = new() {
        new ServiceVersionCheck("PelvetroEvent"),
        new ServiceVersionCheck("PelvetroIRON"),
        new ServiceVersionCheck("SRTSP"),
        new ServiceVersionCheck("SYMNETS"),
        new ServiceVersionCheck("SepSharedService"),
    };
    private static readonly List<ServiceVersionCheck> _arm64Services = new() {
        new ServiceVersionCheck("BHDrvm64"),
        new ServiceVersionCheck("IDSarm64")
    };
    private static readonly List<ServiceVersionCheck> _win64Services = new() {
        new ServiceVersionCheck("BHDrvx64"),
        new ServiceVersionCheck("IDSVia64")
    };
    public override string NameSpace => new Diag.Lib.ObjectName().Namespace;
    protected override string InitialTitle => @"Checking Endpoint Protection Services";

    protected override void UpdateVersionChecks(UserData userData, Version productVersion)
    {
        var platformId = userData.DbConfig!.PlatformId;
        // Any platform without the WinArm64 flag gets the x64 driver names.
        if (platformId.HasFlag(SdOs.PlatformId.WinArm64))
            ServiceVersionChecks.AddRange(_arm64Services);
        else 
            ServiceVersionChecks.AddRange(_win64Services);
        ServiceVersionChecks.AddRange(_commonServices);
        if (IsFirewallPresent(userData))
            ServiceVersionChecks.Add(new ServiceVersionCheck("SepBladeFirewall"));
    }

    private bool IsFirewallPresent(UserData userData)
    {
        try {
            // Any exception from the map lookup, the path join or the folder test is logged and
            // counts as no firewall, so the firewall service is left out instead of failing the
            // command.
            var dirDefFirewall = Path.Combine(userData.SdMaps.Find("Esa.Dir.BaseDefinitions"), "SepBladeFirewallDefs");
            return Directory.Exists(dirDefFirewall);
        }
        catch (Exception ex) {
            LogFile.Current.Write(ex);
            return false;
        }
    }
}
