/*
 * Fetches the platform and game agreements from the server and stores them on VersusManager, where
 * RegisterPlayerCR later reads GameAgreement. GetAgreementsCR builds the request and adds account
 * credentials only for a signed-in account that has an external player id. MakeRpcRequestStatus
 * then routes the parsed response to HandleResponseGetAgreements.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_GetAgreements : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator GetAgreementsCR(CallbackRpcResultStatus callback)
		{
			// GetAgreementsCR has no yield, so this body runs as soon as it is called, not when
			// the returned enumerator is started, and the singleton values are read at that
			// moment.
			JSONRequest<JSONParamsAgreements> request_obj = BuildJSONRequest<JSONParamsAgreements>(VsEndpointIdentity.GetAgreements);
			request_obj.@params = new JSONParamsAgreements { applicationId = VersusManager.Singleton.ApplicationId, sdk = VersusManager.Singleton.SDKType, sdkVersion = VersusManager.Singleton.SDKVersion };

			VsAccount account = VersusManager.Singleton.Account;
			if(account.IsSignedIn && account.ExternalPlayerId != null)
			{
				request_obj.@params.accountToken = VersusManager.Singleton.TokenAccount;
				request_obj.@params.externalPlayerId = VersusManager.Singleton.ExternalPlayerId;
			}

			return MakeRpcRequestStatus<JSONResponse<JSONResultAgreements>>(request_obj, HandleResponseGetAgreements, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseGetAgreements(JSONResponse<JSONResultAgreements> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus net_status = response.error;
			if(!net_status.HasError)
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.GetAgreements, TrySucceedFail.Succeed);

				JSONResultAgreements result_data = response.result;
				VersusManager.Singleton.WeltafenAgreement = result_data.weltafenAgreement;
				VersusManager.Singleton.GameAgreement = result_data.gameAgreement;
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.GetAgreements, TrySucceedFail.Fail);
				VsLogger.Log("[ToS] " + net_status);
			}
			// On success this runs after both agreements are stored, so the caller can read them
			// from VersusManager. On failure the earlier agreement values are left as they were.
			callback.Invoke(net_status);
		}
	}
}
