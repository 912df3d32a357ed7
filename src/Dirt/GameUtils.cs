using System;
using System.Text;
using UnityEngine;
using Vellatix.Json;
using Random = UnityEngine.Random;

namespace Vellatix.Dirt
{
	public static class GameUtils
	{
		/// <summary>
		/// The first of the items that is not null, or null.
		/// </summary>
		public static T GetFirst<T>(params T[] items) where T : class
		{
			foreach (var item in items)
			{
				if (item != null && !(item is UnityEngine.Object o && o == null))
					return item;
			}
			return null;
		}

		/// <summary>
		/// The getter's value, or defaultValue when the object is null or a destroyed Unity object.
		/// </summary>
		public static TResult SafeGet<T, TResult>(this T obj, Func<T, TResult> getter, TResult defaultValue = default(TResult))
		{
			if (obj == null || obj is UnityEngine.Object o && o == null)
				return defaultValue;
			return getter(obj);
		}

		/// <summary>
		/// A random pronounceable word, minLength to maxLength letters, capitalised.
		/// </summary>
		public static string GenerateWord(int minLength, int maxLength)
		{
			const string consonants = "bcdfghklmnprstvz";
			const string vowels = "aeiou";
			var length = Random.Range(minLength, maxLength + 1);
			var word = new StringBuilder(length);
			for (var i = 0; i < length; i++)
			{
				var letters = i % 2 == 0 ? consonants : vowels;
				var c = letters[Random.Range(0, letters.Length)];
				word.Append(i == 0 ? char.ToUpperInvariant(c) : c);
			}
			return word.ToString();
		}

		/// <summary>
		/// Count of a resource that grows by one every secondsPerOne seconds from `count` at
		/// `since`, never past max (a count already at or over max stays as it is).
		/// </summary>
		public static int GetTimedCount(int count, DateTime since, float secondsPerOne, int max)
		{
			if (count >= max || secondsPerOne <= 0f)
				return count;
			var grown = Mathf.FloorToInt(SyncTime.GetElapsedSeconds(since) / secondsPerOne);
			return Mathf.Clamp(count + Mathf.Max(0, grown), count, max);
		}

		/// <summary>
		/// Seconds until the next one of such a resource comes; 0 when it is full.
		/// </summary>
		public static float SecontsToNext(int count, DateTime since, float secondsPerOne, int max)
		{
			if (GetTimedCount(count, since, secondsPerOne, max) >= max || secondsPerOne <= 0f)
				return 0f;
			var elapsed = Mathf.Max(0f, SyncTime.GetElapsedSeconds(since));
			return secondsPerOne - elapsed % secondsPerOne;
		}

		/// <summary>
		/// Local settings of a behaviour, kept in PlayerPrefs under its name.
		/// </summary>
		public static void SaveSettings(this MonoBehaviour behaviour, Action<Hash> save)
		{
			var settings = new Hash();
			save(settings);
			PlayerPrefs.SetString(GetSettingsKey(behaviour), JsonUtils.ToString(settings, false));
			PlayerPrefs.Save();
		}

		public static void LoadSettings(this MonoBehaviour behaviour, Action<Hash> load)
		{
			var text = PlayerPrefs.GetString(GetSettingsKey(behaviour), null);
			load(string.IsNullOrEmpty(text) ? new Hash() : Hash.FromString(text));
		}

		static string GetSettingsKey(MonoBehaviour behaviour)
		{
			return "settings/" + behaviour.name + "/" + behaviour.GetType().Name;
		}
	}
}
