using System;
using UnityEngine;

namespace Vellatix.NGUI
{
	/// <summary>
	/// A GUISpriteInfo asset of the DB item under a key, "Sprite" by default.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DBSpriteAttribute : DBResourceAttribute
	{
		public DBSpriteAttribute() : this("Sprite")
		{
		}

		public DBSpriteAttribute(string key) : base(key, typeof(ScriptableObject))
		{
		}
	}
}
