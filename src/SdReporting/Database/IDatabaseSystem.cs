/*
 * Exposes a database's data and platform id, and its time zone with whether daylight saving time
 * applies.
 */
using System;
using static Diag.SdOs;

namespace Diag.Database
{
    public interface IDatabaseSystem
    {
        DbData DbData { get; }
        PlatformId PlatformId { get; }
        string TimeZoneId { get; }
        bool IsDaylightSavingTime { get; }
        TimeZoneInfo TimeZoneInfo { get; }
    }
}
