/*
 * Serializable session parameters: account token, session id, application and player ids, a
 * location, event names and SDK fields.
 */
using System;

namespace Weltafen {
	[Serializable]
	public struct JSONParamsSession {
		public string accountToken;
		public string sessionId;
		public string applicationId;
		public string externalPlayerId;
		public JSONLocation location;
		public string[] eventNames;
		public string sdk;
		public string sdkVersion;
	}
}
