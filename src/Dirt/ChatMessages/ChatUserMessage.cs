/*
 * A visible chat message that adds its text to the base fields decoded from JSON.
 */
using System.Collections.Generic;
using Vellatix.Json;

namespace Vellatix.Dirt.ChatMessages {
	public class ChatUserMessage : BaseUserMessage {
		public string text;

		public override void Decode(IDictionary<string, object> jsonObject) {
			base.Decode(jsonObject);
			text = jsonObject.GetString("text");
		}
	}
}
