using System;
using System.IO;
using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Bridge to the maker's native Android plug-in. Off Android (here) it does the plain desktop
	/// thing: no device account or device-bound id, files in persistentDataPath, and write
	/// permission granted at once.
	/// </summary>
	public static class VellatixCommonWrapper
	{
		/// <summary>
		/// The object that receives the native plug-in's answers (PermissionChecker).
		/// </summary>
		private const string receiverName = "__VellatixCommon";

		public static string GetUserName()
		{
			return Environment.UserName;
		}

		/// <summary>
		/// The id kept by the native plug-in; there is none off Android.
		/// </summary>
		public static string GetUserUDID()
		{
			return null;
		}

		public static void SetUserUDID(string id)
		{
		}

		public static string GetStringFromPersistentDataPath(string fileName)
		{
			var path = Path.Combine(Application.persistentDataPath, fileName);
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public static void SetStringToPersistentDataPath(string fileName, string text)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), text);
		}

		/// <summary>
		/// A desktop program may write its files, so the grant message goes to the receiver at once.
		/// </summary>
		public static void RequestWritePermission()
		{
			var receiver = GameObject.Find(receiverName);
			if (receiver != null)
			{
				receiver.SendMessage("writePermissionGranted");
			}
		}
	}
}
