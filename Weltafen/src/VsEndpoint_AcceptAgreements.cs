/*
 * Sends the JSON-RPC call that accepts either the game's agreement or the Weltafen platform
 * agreement. AcceptTOSCR checks that the chosen agreement held by VersusManager is valid, then
 * builds the request from the manager's application id, SDK fields and a token. It runs it through
 * MakeRpcRequestStatus with the handler for that kind. Each handler reports success or failure to
 * VsCallbackManager under its own action, then passes the status to the caller.
 */
using System.Collections;
using UnityEngine;

using System;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Weltafen
{
    public class VsEndpoint_AcceptAgreements : VsEndpoint_Base
    {
        /// <summary>
        /// Generic over the result type; it is called with JSONResultAgreements and reads only the
        /// error status. The callback manager is notified before the caller's callback.
        /// </summary>
        protected static void HandleResponseAcceptGameAgreements<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
        {
            NetRequestStatus resultHandler = response.error;
            if (resultHandler.HasError)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.AcceptAgreementsForGame, TrySucceedFail.Fail);

                VsLogger.Log("[HandleResponseAcceptGameAgreements] " + resultHandler);
            }
            else
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.AcceptAgreementsForGame, TrySucceedFail.Succeed);
            }

            callback(resultHandler);
        }

        protected static void HandleResponseAcceptWeltafenAgreements(JSONResponse<JSONResultAgreements> response, CallbackRpcResultStatus callback)
        {
            NetRequestStatus resultHandler = response.error;
            if (resultHandler.HasError)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.AcceptAgreementsForWeltafen, TrySucceedFail.Fail);

                VsLogger.Log("[HandleResponseAcceptWeltafenAgreements] " + resultHandler);
            }
            else
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.AcceptAgreementsForWeltafen, TrySucceedFail.Succeed);
            }

            callback( resultHandler );
        }

        /// <summary>
        /// Coroutine. When the chosen agreement is not valid, the caller gets a prepared failed
        /// status with code 666 and no request is sent.
        /// </summary>
        public static IEnumerator AcceptTOSCR(bool acceptGame, CallbackRpcResultStatus callback)
        {
            // Built before the validity checks so that both early exits return the same failure.
            NetRequestStatus status_tos = new NetRequestStatus();
            status_tos.requestFailed = true;
            status_tos.error = new NetRequestStatus.Error();
            status_tos.error.code = 666;
            status_tos.error.message = "Terms of Service not found";

            JSONAgreement gameAgreement = VersusManager.Singleton.GameAgreement;
            JSONAgreement weltafenAgreement = VersusManager.Singleton.WeltafenAgreement;
            // if it's the game agreement and we don't have one
            if (acceptGame == true && gameAgreement.IsValid == false)
            {
                callback(status_tos);
                yield break;
            }
            // if it's the platform agreement and we don't have one
            if (acceptGame == false && weltafenAgreement.IsValid == false)
            {
                callback(status_tos);
                yield break;
            }

            // acceptGame picks four things together: the endpoint, the agreement id, the token
            // field and the response handler.
            VsEndpointIdentity endpointIdentity = (acceptGame ? VsEndpointIdentity.AcceptGameAgreements : VsEndpointIdentity.AcceptWeltafenAgreements);
            string agreement_id = (acceptGame ? gameAgreement.agreementId : weltafenAgreement.agreementId);

            JSONRequest<JSONParamsAgreements> request_obj = BuildJSONRequest<JSONParamsAgreements>(endpointIdentity);
            request_obj.@params = new JSONParamsAgreements();
			request_obj.@params.applicationId = VersusManager.Singleton.ApplicationId;
			request_obj.@params.agreementId = agreement_id;
            request_obj.@params.sdk = VersusManager.Singleton.SDKType;
            request_obj.@params.sdkVersion = VersusManager.Singleton.SDKVersion;

            if(acceptGame)
            {
				// The game agreement is sent with the session token; the platform agreement below
				// is sent with the account token.
				request_obj.@params.sessionToken = VersusManager.Singleton.TokenSession;
            }
            else
            {
                request_obj.@params.accountToken = VersusManager.Singleton.TokenAccount;
            }

            if (acceptGame)
            {
                yield return MakeRpcRequestStatus<JSONResponse<JSONResultAgreements>>(request_obj, HandleResponseAcceptGameAgreements, callback );
            }
            else
            {
                yield return MakeRpcRequestStatus<JSONResponse<JSONResultAgreements>>(request_obj, HandleResponseAcceptWeltafenAgreements, callback);
            }
        }
    }
}
