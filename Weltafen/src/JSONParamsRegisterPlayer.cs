/*
 * Serializable parameters that link an account, by id and token, to an application player, with an
 * agreement id and SDK details.
 */
using System;

namespace Weltafen {
    [Serializable]
    public struct JSONParamsRegisterPlayer {
        public string accountId;
        public string accountToken;
        public string applicationId;
        public string externalPlayerId;
        public string applicationAgreementId;
		public string sdk;
		public string sdkVersion;
	}
}
