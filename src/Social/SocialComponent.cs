using UnityEngine;

namespace Vellatix.Social
{
	/// <summary>
	/// A feature of the social platform (the SocialBase) on the same object; told about login and
	/// logout by it.
	/// </summary>
	public abstract class SocialComponent : MonoBehaviour
	{
		SocialBase _social;

		public SocialBase social
		{
			get
			{
				if (_social == null)
				{
					_social = GetComponent<SocialBase>();
				}
				return _social;
			}
		}

		public SocialPlatformInfo info
		{
			get { return social != null ? social.info : null; }
		}

		/// <summary>
		/// Whether the component has loaded what it needs from the platform.
		/// </summary>
		public bool isInitialized { get; private set; }

		public virtual void OnLogin()
		{
		}

		public virtual void OnLoginFailed()
		{
		}

		public virtual void OnLogout()
		{
		}

		protected void OnInitialized()
		{
			isInitialized = true;
		}

		protected void OnUninitialized()
		{
			isInitialized = false;
		}

		/// <summary>
		/// Throws when the platform has no logged-in user.
		/// </summary>
		protected void CheckLogin()
		{
			if (social == null || !social.isLoggedIn)
			{
				throw new UnityException("User is not logged in");
			}
		}
	}
}
