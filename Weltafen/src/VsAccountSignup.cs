/*
 * Serializable bundle of sign-up input: credentials, device identifier, birthdate, phone number
 * with country code, token, player name and avatar URL.
 */
using System;

namespace Weltafen
{
	[Serializable]
	public struct VsAccountSignup {
		public string email;
		public string password;
		public string deviceIdentifier;
		public string birthdate;
		public string phoneNumber;
		public string phoneCountryCode;
		public string accountToken;
		public string playerName;
		public string urlAvatar;
	}
}
