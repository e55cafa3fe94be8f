/*
 * Serializable pair of a device record's id and its identifier string.
 */
using System;

namespace Weltafen {
	[Serializable]
	public struct JSONDevice {
		public string id;
		public string identifier;
	}
}
