/*
 * Holds the settings of one database file: its path, read-only flag, schema version, platform and
 * time-zone data. Each GetDbReader call opens a new reader over these settings, which the caller
 * must dispose.
 */
using System;
using System.Runtime.CompilerServices;

namespace Diag.Database;

public sealed class DbFile : IDbFile, IDatabaseSystem
{
  public DbData DbData { get; set; }

  public string DbFilename { get; set; }

  public bool IsReadOnly { get; set; }

  public SdOs.PlatformId PlatformId { get; set; }

  public ulong SchemaVersion { get; set; }

  public string TimeZoneId { get; set; }

  public bool IsDaylightSavingTime { get; set; }

  public TimeZoneInfo TimeZoneInfo { get; set; }

  public IDbReader GetDbReader()
  {
    return new DbReader(this);
  }
}
