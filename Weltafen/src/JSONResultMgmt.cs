/*
 * Serializable record with ids, a name, a state, an array of documents, timestamps kept as
 * strings, and a message.
 */
namespace Weltafen {
	[System.Serializable]
	public struct JSONResultMgmt {
		public string id;
		public string applicationId;
		public string playerId;
		public string name;
		public string state;
		public JSONDoc[] documents;
		public string effectiveAt;
		public string createdAt;
		public string updatedAt;
		public string message;
	}
}
