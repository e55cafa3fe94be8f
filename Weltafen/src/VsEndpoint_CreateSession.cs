/*
 * Opens a session over JSON-RPC. CreateSessionCR builds the request from the account's token and
 * external player id, the given location, the manager's event names and its SDK fields. On success
 * the handler stores the session result on the account and sets the manager's SessionId before the
 * caller's callback runs.
 */
using System.Collections;
using UnityEngine;

using System;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Weltafen
{
    public class VsEndpoint_CreateSession : VsEndpoint_Base
    {
        protected static void HandleResponseCreateSession(JSONResponse<JSONResultSession> response, CallbackRpcResultStatus callback)
        {
            NetRequestStatus resultHandler = response.error;
            if (resultHandler.HasError)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.CreateSession, TrySucceedFail.Fail);
            }
            else
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.CreateSession, TrySucceedFail.Succeed);

                // The result reaches the account and manager before the caller's callback, so the
                // callback can read the new session.
                VersusManager.Singleton.Account.CreateSession(response.result);
                VsLogger.Log("[CreateSession] UUID " + response.result.sessionId);
                VersusManager.Singleton.SessionId = response.result.sessionId;
            }

            callback( resultHandler );
        }

        /// <summary>
        /// Not an iterator: it uses return, not yield return, so the request is built as soon as
        /// this is called and the inner coroutine is returned unchanged.
        /// </summary>
        public static IEnumerator CreateSessionCR(JSONLocation location, CallbackRpcResultStatus callback)
        {
			JSONRequest<JSONParamsSession> request_obj = BuildJSONRequest<JSONParamsSession>(VsEndpointIdentity.CreateSession);
            request_obj.@params = new JSONParamsSession();
			request_obj.@params.applicationId = VersusManager.Singleton.ApplicationId;
            request_obj.@params.accountToken = VersusManager.Singleton.Account.TokenAccount;
            request_obj.@params.externalPlayerId = VersusManager.Singleton.Account.ExternalPlayerId;
            request_obj.@params.location = location;
			request_obj.@params.eventNames = VersusManager.Singleton.EventNames;
            request_obj.@params.sdk = VersusManager.Singleton.SDKType;
            request_obj.@params.sdkVersion = VersusManager.Singleton.SDKVersion;

            return MakeRpcRequestStatus<JSONResponse<JSONResultSession>>(request_obj, HandleResponseCreateSession, callback);
        }
    }
}
