/*
 * Fetches application information over JSON-RPC. ApplicationInfoCR sends the manager's application
 * id and SDK type through MakeRpcRequestStruct. The handler reports the outcome to
 * VsCallbackManager, then hands the caller the status and the result.
 */
using System.Collections;
using UnityEngine;

using System;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Weltafen
{
    public class VsEndpoint_ApplicationInfo : VsEndpoint_Base
    {
        protected static void HandleResponseApplicationInfo(JSONResponse<JSONResultApplicationInfo> response, CallbackRpcResultStruct<JSONResultApplicationInfo> callback)
        {
            NetRequestStatus resultHandler = response.error;
            if (resultHandler.HasError)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.ApplicationInfo, TrySucceedFail.Fail);
            }
            else
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.ApplicationInfo, TrySucceedFail.Succeed);
            }

            // response.result is passed through even when the status has an error.
            callback( resultHandler, response.result );
        }

        public static IEnumerator ApplicationInfoCR(CallbackRpcResultStruct<JSONResultApplicationInfo> callback)
        {
            JSONRequest<JSONParamsApplicationInfo> request_obj = BuildJSONRequest<JSONParamsApplicationInfo>( VsEndpointIdentity.ApplicationInfo );
            request_obj.@params = new JSONParamsApplicationInfo();
			request_obj.@params.applicationId = VersusManager.Singleton.ApplicationId;
            request_obj.@params.sdk = VersusManager.Singleton.SDKType;

            yield return MakeRpcRequestStruct<JSONResultApplicationInfo>(request_obj, HandleResponseApplicationInfo, callback);
        }
    }
}
