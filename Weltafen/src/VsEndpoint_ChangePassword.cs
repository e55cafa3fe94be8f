/*
 * Sends a change-password request. ChangePasswordCR packs the email, current password, new
 * password and its confirmation, along with the manager's application and SDK fields, and runs it
 * through MakeRpcRequestStatus. The handler logs and reports any error to VsCallbackManager, then
 * passes the status to the caller.
 */
using System.Collections;
using UnityEngine;

using System;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Weltafen
{
    public class VsEndpoint_ChangePassword : VsEndpoint_Base
    {
        /// <summary>
        /// Called with JSONResultMgmt as T; only the error status is used.
        /// </summary>
        protected static void HandleResponseChangePassword<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
        {
            NetRequestStatus resultHandler = response.error;
            if (resultHandler.HasError)
            {
                VsLogger.Log("[HandleResponse] " + resultHandler);
                VsCallbackManager.Singleton.Call(VsDataLayerAction.ChangePassword, TrySucceedFail.Fail);
            }
            else
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.ChangePassword, TrySucceedFail.Succeed);
            }

            callback( resultHandler );
        }

        public static IEnumerator ChangePasswordCR(string email, string passCurr, string passNew1, string passNew2, CallbackRpcResultStatus callback)
        {
            JSONRequest<JSONParamsAccounts> request_obj = BuildJSONRequest<JSONParamsAccounts>(VsEndpointIdentity.ChangePassword);
            request_obj.@params = new JSONParamsAccounts();
			request_obj.@params.applicationId = VersusManager.Singleton.ApplicationId;
            request_obj.@params.email = email;
            request_obj.@params.existingPassword = passCurr;
            // The two new-password entries are sent as given, and any comparison between them is
            // not done here.
            request_obj.@params.password = passNew1;
            request_obj.@params.passwordConfirmation = passNew2;
            request_obj.@params.sdk = VersusManager.Singleton.SDKType;
            request_obj.@params.sdkVersion = VersusManager.Singleton.SDKVersion;

            yield return MakeRpcRequestStatus<JSONResponse<JSONResultMgmt>>(request_obj, HandleResponseChangePassword, callback);
        }
    }
}
