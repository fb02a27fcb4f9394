/*
 * Formats date-times as short display text. Output gives day and month, adding the year and time
 * when asked, or "Today" for the current day. Friendly gives relative wording within the last day
 * and hands anything older to Output. Both compare the value as-is against DateTime.Now, so the
 * result depends on the clock.
 */
using System;

namespace Monitor.Shared.Extensions
{
    public static class DateTimeOutputExtensions
    {
        public static string Output(this DateTime? datetime, bool skipCurrentYear = true, bool skipDayIfToday = true, bool includeTime = true)
        {
            if (!datetime.HasValue)
            {
                return string.Empty;
            }
            return datetime.Value.Output(skipCurrentYear, skipDayIfToday, includeTime);
        }
        public static string Output(this DateTime datetime, bool skipCurrentYear = true, bool skipDayIfToday = true, bool includeTime = true)
        {
            var format = includeTime ? " HH:mm:ss" : string.Empty;
            // The year is dropped only when it equals the current year; a value from last year
            // keeps its yyyy.
            var dateFormat = skipCurrentYear && datetime.Year == DateTime.Now.Year ? "dd/MM" : "dd/MM yyyy";
            //Compare date values only for check
            if (skipDayIfToday)
            {
                if (datetime.Date == DateTime.Now.Date)
                {
                    // The "Today" check takes precedence over the year rule; with time, it reads
                    // "Today 14:05:09", the space coming from format.
                    return includeTime ? $"Today{datetime.ToString(format)}" : "Today";
                }
            }
            return datetime.ToString($"{dateFormat}{format}");
        }

        // Relative wording for recent times; anything older than a day falls back to Output.
        public static string Friendly(this DateTime? datetime)
        {
            if (!datetime.HasValue)
            {
                return "??";
            }
            return datetime.Value.Friendly();
        }

        // Relative wording for recent times; anything older than a day falls back to Output.
        public static string Friendly(this DateTime datetime)
        {
            var diff = DateTime.Now - datetime;

            // The checks are strictly greater, so exactly one day falls through to "24 hours ago".
            // A future value gives a negative diff, fails every check and returns "Just now".
            if (diff.TotalDays > 1)
            {
                return datetime.Output(skipCurrentYear: true, skipDayIfToday: true, includeTime: true);
            }

            if (diff.TotalHours > 1)
            {
                // Truncation means 90 minutes reads "1 hour ago".
                var hours = (int)diff.TotalHours;
                return $"{hours} {(hours == 1 ? "hour" : "hours")} ago";
            }

            if (diff.TotalMinutes > 1)
            {
                var minutes = (int)diff.TotalMinutes;
                return $"{minutes} {(minutes == 1 ? "minute" : "minutes")} ago";
            }

            return "Just now";
        }
    }
}
