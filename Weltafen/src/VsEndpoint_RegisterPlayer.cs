/*
 * Links an external player id to the signed-in account, attaching the game agreement id when
 * VersusManager holds a valid one, such as after GetAgreementsCR has succeeded. On success the
 * handler records the player id returned by the server on VersusManager. In every case it reports
 * RegisterPlayer to the callback manager and passes the status on.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_RegisterPlayer : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator RegisterPlayerCR(string playerId, CallbackRpcResultStatus callback)
		{
			JSONRequest<JSONParamsRegisterPlayer> request_obj = BuildJSONRequest<JSONParamsRegisterPlayer>(VsEndpointIdentity.RegisterPlayer);
			// There is no yield here, so the account id, token and agreement are read when
			// RegisterPlayerCR is called rather than when the coroutine runs.
			request_obj.@params = new JSONParamsRegisterPlayer
			{
				accountId = VersusManager.Singleton.Account.AccountId,
				accountToken = VersusManager.Singleton.Account.TokenAccount,
				applicationId = VersusManager.Singleton.ApplicationId,
				externalPlayerId = playerId,
				applicationAgreementId = VersusManager.Singleton.GameAgreement.IsValid ? VersusManager.Singleton.GameAgreement.agreementId : null,
                sdk = VersusManager.Singleton.SDKType,
                sdkVersion = VersusManager.Singleton.SDKVersion
			};

			return MakeRpcRequestStatus<JSONResponse<JSONResultAccounts>>(request_obj, HandleResponseRegisterPlayer, callback);
		}
		//------------------------------------------------------------------------------
		static void HandleResponseRegisterPlayer(JSONResponse<JSONResultAccounts> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus net_status = response.error;
			if(!net_status.HasError)
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.RegisterPlayer, TrySucceedFail.Succeed);
				
				// Records the externalPlayerId from the response, not the playerId argument.
				VersusManager.Singleton.AddRegisteredPlayerId(response.result.externalPlayerId);
				VsLogger.Log("[RegisterPlayer] UUID " + response.result.account.id);
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.RegisterPlayer, TrySucceedFail.Fail);
				VsLogger.Log("[RegisterPlayer] " + net_status);
			}

			callback.Invoke(net_status);
		}
	}
}
