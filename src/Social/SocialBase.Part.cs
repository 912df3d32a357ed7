using System;
using UnityEngine;

namespace Vellatix.Social
{
	/// <summary>
	/// What a platform overrides; the base has no sign-in: never logged in, and a login fails.
	/// </summary>
	public abstract partial class SocialBase
	{
		public virtual bool isLoggedIn
		{
			get { return false; }
		}

		public virtual string playerId
		{
			get { return null; }
		}

		public virtual string playerName
		{
			get { return null; }
		}

		public virtual void Login()
		{
			OnLoginFailed();
		}

		public virtual void Logout()
		{
			OnLoggedOut();
		}

		/// <summary>
		/// Calls back with the user's picture, or null.
		/// </summary>
		public virtual void GetAvatar(string id, Action<Texture2D> completed)
		{
			if (completed != null)
			{
				completed(null);
			}
		}
	}
}
