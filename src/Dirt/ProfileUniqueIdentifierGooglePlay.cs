/*
 * Provides a persistent profile ID, preferring the device UDID or the file under fileKey, then
 * PlayerPrefs, then a freshly generated ID.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class ProfileUniqueIdentifierGooglePlay : ProfileUniqueIdentifier
	{
		/// <summary>
		/// For save id to pref
		/// </summary>
		public string prefsKey ;
		/// <summary>
		/// For save id to external or persitent store
		/// </summary>
		public string fileKey;

		public override string GetIdentifier()
		{
			bool idMayBeDuplicate = false;
			var id = LoadFromFile();

			if(string.IsNullOrEmpty(id))
			{
				id = PlayerPrefs.GetString(prefsKey, null);
				idMayBeDuplicate = true;
			}

			if(string.IsNullOrEmpty(id))
			{
				id = ProfileUniqueIdentifier.Genereate();
				idMayBeDuplicate = true;
			}

			// For example, if there is no UDID or file value but prefs holds one, that value is
			// copied to the UDID and the file; a hit from LoadFromFile skips every write.
			if(idMayBeDuplicate)
			{
				PlayerPrefs.SetString(prefsKey,id);
				PlayerPrefs.Save();
				SaveToFile(id);
			}

			return id;
		}

		/// <summary>
		/// Reads the native user name twice, once for the log.
		/// </summary>
		public override string GetDefaultName()
		{
			Debug.Log("Default user name: " + VellatixCommonWrapper.GetUserName());
			return VellatixCommonWrapper.GetUserName();
		}

		private string LoadFromFile()
		{
			string id = VellatixCommonWrapper.GetUserUDID();
			if(string.IsNullOrEmpty(id))
			{
				id = VellatixCommonWrapper.GetStringFromPersistentDataPath(fileKey);
			}

			return id;
		}

		private void SaveToFile(string id)
		{
			VellatixCommonWrapper.SetUserUDID(id);
			VellatixCommonWrapper.SetStringToPersistentDataPath(fileKey, id);
		}
	}
}
