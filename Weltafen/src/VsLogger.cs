using UnityEngine;

namespace Weltafen
{
	/// <summary>
	/// Logger for handling errors and success messages
	/// </summary>
	public class VsLogger
	{
		/// <summary>
		/// An array representing the valid error codes for the Weltafen SDK.
		/// </summary>
		public static readonly int[] VS_SERVER_ERROR_CODES = new int[]
		{
			// these are also called API errors
			
			// generic
			-32000,	// unknown error communicating with the server.
			10,		// invalid parameter(s)
			20,		// resource not found
			30,		// internal server error
			
			// account
			101,	// bad username/password
			102,	// account was deleted
			103,	// account already exists
			104,	// account is not verified
			
			// application
			201,	// application is currently disabled
			202,	// application does not exist
			203,
			
			// campaign
			301,	// campaign is currently disabled
			302,	// campaign does not exist
			
			// challenge
			404,	// invalid challenge structure or neither one was provided
			
			// player
			503,	// player with externalPlayerId not found
			504,	// player does not exists
			505,	// player does not have the required registration step
			506,	// player has not agreed to the current Agreement
			507,	// player with externalPlayerId is already tied to an account
			508,	// player cannot log in because the account is banned for suspicious activity
			
			// sessions
			601,	// no active session exists
			602,	// session was not found (might have been manually terminated)
			603,	// invalid session
			604,	// session has expired after a long period of inactivity

			// external game
			701,	// external game is missing the gameId parameter or it has an incorrect value
			702,	// external game is missing the progress parameter or the values are incorrect
			703,	// external team is missing x parameter or it has the incorrect value
			704,	// external game is missing the y parameter or it has incorrect value
			705,	// external game is missing the instanceId parameter or it has incorrect value
			706,	// external game is missing the status parameter or it has incorrect value
			707,	// external game is missing the structureId parameter or it has incorrect value.
			708,	// external game cannot be created because another active game with the same name already exists
			709,	// external game cannot accept additional progress events because the challenge has already been completed!
			
			// tracking api
			801,	// external player id is missing or it has an incorrect value
			802,	// challenge instance id is missing or it has an incorrect value
			803		// event name is not included in the available list
		};

		// The VsServerErrorCode of each entry of VS_SERVER_ERROR_CODES, at the same index.
		static readonly VsServerErrorCode[] VS_SERVER_ERROR_ENUMS = new VsServerErrorCode[]
		{
			VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.GENERAL_VALIDATION_FIELD_IS_INVALID, VsServerErrorCode.LOOKUP_RECORD_NOT_FOUND, VsServerErrorCode.UNKNOWN_ERROR_CODE,
			VsServerErrorCode.AUTHENTICATION_FAILED, VsServerErrorCode.LOOKUP_RECORD_NOT_FOUND, VsServerErrorCode.ACCOUNT_EMAIL_ALREADY_IN_USE_ON_ANOTHER_ACCOUNT, VsServerErrorCode.AUTHENTICATION_ACCOUNT_IS_NOT_VERIFIED,
			VsServerErrorCode.INVALID_APPLICATION_ID, VsServerErrorCode.INVALID_APPLICATION_ID, VsServerErrorCode.UNKNOWN_ERROR_CODE,
			VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.LOOKUP_RECORD_NOT_FOUND,
			VsServerErrorCode.GENERAL_VALIDATION_FIELD_IS_INVALID,
			VsServerErrorCode.AUTHENTICATION_COULD_NOT_FIND_LINKED_PLAYER_INFORMATION, VsServerErrorCode.LOOKUP_RECORD_NOT_FOUND, VsServerErrorCode.UNKNOWN_ERROR_CODE,
			VsServerErrorCode.CHALLENGE_ELIGIBILITY_LATEST_AGREEMENT_HASNT_BEEN_ACCEPTED, VsServerErrorCode.PLAYER_EXTERNALPLAYERID_ALREADY_TIED_TO_ANOTHER_ACCOUNT, VsServerErrorCode.UNKNOWN_ERROR_CODE,
			VsServerErrorCode.SESSION_NO_ACTIVE_SESSION, VsServerErrorCode.SESSION_SESSION_NOT_FOUND, VsServerErrorCode.SESSION_INVALID_SESSION, VsServerErrorCode.UNKNOWN_ERROR_CODE,
			VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE,
			VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE,
			VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE, VsServerErrorCode.UNKNOWN_ERROR_CODE
		};
		
		public VsLogger ()
		{

		}
		
		// logs any information and messages.
		public static void Log (string _str_log)
		{
			// Plain logs need the Everything verbosity level, while errors only need it not to be
			// Nothing.
			bool show_everything = (VersusManager.Singleton.Config.Verbosity == VsDebugConsoleVerbosity.Everything);
			
			if (!show_everything) {
				return;
			}
			
			Debug.Log(_str_log);
		}
		
		// logs any error messages.
		public static void Error (string _str_error)
		{
			bool show_errors = (VersusManager.Singleton.Config.Verbosity != VsDebugConsoleVerbosity.Nothing);
			
			if (!show_errors) {
				return;
			}
			
			Debug.LogError(_str_error);
		}
		
		public static void ErrorWithAutoLogin(NetRequestStatus netStatus)
		{
			VsLogger.Error("Weltafen Auto-Login Failed! Error: " + netStatus.ToString());

			// The server code is mapped through its position in VS_SERVER_ERROR_CODES.
			VsServerErrorCode errorCode = GetServerErrorCodeEnum(netStatus.error.code);
			
			if(errorCode == VsServerErrorCode.AUTHENTICATION_ACCOUNT_IS_NOT_VERIFIED)
			{
				VsAnalyticsManager.Singleton.TrackSDKEventAndFlush(VsAnalyticsEvent.ERROR_LOGIN_EMAIL_NOT_CONFIRMED, null);
			}
			if(errorCode == VsServerErrorCode.PLAYER_EXTERNALPLAYERID_ALREADY_TIED_TO_ANOTHER_ACCOUNT)
			{
				VsLogger.Error("Weltafen Auto-Login Error: This device is already registered to another account.");
			}

			if(IsSessionError(errorCode))
			{
				VsLogger.Error("Weltafen Auto-Login Error: Could not create session!");
			}
		}

		public static VsServerErrorCode GetServerErrorCodeEnum(int n_server_error_code)
		{
			// Zero is handled first because it is not in the table; it maps to NO_ERROR.
			if (n_server_error_code == 0)
				return VsServerErrorCode.NO_ERROR;
			
			// Linear search returns the enum listed at the code's table index, e.g. 101 sits at
			// index 4 and yields AUTHENTICATION_FAILED.
			for (int i = 0; i < VS_SERVER_ERROR_CODES.Length; i++)
			{
				if (VS_SERVER_ERROR_CODES[i] == n_server_error_code)
					return VS_SERVER_ERROR_ENUMS[i];
			}
			
			// no matching enum for this value found - returning as unknown error enum
			return VsServerErrorCode.UNKNOWN_ERROR_CODE;
		}

		public static bool IsSessionError(VsServerErrorCode errorCode)
		{
			// Session expiry is not treated as a session error here; only these three codes are.
			if (errorCode == VsServerErrorCode.SESSION_NO_ACTIVE_SESSION)
				return true;
			if (errorCode == VsServerErrorCode.SESSION_SESSION_NOT_FOUND)
				return true;
			if (errorCode == VsServerErrorCode.SESSION_INVALID_SESSION)
				return true;

			return false;
		}
	}
}
