/*
 * Base for chat messages decoded from JSON, holding the user id, clan id and creation time.
 * Messages are visible unless a subclass overrides invisible, and createdAt drives the chat's sort
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

namespace Vellatix.Dirt.ChatMessages {
	public class BaseUserMessage : IChatMessage, IJsonDecoding {
		public string userId;
		public string clanId;
		public DateTime createdAt;

		// IChatMessage

		public virtual bool invisible { get { return false; } }
		DateTime IChatMessage.createdAt { get { return createdAt; } }

		// IJsonDecoding

		public virtual void Decode(IDictionary<string, object> jsonObject) {
			userId = jsonObject.GetString("userId");
			clanId = jsonObject.GetString("clanId");
			createdAt = jsonObject.GetDateTime("createdAt");
		}
	}
}
