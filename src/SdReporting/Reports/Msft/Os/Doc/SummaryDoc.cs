/*
 * Builds the Windows "System Summary" section of the report. It loads the base document resource
 * and, while a database reader is open, appends one section title and one two-column table of
 * label/value rows. Values come from stored variables and from the first WinSystem, WinMemory and
 * WinCpu records. Some rows hold nested tables instead: OS names, registry values, IP addresses,
 * drives, BitLocker and page files. Only after the table is written does it set the info tab
 * metadata. Cancellation returns Canceled, and any other exception is logged and returned as an
 * error.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using Diag.Database;
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Reports;
using Diag.Script;
using Realms;

namespace Diag.Reports.Msft.Os.Doc;

// Creates the section in the document that includes basic information about the endpoint
public class SummaryDoc : InfoDoc
{
    public override string NameSpace => new ObjectName().Namespace;
    public override string InitialTitle => "Creating Windows Summary";

    // Executes the script and check for success.
    protected override CmdResult OnExecute(ISdFile sdFile)
    {
        try
        {
            // This path is used only as the info tab's ArchivePath; the document itself is built
            // in memory.
            var docPath = "Documents/DalreLin/SystemInfo.xaml";

            // Each run loads a fresh base document into SdDoc, and the summary section is appended
            // to its Items.
            SdDoc = Lib.Resource.Load<SdDoc>("SdReporting", "Diag.Reports.SummaryDocBase.xaml");

            // All database reads happen inside WriteSummary while the reader is open; the using
            // block disposes the reader even when a read throws.
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                WriteSummary(SdDoc, dbReader);
            }

            // Reached only when WriteSummary completes, so a failed or canceled run leaves the
            // info tab unset by this call.
            SdInfoTab = new SdInfoTabCache
            {
                ArchivePath = docPath,
                ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                Title = "System Summary",
            };

            return CmdResult.Ok();
        }
        catch (OperationCanceledException)
        {
            // Cancellation is returned as Canceled without logging, unlike the general exception
            // path below.
            return CmdResult.Canceled();
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            return CmdResult.ErrorExceptionNotReported(e.Message, false);
        }
    }

    /// <summary>
    /// Builds the single two-column summary table; rows appear in the order added here.
    /// </summary>
    private void WriteSummary(SdDoc sdDoc, IDbReader dbReader)
    {
        sdDoc.Items.Add(new SectionTitle("System Summary"));

        // Only the outer table and the OS table have no HeaderStyle; every other nested table uses
        // the shared bold style.
        var table = new Table(new List<TableColumn>()
        {
            new TableColumn("Col1", true),
            new TableColumn("Col2",true){Width = "600"},
        });
      
        // Unlike the other rows, this lookup passes a product short name and a bare key instead of
        // a dotted variable name.
        table.AddRow("Date Collected", SdVar.Get(dbReader, ProductName.ProductShortName.DalreLin, "DateCreated"));
        table.AddRow("Last Reboot Time", SdVar.Get(dbReader, "MsftOs.LastRebootTime"));
        table.AddRow("Up Time", SdVar.Get(dbReader, "MsftOs.UpTime"));
        table.AddRow("Time Zone", SdVar.Get(dbReader, "DalreLin.TimeZone"));
        table.AddRow("Locale", SdVar.Get(dbReader, "MsftOs.EnglishName"));
        // The creator and version are joined with " v"; for example, a creator "X" and version
        // "3.1" give "X v3.1".
        table.AddRow("Collected by", $"{SdVar.Get(dbReader, "DalreLin.CreatedBy")} v{SdVar.Get(dbReader, "DalreLin.Version")}");
        table.AddRow("Command Line",SdVar.Get(dbReader, "DalreLin.SafeCommandLine"));
        // Produces the form \\DOMAIN\USER; if both values are empty it reads just \\\.
        table.AddRow("User", @$"\\{SdVar.Get(dbReader, "MsftOs.Process.USERDOMAIN")}\{SdVar.Get(dbReader, "MsftOs.Process.USERNAME")}");
        table.AddRow("Domain",SdVar.Get(dbReader, "MsftOs.Process.USERDOMAIN"));
        table.AddRow("Logon Server",SdVar.Get(dbReader, "MsftOs.Process.LOGONSERVER"));
        table.AddRow("Computer Name",SdVar.Get(dbReader, "MsftOs.Process.COMPUTERNAME"));
        // The label is wrapped in Text so the row's value can be the nested table from
        // CreateOsTable, not a string.
        table.AddRow(new Text("Operating System Name"), CreateOsTable(dbReader));

        // Only the first record is used. When it is missing the system rows are skipped and the
        // Model row below gets null.
        var winSystem = dbReader.All<Database.Models.Win.WinSystem>().FirstOrDefault();
        if (winSystem != null)
        {
            // Adds the architecture, licence, secure boot and Device Guard rows, all placed before
            // the memory and CPU rows.
            AddWinSystem(table, winSystem, dbReader);
        }

        var win32Memory = dbReader.All<Database.Models.Win.WinMemory>().FirstOrDefault();
        if (win32Memory != null)
        {
            // A percent sign is appended after the load value; for example, a MemoryLoadStr of 42
            // reads "Load: 42%".
            table.AddRow("Physical memory",
                $"Total: {win32Memory.TotalPhysStr}  Free: {win32Memory.AvailPhysStr} Load: {win32Memory.MemoryLoadStr}%");
        }
       
        var win32Cpu = dbReader.All<Database.Models.Win.WinCpu>().FirstOrDefault();
        if (win32Cpu != null)
        {
            // Cores, threads and model come from the first CPU record only.
            table.AddRow("CPU",
                $"Cores: {win32Cpu.TotalCores}  Threads: {win32Cpu.TotalThreads} Model: {win32Cpu.Model}");
        }

        table.AddRow("Model", winSystem?.Model);
        table.AddRow("BIOS Manufacturer", SdVar.Get(dbReader, "MsftOs.BIOS.Manufacturer"));
        // Major and minor are joined with a dot, so missing parts still render, e.g. "." when both
        // are empty.
        table.AddRow("BIOS Version", $"{SdVar.Get(dbReader, "MsftOs.BIOS.Version.Major")}.{SdVar.Get(dbReader, "MsftOs.BIOS.Version.Minor")}");
        table.AddRow("BIOS Released", SdVar.Get(dbReader, "MsftOs.BIOS.ReleaseDateStr"));
        // Built the same way as the BIOS version, so missing parts also leave a lone dot.
        table.AddRow("SMBIOS Version", $"{SdVar.Get(dbReader, "MsftOs.SMBIOS.Version.Major")}.{SdVar.Get(dbReader, "MsftOs.SMBIOS.Version.Minor")}");
        // IPv4 is added before IPv6; each row is left out when that family has no addresses.
        AddIp(true, table, dbReader);
        AddIp(false, table, dbReader);
        // Drives, BitLocker and page file rows are always added, even with empty inner tables,
        // unlike the IP rows.
        AddDrives(table, dbReader);
        AddBitLocker(table, dbReader);
        AddPageFile(table, dbReader);

        // The table is added to the document only after every row is in place, so it follows the
        // section title.
        sdDoc.Items.Add(table);
    }

    private void AddWinSystem(Table table, Database.Models.Win.WinSystem winSystem, IDbReader dbReader)
    {
        // This value is read from a stored variable, not from winSystem, yet it appears only when
        // a WinSystem record exists.
        table.AddRow("Processor Architecture", SdVar.Get(dbReader, "DalreLin.ProcessorArchitectureStr"));
        // The architecture number gets a "-bit" suffix; for example, 64 gives "64-bit".
        table.AddRow("OS Type", $"{winSystem.Architecture}-bit");
        table.AddRow("OS Licensed", winSystem.Licensed);
        table.AddRow("OS Genuine", winSystem.Genuine);
        table.AddRow("OS Load Test Signed Drivers", winSystem.LoadTestSignedDrivers);
        table.AddRow("OS Secure Boot", winSystem.SecureBoot);
        
        // The Device Guard rows read stored variables, not fields of winSystem.
        table.AddRow("Windows Defender Credential Guard", SdVar.Get(dbReader, @"MsftOs.DeviceGuard.DefenderCredentialGuard.Running"));
        table.AddRow("Hypervisor-Protected Code Integrity", SdVar.Get(dbReader, @"MsftOs.DeviceGuard.HypervisorProtectCodeIntegrity.Running"));
        table.AddRow("System Guard Secure Launch", SdVar.Get(dbReader, @"MsftOs.DeviceGuard.SystemGuardSecure.Running"));
        table.AddRow("System Management Mode Firmware Measurement", SdVar.Get(dbReader, @"MsftOs.DeviceGuard.SmmFirmware.Running"));
        table.AddRow("Virtualization Based Security Status", SdVar.Get(dbReader, @"MsftOs.DeviceGuard.VirtualizationBasedSecurity.Running"));
        table.AddRow("Device Guard user mode Code Integrity", SdVar.Get(dbReader, @"MsftOs.DeviceGuard.VirtualizationBasedSecurity.Enforced"));
    }

    private Table CreateOsTable(IDbReader dbReader)
    {
        // The value column here is 500 wide, narrower than the 600 of the outer summary table.
        var table = new Table(new List<TableColumn>()
        {
            new TableColumn("Col1", true),   
            new TableColumn("Col2", true){Width = "500"}
        });

        // Name comes from the API record, or null when none is stored.
        table.AddRow("From API", Database.Models.Win.WinSystem.Get(dbReader)?.Name);
        // The registry listing nests a third table level inside this OS table.
        table.AddRow(new Text("From Registry"), CreateOsFromRegTable(dbReader));

        return table;
    }

    /// <summary>
    /// Lists the stored values of the CurrentVersion key, matched by the same hashed key id used at
    /// collection time.
    /// </summary>
    private Table CreateOsFromRegTable(IDbReader dbReader)
    {
        // The full path is used only to compute the key id; the table title shows a shortened
        // form.
        var keyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        
        var cols = new System.Collections.Generic.List<TableColumn>();
        cols.Add(new TableColumn("Name", false));
        cols.Add(new TableColumn("Value", false));
        var table = new Table(cols)
            {
                HeaderStyle = HeaderStyle,
                Title = "...\\Windows NT\\CurrentVersion",
                TitleAlignment = TextAlignment.Left,
            };

        var keyId = keyName.Sha256OsId(dbReader.PlatformId);

        // Rows are sorted by value name, so the table lists values alphabetically.
        var collection = dbReader.All<Database.Models.Win.WinRegValue>().Filter("KeyId == $0", keyId).OrderBy(p => p.Name);
        foreach (var coll in collection)
        {
            // Binary values are skipped, as are names in the exclusion list, compared in lower
            // case, so the list entries must stay lower-case.
            if (coll.Type == "Binary" || _doNotIncludeNames.Contains(coll.Name.ToLowerInvariant()))
            {
                continue;
            }

            table.AddRow(coll.Name, coll.Value);
        }

        return table;
    }

    private void AddIp(bool isIp4, Table table, IDbReader dbReader)
    {
        // Each family gets its own two-column inner table of address and adapter description.
        var tableRedist =  new Table(new List<TableColumn>(){new TableColumn("Col1", true), new TableColumn("Col2", true)}){HeaderStyle = HeaderStyle,};
        
        // Filters on the enum names as stored strings, so they must match AddressFamily.ToString
        // output.
        var family = isIp4 ? AddressFamily.InterNetwork.ToString() : AddressFamily.InterNetworkV6.ToString();
        var ipType = Database.Models.Network.IpType.NicIP.ToString();
        // Only addresses of IpType NicIP in the requested family are listed; other IP types are
        // ignored.
        var collection = dbReader.All<Database.Models.Network.NetNicIp>().Where(p => p.IpTypeStr == ipType && p.AddressFamilyStr == family);
        foreach (var coll in collection)
        {
            // Each address triggers its own NIC lookup by NicId.
            var nic = dbReader.Find<Database.Models.Network.NetNic>(coll.NicId);
            // Addresses whose NIC record is missing still appear, with an empty description.
            var desc = nic == null ? string.Empty : nic.Description;

            tableRedist.AddRow(coll.Address, desc);
        }

        // The emptiness check runs after the loop, so a family with no matching addresses adds no
        // row at all.
        if (tableRedist.TableRows.Count == 0)
        {
            return;
        }

        var ipStr = isIp4 ? "IPv4" : "IPv6";
        table.AddRow(new Text(ipStr), tableRedist);
    }

    private void AddDrives(Table table, IDbReader dbReader)
    {
        // A fresh inner table is built for every call, and rows come one per FsDrive record.
        var tableDrive = new Table(new List<TableColumn>()
        {
            new TableColumn("Name", false),
            new TableColumn("Type", false),
            new TableColumn("Format", false),
            new TableColumn("Size", false),
            new TableColumn("Free", false),
            new TableColumn("Table", false),
        }){HeaderStyle = HeaderStyle,};

        // Drives are sorted by Name so the rows are in a stable order.
        foreach (var coll in dbReader.All<FsDrive>().OrderBy(p => p.Name))
        {
            // The Drive value fills the Type column, and Label fills the last column.
            tableDrive.AddRow(coll.Name, coll.Drive, coll.Format, coll.TotalSize, coll.TotalFreeSpace, coll.Label);
        }
        
        table.AddRow(new Text("Drives"), tableDrive);
    }

    private void AddBitLocker(Table table, IDbReader dbReader)
    {
        var tableDrive = new Table(new List<TableColumn>()
        {
            new TableColumn("Drive", false),
            new TableColumn("Convert Status", false),
            new TableColumn("Encryption Method", false),
            new TableColumn("Protection Status", false),
            new TableColumn("Lock Status", false),
        }){HeaderStyle = HeaderStyle,};

        // BitLocker rows are sorted by drive name, matching the order of the drives table above.
        foreach (var coll in dbReader.All<FsDriveBitLocker>().OrderBy(p => p.Name))
        {
            tableDrive.AddRow(coll.Name, coll.ConvertStatus, coll.EncryptionMethod,coll.ProtectionStatus,coll.LockStatus);
        }
        
        table.AddRow(new Text("Drives: BitLocker"), tableDrive);
    }

    private void AddPageFile(Table table, IDbReader dbReader)
    {
        var tableDrive = new Table(new List<TableColumn>()
        {
            new TableColumn("PageFile Path", false),
            new TableColumn("Minimum Size", false),
            new TableColumn("Actual Size", false),
            new TableColumn("Maximum Size", false),
        }){HeaderStyle = HeaderStyle,};

        // Page files are sorted by path.
        foreach (var coll in dbReader.All<Database.Models.Win.WinPageFile>().OrderBy(p => p.Path))
        {
            // UsedSize is shown under the "Actual Size" heading.
            tableDrive.AddRow(coll.Path, coll.MinSize, coll.UsedSize,coll.MaxSize);
        }
        
        table.AddRow(new Text("Pagefile"), tableDrive);
    }

    /// <summary>
    /// Lower-case registry value names hidden from the CurrentVersion table.
    /// </summary>
    private static System.Collections.Generic.List<string> _doNotIncludeNames = new()
    {
        "systemroot", "softwaretype", "pendinginstall", "pathname", "installtime", "installdate",
    }; 
    /// <summary>
    /// A single bold style instance is shared by the registry, IP, drive, BitLocker and page file
    /// tables.
    /// </summary>
    internal TextStyle HeaderStyle { get; } = new()
    {
        FontStyle = FontStyle.Bold
    };
}
