/*
 * Serializable parameters with token, application and player ids, an optional location, and SDK
 * fields.
 */
using System;

namespace Weltafen {
	[Serializable]
	public struct JSONParamsMgmt {
		public string token;
		public string applicationId;
		public string externalPlayerId;
		public JSONLocation? location;
		public string sdk;
		public string sdkVersion;
	}
}
