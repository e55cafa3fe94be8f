/*
 * Serializable game mode record holding its id, an application id and a name.
 */
using System;

namespace Weltafen {
	[Serializable]
	public struct JSONGameMode {
		public string id;
		public string applicationId;
		public string name;
	}
}
