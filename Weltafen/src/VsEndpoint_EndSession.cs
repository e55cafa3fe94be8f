/*
 * Closes the current session over JSON-RPC. EndSessionCR sends the account's session token with
 * the manager's application and SDK fields. The handler calls Account.EndSession only on success
 * and reports the result to VsCallbackManager before calling the caller.
 */
using System.Collections;
using UnityEngine;

using System;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Weltafen
{
    public class VsEndpoint_EndSession : VsEndpoint_Base
    {
        protected static void HandleResponseEndSession( JSONResponse<JSONResultSession> response, CallbackRpcResultStatus callback )
        {
            NetRequestStatus resultHandler = response.error;
            if (resultHandler.HasError)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.EndSession, TrySucceedFail.Fail);

            }
            else
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.EndSession, TrySucceedFail.Succeed);

                // On failure the account keeps its session state.
                VersusManager.Singleton.Account.EndSession();
            }

            callback( resultHandler );
        }

        public static IEnumerator EndSessionCR( CallbackRpcResultStatus callback )
        {
            
            JSONRequest<JSONParamsSession> request_obj = BuildJSONRequest<JSONParamsSession>( VsEndpointIdentity.EndSession );
            request_obj.@params = new JSONParamsSession();
			request_obj.@params.applicationId = VersusManager.Singleton.ApplicationId;
            // The sessionId field carries the account's session token.
            request_obj.@params.sessionId = VersusManager.Singleton.Account.TokenSession;
            request_obj.@params.sdk = VersusManager.Singleton.SDKType;
            request_obj.@params.sdkVersion = VersusManager.Singleton.SDKVersion;

            yield return MakeRpcRequestStatus<JSONResponse<JSONResultSession>>(request_obj, HandleResponseEndSession, callback);
        }
    }
}
