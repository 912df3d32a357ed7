/*
 * Platform start step meant to fetch Google Play expansion (OBB) files and report done once they
 * are present. With canStart returning false, OnInit logs and marks done at once; past that check
 * it requests a download when the main or patch path is missing.
 */
using UnityEngine;

namespace Vellatix.Dirt.GooglePlay
{
	public class OBBDownloader : PlatformEnterPoint
	{
		private bool _done;

		public bool canStart
		{
			get { return false; }
		}

		public override bool done
		{
			get { return _done; }
		}

		protected override void OnInit()
		{
			_done = false;

			if(!canStart)
			{
				Debug.Log("Cant start OBB downloader");
				_done = true;
				return;
			}
			string	expPath = GooglePlayDownloader.GetExpansionFilePath();
			if (string.IsNullOrEmpty(expPath))
			{
				Debug.LogWarning("External storage is not available");
				return;
			}
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			if (mainPath == null || patchPath == null)
			{
				Debug.Log("Start download OBB");
				GooglePlayDownloader.FetchOBB();
			}
		}

		/// <summary>
		/// A resume after start, with pause false, is taken as the user coming back from the
		/// downloader.
		/// </summary>
		void OnApplicationPause(bool pause)
		{
			// перваый раз выводится false,
			// после дотачи установщика OBB, выход из аппликашки, вход в аппликашку - выводится true
			if (started && !pause && !_done)
			{
				Debug.Log("OBB downloaded");
				_done = true;
			}
		}
	}
}
