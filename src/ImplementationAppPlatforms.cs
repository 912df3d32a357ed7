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
		/// Both lists empty means supported everywhere; otherwise any entry of the editor list (in
		/// the editor) or of the build list (in a build) reporting support enables this.
		/// </summary>
		public bool Supported(){
			// all empty = all supported
			if(editorPlatforms.Length == 0 && buildPlatforms.Length == 0) return true;
			// editor list in editor, build list in build
			return LinqReplacement.Any<AppPlatformInfo>(Application.isEditor ? editorPlatforms : buildPlatforms, p => p.BuildSupported());
		}	
	}
}
