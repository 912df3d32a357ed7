using System;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt
{
	/// <summary>
	/// Remembers, on this device, when the player was last asked to rate the game and whether
	/// they did.
	/// </summary>
	public class RateUs : MonoBehaviour
	{
		public bool completed { get; private set; }
		public DateTime askedAt { get; private set; }

		void Awake()
		{
			this.LoadSettings(Load);
		}

		public void MarkAsAked()
		{
			askedAt = DateTime.UtcNow;
			this.SaveSettings(Save);
		}

		public void MarkAsCompleted()
		{
			completed = true;
			this.SaveSettings(Save);
		}

		void Save(Hash settings)
		{
			settings.Set("completed", completed);
			settings.Set("askedAt", askedAt);
		}

		void Load(Hash settings)
		{
			completed = settings.GetBool("completed", false);
			askedAt = settings.GetDateTime("askedAt", default(DateTime));
		}
	}
}
