/*
 * Flattens one scheduled-task trigger into a WinScheduledTaskTriggerCache row, from either of two
 * COM sources. The first constructor takes trigger number triggerNum from an ITask and decodes its
 * native trigger structure. The second reads an ITrigger and, depending on its type, casts it to
 * the matching typed interface to get extra fields. Property reads are wrapped in try blocks so a
 * failing read leaves a default rather than losing the row. Constructing a TriggerCom only fills
 * the row; Store queues it on the ScheduledTasks collection.
 */
using System;
using Diag.Collect.Win.Api.Com;
using Diag.Database.Models.Win;
namespace Diag.Collect.Win.Api.ScheduledTask
{
    internal class TriggerCom : SdCom
    {
        /// <summary>
        /// The single row this instance builds; the constructors fill it and Store hands it off.
        /// </summary>
        WinScheduledTaskTriggerCache _trigger = new WinScheduledTaskTriggerCache();
        
        /// <summary>
        /// All fields come from one try block, so a failure such as an invalid date jumps to the
        /// catch. Fields set before the failure keep their values, and the ID, type and masks are
        /// reset.
        /// </summary>
        internal TriggerCom(string taskPath, ITask task, ushort triggerNum)
        {
            _trigger.TaskPath = taskPath;
            try
            {
                var trigger = task.GetTrigger(triggerNum);
                try { _trigger.TriggerId = trigger.TriggerString; }
                catch { _trigger.TriggerId = string.Empty; }
                var triggerNative = trigger.Trigger;
                var triggerType = ConvertTriggerType(triggerNative.TriggerType);
                _trigger.TriggerType = triggerType.ToString();
                // The task-wide MaxRunTimeMilliseconds is split into seconds and milliseconds; for
                // example, 90500 gives "00:01:30.5000000".
                _trigger.ExecutionTimeLimit =
                    new TimeSpan(0, 0, 0, (int) (task.MaxRunTimeMilliseconds / 1000),
                        (int) (task.MaxRunTimeMilliseconds % 1000)).ToString();
                // Seconds are always zero. An out-of-range part such as a zero month makes
                // DateTime throw, which leads to the catch. The DateTime converts implicitly to
                // DateTimeOffset using the local offset.
                _trigger.StartBoundary = new DateTime(triggerNative.wBeginYear, triggerNative.wBeginMonth,
                    triggerNative.wBeginDay, triggerNative.wStartHour, triggerNative.wStartMinute, 0);
                // The end date is used only when the has-end-date flag is set; otherwise the row
                // gets DateTimeOffset.MinValue.
                _trigger.EndBoundary = ((triggerNative.rgFlags & TASK_TRIGGER_FLAG.TASK_TRIGGER_FLAG_HAS_END_DATE) ==
                                        TASK_TRIGGER_FLAG.TASK_TRIGGER_FLAG_HAS_END_DATE)
                    ? new DateTimeOffset(new DateTime(triggerNative.wEndYear, triggerNative.wEndMonth, triggerNative.wEndDay))
                    : DateTimeOffset.MinValue;
                _trigger.IsEnabled =
                    !((triggerNative.rgFlags & TASK_TRIGGER_FLAG.TASK_TRIGGER_FLAG_DISABLED) ==
                      TASK_TRIGGER_FLAG.TASK_TRIGGER_FLAG_DISABLED);
                // The repetition interval in minutes becomes hours and minutes, so 90 gives
                // "01:30:00". This constructor stores it in Interval, not RepetitionInterval, and
                // the Daily and Weekly cases overwrite it with a day or week count.
                _trigger.Interval = new TimeSpan((int) (triggerNative.MinutesInterval / 60),
                    (int) (triggerNative.MinutesInterval % 60), 0).ToString();
                _trigger.RepetitionDuration = new TimeSpan((int) (triggerNative.MinutesDuration / 60),
                    (int) (triggerNative.MinutesDuration % 60), 0).ToString();
                _trigger.IsStoppedAtDurationEnd = (triggerNative.rgFlags &
                                                   TASK_TRIGGER_FLAG.TASK_TRIGGER_FLAG_KILL_AT_DURATION_END) ==
                                                  TASK_TRIGGER_FLAG.TASK_TRIGGER_FLAG_KILL_AT_DURATION_END;
                // Types without a case here, such as Logon, Boot and Idle, keep only the common
                // fields.
                switch (triggerType)
                {
                    case TaskTriggerType2.Daily:
                        _trigger.Interval = triggerNative.Type.Daily.DaysInterval.ToString();
                        break;
                    case TaskTriggerType2.Weekly:
                        _trigger.Interval = triggerNative.Type.Weekly.WeeksInterval.ToString();
                        _trigger.WhichDays = triggerNative.Type.Weekly.rgfDaysOfTheWeek.ToString();
                        break;
                    case TaskTriggerType2.Monthly:
                        _trigger.WhichDays = triggerNative.Type.MonthlyDate.rgfDays.ToString();
                        _trigger.WhichMonths = triggerNative.Type.MonthlyDate.rgfMonths.ToString();
                        break;
                    case TaskTriggerType2.MonthlyDOW:
                        _trigger.WhichDays = triggerNative.Type.MonthlyDOW.rgfDaysOfTheWeek.ToString();
                        // The single native week value is mapped onto the WeekMask flag of the
                        // same position.
                        _trigger.WhichWeeks = ConvertWeeks(triggerNative.Type.MonthlyDOW.wWhichWeek).ToString();
                        _trigger.WhichMonths = triggerNative.Type.MonthlyDOW.rgfMonths.ToString();
                        break;
                }
            }
            catch
            {
                // Guarantees a row with an undefined type and empty masks when the native trigger
                // could not be read.
                _trigger.TriggerId = "";
                _trigger.TriggerType = TaskTriggerType2.TriggerTypeUndefined.ToString();
                _trigger.WhichDays = DayMask.None.ToString();
                _trigger.WhichMonths = MonthMask.None.ToString();
                _trigger.WhichWeeks = WeekMask.None.ToString();
            }
        }

        /// <summary>
        /// Each property read fails independently to a default, so one unreadable property does not
        /// clear the others.
        /// </summary>
        internal TriggerCom(string taskPath, ITrigger trigger)
        {
            _trigger.TaskPath = taskPath;
            try { _trigger.TriggerId = trigger.Id; } catch { _trigger.TriggerId = string.Empty; }
            TaskTriggerType2 triggerType;
            try { triggerType = trigger.Type; }
            catch { triggerType = TaskTriggerType2.TriggerTypeUndefined; }
            try { _trigger.ExecutionTimeLimit = DecodeTimeSpan(trigger.ExecutionTimeLimit).ToString(); }
            catch { _trigger.ExecutionTimeLimit = string.Empty; }
            try { _trigger.StartBoundary = DecodeDateTime(trigger.StartBoundary); }
            catch { _trigger.StartBoundary = DateTimeOffset.MinValue; }
            try { _trigger.EndBoundary = DecodeDateTime(trigger.EndBoundary); }
            catch { _trigger.EndBoundary = DateTimeOffset.MinValue; }
            try { _trigger.IsEnabled = trigger.Enabled; }
            catch { _trigger.IsEnabled = false; }
            // Assigned after the other common reads so a failed type read still yields
            // TriggerTypeUndefined rather than an exception.
            _trigger.TriggerType = triggerType.ToString();
            try  // Trigger has a common part that is also covered by repetition pattern here
            {
                var rep = trigger.Repetition;
                try { _trigger.RepetitionInterval = DecodeTimeSpan(rep.Interval).ToString(); }
                catch { _trigger.RepetitionInterval = string.Empty; }
                try { _trigger.RepetitionDuration = DecodeTimeSpan(rep.Duration).ToString(); }
                catch { _trigger.RepetitionDuration = string.Empty; }
                try { _trigger.IsStoppedAtDurationEnd = rep.StopAtDurationEnd; }
                catch { _trigger.IsStoppedAtDurationEnd = false; }
                rep = null;
            }
            catch { }
            try  // Strongly typed trigger
            {
                // A failed cast throws InvalidCastException into the outer catch, which leaves
                // only the common fields set; types without a case, such as Idle, add nothing.
                switch (triggerType)
                {
                    case TaskTriggerType2.Boot:
                        var boot = (IBootTrigger)trigger;
                        try { _trigger.Delay = DecodeTimeSpan(boot.Delay).ToString(); } catch { }
                        break;
                    case TaskTriggerType2.Daily:
                        var daily = (IDailyTrigger)trigger;
                        // For daily triggers Interval holds the day count, not a time span.
                        try { _trigger.Interval = daily.DaysInterval.ToString(); } catch { }
                        try { _trigger.Delay = DecodeTimeSpan(daily.RandomDelay).ToString(); } catch { }
                        break;
                    case TaskTriggerType2.Event:
                        var oevent = (IEventTrigger)trigger;
                        try { _trigger.Subscription = oevent.Subscription; } catch { }
                        try { _trigger.Delay = DecodeTimeSpan(oevent.Delay).ToString(); } catch { }
                        try { _trigger.ValueQueries = ConvertMap(oevent.ValueQueries); } catch { }
                        break;
                    case TaskTriggerType2.Logon:
                        var logon = (ILogonTrigger)trigger;
                        try { _trigger.Delay = DecodeTimeSpan(logon.Delay).ToString(); } catch { }
                        try { _trigger.UserId = logon.UserId; } catch { }
                        break;
                    case TaskTriggerType2.Monthly:
                        var monthly = (IMonthlyTrigger)trigger;
                        try { _trigger.WhichDays = monthly.DaysOfMonth.ToString(); } catch { }
                        try { _trigger.WhichMonths = monthly.MonthsOfYear.ToString(); } catch { }
                        // IsRunOnLastOfMonth means the last day of the month here but the last
                        // week in the MonthlyDOW case below.
                        try { _trigger.IsRunOnLastOfMonth = monthly.RunOnLastDayOfMonth; } catch { }
                        try { _trigger.Delay = DecodeTimeSpan(monthly.RandomDelay).ToString(); } catch { }
                        break;
                    case TaskTriggerType2.MonthlyDOW:
                        var monthlyDOW = (IMonthlyDOWTrigger)trigger;
                        try { _trigger.WhichDays = monthlyDOW.DaysOfWeek.ToString(); } catch { }
                        try { _trigger.WhichWeeks = monthlyDOW.WeeksOfMonth.ToString(); } catch { }
                        try { _trigger.WhichMonths = monthlyDOW.MonthsOfYear.ToString(); } catch { }
                        try { _trigger.IsRunOnLastOfMonth = monthlyDOW.RunOnLastWeekOfMonth; } catch { }
                        try { _trigger.Delay = DecodeTimeSpan(monthlyDOW.RandomDelay).ToString(); } catch { }
                        break;
                    case TaskTriggerType2.Registration:
                        var registration = (IRegistrationTrigger)trigger;
                        try { _trigger.Delay = DecodeTimeSpan(registration.Delay).ToString(); } catch { }
                        break;
                    case TaskTriggerType2.SessionStateChange:
                        var sessionStateChange = (ISessionStateChangeTrigger)trigger;
                        try { _trigger.Delay = DecodeTimeSpan(sessionStateChange.Delay).ToString(); } catch { }
                        try { _trigger.UserId = sessionStateChange.UserId; } catch { }
                        try { _trigger.StateChanges = sessionStateChange.StateChange.ToString(); } catch { }
                        break;
                    case TaskTriggerType2.Time:
                        var time = (ITimeTrigger)trigger;
                        try { _trigger.Delay = DecodeTimeSpan(time.RandomDelay).ToString(); } catch { }
                        break;
                    case TaskTriggerType2.Weekly:
                        var weekly = (IWeeklyTrigger)trigger;
                        try { _trigger.WhichDays = weekly.DaysOfWeek.ToString(); } catch { }
                        try { _trigger.Interval = weekly.WeeksInterval.ToString(); } catch { }
                        try { _trigger.Delay = DecodeTimeSpan(weekly.RandomDelay).ToString(); } catch { }
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Must be called after construction for the row to reach the database.
        /// </summary>
        internal void Store(ScheduledTasks scheduledTasks) => scheduledTasks.RealmObjects.Enqueue(_trigger);
        
        /// <summary>
        /// Formats each pair as "{ name, value }" separated by newlines, so two pairs give "{ A, 1
        /// }\n{ B, 2 }"; an empty map gives an empty string because the leading newline is removed
        /// only when present.
        /// </summary>
        string ConvertMap(ITaskNamedValueCollection map)
        {
            string mapped = string.Empty;
            foreach (ITaskNamedValuePair pair in map)
                mapped += $"\n{{ {pair.Name}, {pair.Value} }}";
            return mapped.Substring(mapped.Length > 0 ? 1 : 0);
        }

        /// <summary>
        /// Any native type not listed falls back to Time.
        /// </summary>
        private TaskTriggerType2 ConvertTriggerType(TASK_TRIGGER_TYPE type)
        {
            switch (type)
            {
                case TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_AT_LOGON:
                    return TaskTriggerType2.Logon;
                case TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_AT_SYSTEMSTART:
                    return TaskTriggerType2.Boot;
                case TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_ON_IDLE:
                    return TaskTriggerType2.Idle;
                case TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_DAILY:
                    return TaskTriggerType2.Daily;
                case TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_MONTHLYDATE:
                    return TaskTriggerType2.Monthly;
                case TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_MONTHLYDOW:
                    return TaskTriggerType2.MonthlyDOW;
                case TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_WEEKLY:
                    return TaskTriggerType2.Weekly;
                default:
                    return TaskTriggerType2.Time;
            }
        }

        /// <summary>
        /// Any value not listed maps to WeekMask.None.
        /// </summary>
        private WeekMask ConvertWeeks(WeekOfMonth week)
        {
            switch (week)
            {
                case WeekOfMonth.First:
                    return WeekMask.First;
                case WeekOfMonth.Second:
                    return WeekMask.Second;
                case WeekOfMonth.Third:
                    return WeekMask.Third;
                case WeekOfMonth.Fourth:
                    return WeekMask.Fourth;
                case WeekOfMonth.Last:
                    return WeekMask.Last;
                default:
                    return WeekMask.None;

            }
        }
        
    }
}
