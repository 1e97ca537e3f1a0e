using System;

namespace Diag.Collect.Win.Api.ScheduledTask
{
    /// <summary>Days of the week (TASK_SUNDAY …).</summary>
    [Flags]
    public enum DayMask : ushort
    {
        None = 0,
        Sunday = 0x01,
        Monday = 0x02,
        Tuesday = 0x04,
        Wednesday = 0x08,
        Thursday = 0x10,
        Friday = 0x20,
        Saturday = 0x40,
        AllDays = 0x7F,
    }

    /// <summary>Months of the year (TASK_JANUARY …).</summary>
    [Flags]
    public enum MonthMask : ushort
    {
        None = 0,
        January = 0x001,
        February = 0x002,
        March = 0x004,
        April = 0x008,
        May = 0x010,
        June = 0x020,
        July = 0x040,
        August = 0x080,
        September = 0x100,
        October = 0x200,
        November = 0x400,
        December = 0x800,
        AllMonths = 0xFFF,
    }

    /// <summary>Weeks of a month as bits (Task Scheduler 2.0 WeeksOfMonth).</summary>
    [Flags]
    public enum WeekMask : ushort
    {
        None = 0,
        First = 0x01,
        Second = 0x02,
        Third = 0x04,
        Fourth = 0x08,
        Last = 0x10,
        AllWeeks = 0x1F,
    }
}
