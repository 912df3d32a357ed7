/*
 * Turns an integer count into display text. The base class prints the plain number, and each
 * subclass overrides Print with its own rendering: a format string, a rank title, a scaled value
 * or a clock time.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class CountPrint : MonoBehaviour
    {
        public virtual string Print(int count)
        {
            return count.ToString();
        }
    }

    public class CountPrintFormat : CountPrint
    {
        public string format = "{0}";

        public override string Print(int count)
        {
            return string.Format(format, count);
        }
    }

    public class CountPrintRank : CountPrint
    {
        public override string Print(int count)
        {
            // Takes the first rank whose index equals count; if none matches, the result is an
            // empty string.
            var rank = DB.GetItems<PlayerRankInfo>().FirstOrDefault(r => r.index == count);
            return rank != null ? rank.GetTitle() : string.Empty;
        }
    }

    public class CountPrintRatio : CountPrint
    {
        public float ratio;

        public override string Print(int count)
        {
            // Mathf.RoundToInt rounds halves to the even integer. For example, count 7 with ratio
            // 1.5 gives 10.5, which prints 10.
            return Mathf.RoundToInt(count * ratio).ToString();
        }
    }

    public class CountPrintTime : CountPrint
    {
        public override string Print(int count)
        {
            var timeSpan = TimeSpan.FromSeconds(count);

            // Hours come from TotalHours, so they run past 24. For example, 90061 seconds prints
            // 25:01:01.
            return string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
        }
    }
}
