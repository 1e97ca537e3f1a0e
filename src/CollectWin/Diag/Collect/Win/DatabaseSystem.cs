/*
 * Describes the Windows collection host to the database layer. Platform id and time zone details
 * are captured once, when the object is built. Reading DbData always throws.
 */
using Diag.Database;
using static Diag.SdOs;
using System;

namespace Diag.Collect.Win
{
  public class DatabaseSystem : IDatabaseSystem
  {
    public DbData DbData
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    public PlatformId PlatformId { get; }

    public string TimeZoneId { get; }

    public bool IsDaylightSavingTime { get; }

    public TimeZoneInfo TimeZoneInfo { get; }

    public DatabaseSystem(PlatformId platformId, TimeZoneInfo timeZoneInfo)
    {
      PlatformId = platformId;
      TimeZoneId = timeZoneInfo.Id;
      TimeZoneInfo = timeZoneInfo;
      // Evaluated once, at construction time.
      IsDaylightSavingTime = timeZoneInfo.IsDaylightSavingTime(DateTimeOffset.Now);
    }
  }
}
