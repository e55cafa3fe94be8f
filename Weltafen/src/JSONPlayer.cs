/*
 * Serializable player record that ties player, account, game and external ids to a name.
 */
using System;

namespace Weltafen {
	[Serializable]
	public struct JSONPlayer {
		public string playerId;
		public string accountId;
		public string gameId;
		public string name;
		public string externalPlayerId;
	}
}
