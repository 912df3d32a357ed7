using UnityEngine;
using Vellatix.Dirt;

namespace Vellatix{
	/// <summary>
	/// Implementation app platforms.
	/// </summary>
	[System.Serializable]
	public class ImplementationAppPlatforms {
		
		[Header("Empty editor and build = all")]
		public AppPlatformInfo[] editorPlatforms; // works in editor
		public AppPlatformInfo[] buildPlatforms;  // works in build
		/// <summary>
		/// Editor list counts only when both lists are empty; otherwise any build entry reporting
		/// support enables this.
		/// </summary>
		public bool Supported(){
			// all empty = all supported
			if(editorPlatforms.Length == 0 && buildPlatforms.Length == 0) return true;
			// all build = works
			return LinqReplacement.Any<AppPlatformInfo>(buildPlatforms, p => p.BuildSupported());
		}	
	}
}
