/*
 * Invokes configured message lists for frame events. Back and restore flags set before a show or
 * hide choose between the restored and new show variants, and between the back and stack hide
 * variants.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIVIewFrameEvents : GUIViewFrame
	{
		[SerializeField]
		MessageDelegate[] _onBack;
		
		[SerializeField]
		MessageDelegate[] _onRestore;
		
		[SerializeField]
		MessageDelegate[] _onShowNew;
		
		[SerializeField]
		MessageDelegate[] _onShowRestored;
		
		[SerializeField]
		MessageDelegate[] _onHideBack;
		
		[SerializeField]
		MessageDelegate[] _onHideStack;

		bool _restored;
		bool _back;

		public override void OnBack()
		{
			_back = true;
			_onBack.Invoke();
		}

		public override void OnRestore()
		{
			_restored = true;
			_onRestore.Invoke();
		}

		/// <summary>
		/// A restore arriving before this show selects the restored list; otherwise the frame
		/// counts as newly shown.
		/// </summary>
		protected override void OnShow()
		{
			if(_restored)
			{
				_onShowRestored.Invoke();
			}
			else
			{
				_onShowNew.Invoke();
			}
		}

		protected override void OnHide()
		{
			if(_back)
			{
				_onHideBack.Invoke();
			}
			else
			{
				_onHideStack.Invoke();
			}

			// Both flags are cleared after each hide, so the next show counts as new unless
			// another restore arrives first.
			_restored = false;
			_back = false;
		}
	}
}
