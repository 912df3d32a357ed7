/*
 * Caches a TimeSpan item on each item update and exposes its components and truncated totals.
 */
using System;

namespace Vellatix
{
	public class GUIItemViewTimeSpan : GUIItemView
	{
		TimeSpan _timeSpan;
		
		public TimeSpan time
		{
			get
			{
				return _timeSpan;
			}
		}
		
		public int seconds
		{
			get
			{
				// Component values wrap while totals do not: 90 seconds gives a seconds value of
				// 30, minutes 1 and totalSeconds 90.
				return time.Seconds;
			}
		}
		
		public int totalSeconds
		{
			get
			{
				// The cast drops the fraction, so 90.9 seconds gives 90.
				return (int)time.TotalSeconds;
			}
		}
		
		public int minutes
		{
			get
			{
				return time.Minutes;
			}
		}
		
		public int totalMinutes
		{
			get
			{
				return (int)time.TotalMinutes;
			}
		}
		
		public int totalHours
		{
			get
			{
				return (int)time.TotalHours;
			}
		}
		
		public int hours
		{
			get
			{
				return time.Hours;
			}

		}
		
		public int days
		{
			get
			{
				return time.Days;
			}
		}
		
		protected override void OnUpdateItem()
		{
			_timeSpan = GetItem<TimeSpan>();
		}
	}
}
