/*
 * Formats a TimeSpan as a single localized unit, using the largest nonzero component among days,
 * hours and minutes and falling back to seconds. The four text keys are built from the owning
 * database item and reported through GetRequiredKeys. LoadText stores nothing; GetTimeTitle
 * fetches the text through DBText on each call.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt.Text
{
    public class CustomLocalizationTime : CustomLocalizationModule
    {
        public const string DayKey = "Day";
        public const string HourKey = "Hour";
        public const string MinuteKey = "Minute";
        public const string SecondKey = "Second";

        public override IEnumerable<string> GetRequiredKeys()
        {
            var dbItem = DBUtils.GetDBItem(this);
            yield return DBText.GetTextKey(dbItem, DayKey);
            yield return DBText.GetTextKey(dbItem, HourKey);
            yield return DBText.GetTextKey(dbItem, MinuteKey);
            yield return DBText.GetTextKey(dbItem, SecondKey);
        }

        public override void LoadText(Dictionary<string, string> text)
        {
        }

        /// <summary>
        /// Lower units are dropped: 1 day 5 hours gives the Day text with 1, and 0:00:45 gives the
        /// Second text with 45. A negative span has no positive component, so it reaches the Second
        /// branch.
        /// </summary>
        public string GetTimeTitle(TimeSpan time)
        {
            var dbItem = DBUtils.GetDBItem(this);
            if (time.Days > 0)
                return DBText.GetText(dbItem, DayKey, time.Days);
            if (time.Hours > 0)
                return DBText.GetText(dbItem, HourKey, time.Hours);
            if (time.Minutes > 0)
                return DBText.GetText(dbItem, MinuteKey, time.Minutes);
            return DBText.GetText(dbItem, SecondKey, time.Seconds);
        }
    }
}
