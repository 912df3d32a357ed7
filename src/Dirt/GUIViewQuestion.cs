/*
 * A popup view that shows a message and runs either an accept or a discard callback once, then
 * hides its owning popup. The message and both callbacks arrive through OnParams and are kept
 * across save and load. Callbacks are stored as serialized static methods, so a non-static
 * callback only gets a warning, since it can't be written out.
 */
using UnityEngine;
using System;

namespace Vellatix.Dirt
{
	using Json;

	public class GUIViewQuestion : GUIView
	{
		[SerializeField]
		UILabel _messageLabel;

		string _message;

		Action _acceptCallback;
		Action _discardCallback;

		bool _wasAccepted;

		public override void OnParams(params object[] args)
		{
			// The arguments are expected in this order: message, accept callback, discard
			// callback. Either callback may be null.
			_message = args[0].ToString();

			_acceptCallback = (Action)args[1];
			if (_acceptCallback != null && !_acceptCallback.Method.IsStatic)
				Debug.LogWarning("Can't serialize accept callback: " + _acceptCallback.Method.Name, this);

			_discardCallback = (Action)args[2];
			if (_discardCallback != null && !_discardCallback.Method.IsStatic)
				Debug.LogWarning("Can't serialize discard callback: " + _discardCallback.Method.Name, this);
		}

		protected override void OnShow()
		{
			_messageLabel.text = _message;
		}

		protected override void OnHide()
		{
			_message = string.Empty;
			_wasAccepted = false;
		}

		public override void OnSaveData(Hash hash)
		{
			hash.Set("message", _message);
			// A null callback is stored as an empty string.
			hash.Set("acceptCallback", _acceptCallback != null ? _acceptCallback.Method.SerializeStaticMethod() : string.Empty);
			hash.Set("discardCallback", _discardCallback != null ? _discardCallback.Method.SerializeStaticMethod() : string.Empty);
		}

		public override void OnLoadData(Hash hash)
		{
			_message = hash.GetString("message", "???");
			hash.GetString("acceptCallback", string.Empty).DeserializeStaticMethod(out _acceptCallback);
			hash.GetString("discardCallback", string.Empty).DeserializeStaticMethod(out _discardCallback);
		}

		public void G_Accept()
		{
			// One flag guards both buttons, so only the first accept or discard runs until OnHide
			// clears it.
			if (_wasAccepted)
			{
				Debug.LogWarning("Was accepted/discarded");
				return;
			}

			_wasAccepted = true;
			InvokeAccept();
		}

		private void InvokeAccept()
		{
			_acceptCallback.SafeInvoke();
			GUIPopups.instance.Hide(GetOwnerItem<GUIPopupInfo>());
		}

		public void G_Discard()
		{
			if (_wasAccepted)
			{
				Debug.LogWarning("Was accepted/discarded");
				return;
			}

			_wasAccepted = true;
			InvokeDiscard();
		}

		private void InvokeDiscard()
		{
			_discardCallback.SafeInvoke();
			GUIPopups.instance.Hide(GetOwnerItem<GUIPopupInfo>());
		}
	}
}
