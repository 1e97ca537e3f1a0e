/*
 * Writes the "Management" section of the agent summary as a Name/Value table. Most values are
 * registry values stored in the database under the endpoint protection SMC key. Each is found by
 * hashing its full registry path together with a platform id. The software root of that path
 * depends on whether the client is 32-bit on a 64-bit OS. The constructor captures the shared
 * document, reader and config, and Write then reads every value and appends the table using the
 * parent summary's header style.
 */
using System;
using Diag.Database;
using Diag.Document;
using Diag.Lib;
using Diag.Database.Models.DalreLin;
using static Diag.SdOs;

namespace Diag.Reports.Sep.Agent.Doc;

class SummaryDocSepm
{
    public SummaryDocSepm(SummaryDoc summaryDoc, IDbReader dbReader, SdDoc sdDoc, Database.Models.Sep.SepAgentConfig config)
    {
        _summaryDoc = summaryDoc;
        _dbReader = dbReader;
        _sdDoc = sdDoc;
        _config = config;

        // The flag is computed once here, and HkeySoftware uses it to pick the registry root for
        // every lookup.
        _isClient32OnOs64 = _config.ClientType.HasFlag(Database.Models.Sep.SepAgentConfig.Enums.ClientType.Client32OnOs64);
    }

    public void Write(ISdFile sdFile)
    {
        _sdDoc.Items.Add(new SectionTitle("Management"));

        var table = new Diag.Document.Table(new DataSourceXaml()
        {
            Columns = new()
            {
                new Column() { Name = "Name", Type = typeof(string) },
                new Column() { Name = "Value", Type = typeof(string) }
            },
            IsCreatedBeforeSerialize = true,
            Rows =
            {
                new Row() {"Server", GetManagedServer(sdFile.DbFile.PlatformId)},
                new Row() {"Group",  GetFromSyLink("CurrentGroup", sdFile.DbFile.PlatformId)},
                new Row() {"Last Connected", GetLastConnectionManagedServer(sdFile.DbFile.PlatformId)},
                new Row() {"Location Awareness", GetFromSdVar("SepAgent.EnableAutoLocationSwitchingStr")},
                new Row() {"Location", GetFromSyvenor("CurLocation")},
                new Row() {"Policy Serial Number", GetFromSyLink("SerialNumber", sdFile.DbFile.PlatformId)},
            } }.BeforeSerialize(sdFile));

        table.HeaderStyle = _summaryDoc.HeaderStyle;
        
        _sdDoc.Items.Add(table);
    }

    private string GetManagedServer(PlatformId platformId)
    {
        var value = GetFromSyLink("CommunicationStatus", platformId);
        if (value.IsNullOrEmpty())
        {
            return string.Empty;
        }

        // CommunicationStatus holds semicolon-separated fields, with the server in the second
        // field: "1000;srv01" gives "srv01".
        return value.Split(';')[1];
    }

    private DateTimeOffset GetLastConnectionManagedServer(PlatformId platformId)
    {
        var value = GetFromSyLink("CommunicationStatus", platformId);
        if (value.IsNullOrEmpty())
        {
            return DateTimeOffset.MinValue;
        }

        // The first field is Unix seconds, so "1000;srv01" gives 1000 seconds after the epoch,
        // while a non-numeric field gives MinValue.
        if (!long.TryParse(value.Split(';')[0], out var unix))
        {
            return DateTimeOffset.MinValue;
        }

        return DateTimeOffset.FromUnixTimeSeconds(unix);
    }

    private string GetFromSyLink(string valueName, PlatformId platformId)
    {
        // Sha256OsId turns the full registry path and platform into the record id, and a missing
        // record yields an empty string rather than null.
        var id = $"{HkeySoftware}Alvovio\\Alvovio Endpoint Protection\\SMC\\SYLINK\\SyLink\\{valueName}".Sha256OsId(platformId);

        var value = _dbReader.Find<Database.Models.Win.WinRegValue>(id);
        if (value != null)
        {
            return value.Value;
        }

        return string.Empty;
    }

    private string GetFromSyvenor(string valueName)
    {
        // Unlike GetFromSyLink, this reads values directly under the SMC key and takes the
        // platform id from the reader itself.
        var id = $"{HkeySoftware}Alvovio\\Alvovio Endpoint Protection\\SMC\\{valueName}".Sha256OsId(_dbReader.PlatformId);
        
        var value = _dbReader.Find<Database.Models.Win.WinRegValue>(id);
        if (value != null)
        {
            return value.Value;
        }

        return string.Empty;
    }

    private string GetFromSdVar(string id)
    {
        return SdVar.Get(_dbReader, id);
    }

    /// <summary>
    /// The root is fetched from ReportLib each time it is used, always with the flag captured in
    /// the constructor.
    /// </summary>
    private string HkeySoftware => ReportLib.GetHkeySoftware(_isClient32OnOs64);

    private SummaryDoc _summaryDoc;
    private IDbReader _dbReader;
    private SdDoc _sdDoc;

    private Database.Models.Sep.SepAgentConfig _config;
    private bool _isClient32OnOs64;
}
