/*
 * Signs an account in with either an email and password or a saved account token, sending the same
 * device, OS, SDK and tracking details in both cases. Each entry point has its own small handler
 * only to tag the response with VsPasswordOrToken. Both reach HandleResponseLogin, which reports
 * LoginPassword or LoginToken to the callback manager. On success it then applies the tracking id,
 * updates the account and saves VersusManager before calling the caller back.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_Login : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator LoginWithPasswordCR(string email, string password, CallbackRpcResultStatus callback)
		{
			// create request object
            JSONRequest<JSONParamsAccounts> request_obj = BuildJSONRequest<JSONParamsAccounts>(VsEndpointIdentity.Login);
			// LoginWithPasswordCR has no yield, so these values, including GetTrackingId(false),
			// are read the moment it is called rather than when the enumerator runs.
			request_obj.@params = 
				new JSONParamsAccounts
				{
					email = email,
					password = password,
					applicationId = VersusManager.Singleton.ApplicationId,
					deviceIdentifier = VersusManager.Singleton.DeviceId,
					OStype = VersusManager.Singleton.GetOSTypeName,
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion,
                    accountId = VersusManager.Singleton.GetTrackingId(false)
				};

			return MakeRpcRequestStatus<JSONResponse<JSONResultAccounts>>(request_obj, HandleResponseLoginPassword, callback);
		}
		//each endpoint needs a custom response handler because result data and list of errors in difference JSON output varies per endpoint.
		protected static void HandleResponseLoginPassword(JSONResponse<JSONResultAccounts> response, CallbackRpcResultStatus callback)
		{
            HandleResponseLogin(response, VsPasswordOrToken.Password, callback);
		}
		//------------------------------------------------------------------------------
		public static IEnumerator LoginWithTokenCR(string token, CallbackRpcResultStatus callback)
		{
			// create request object
            JSONRequest<JSONParamsAccounts> request_obj = BuildJSONRequest<JSONParamsAccounts>(VsEndpointIdentity.Login);
			// Only accountToken differs from the password request; email and password are left
			// unset.
			request_obj.@params =
				new JSONParamsAccounts
				{
					accountToken = token,
                    applicationId = VersusManager.Singleton.ApplicationId,
					deviceIdentifier = VersusManager.Singleton.DeviceId,
					OStype = VersusManager.Singleton.GetOSTypeName,
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion,
                    accountId = VersusManager.Singleton.GetTrackingId(false)
				};

			return MakeRpcRequestStatus<JSONResponse<JSONResultAccounts>>(request_obj, HandleResponseLoginToken, callback);
		}
		//each endpoint needs a custom response handler because result data and list of errors in difference JSON output varies per endpoint.
		protected static void HandleResponseLoginToken(JSONResponse<JSONResultAccounts> response, CallbackRpcResultStatus callback)
		{
            HandleResponseLogin(response, VsPasswordOrToken.Token, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseLogin(JSONResponse<JSONResultAccounts> response, VsPasswordOrToken passwordOrToken, CallbackRpcResultStatus callback)
		{
			// The result's account is read only on the success path, so an error response need not
			// carry a result.
			NetRequestStatus net_status = response.error;
			if(!net_status.HasError)
			{
                // The two checks cover the two enum values handled here. Any other
                // VsPasswordOrToken value would report nothing to the callback manager but would
                // still reach the caller's callback.
                if(passwordOrToken == VsPasswordOrToken.Password)
                {
                    VsCallbackManager.Singleton.Call(VsDataLayerAction.LoginPassword, TrySucceedFail.Succeed);
                }

                if (passwordOrToken == VsPasswordOrToken.Token)
                {
                    VsCallbackManager.Singleton.Call(VsDataLayerAction.LoginToken, TrySucceedFail.Succeed);
                }

                // save the ORIGINAL unique-per-install tracking ID
                VersusManager.Singleton.UpdateTrackingAfterApplyingId(response.result.account.id);

				// Save comes after UpdateAccountData so that the saved state includes the account
				// data just received.
				VersusManager.Singleton.Account.UpdateAccountData(response.result);
				VersusManager.Singleton.Save();
			}
			else
			{
                if (passwordOrToken == VsPasswordOrToken.Password)
                {
                    VsCallbackManager.Singleton.Call(VsDataLayerAction.LoginPassword, TrySucceedFail.Fail);
                }

                if (passwordOrToken == VsPasswordOrToken.Token)
                {
                    VsCallbackManager.Singleton.Call(VsDataLayerAction.LoginToken, TrySucceedFail.Fail);
                }
				
				VsLogger.Log("[Login] " + response.error.ToString());
			}

			// Called on both paths. On success it runs only after the account has been saved, so
			// the caller can rely on VersusManager.Singleton.Account being current.
			callback.Invoke(net_status);
		}
	}
}
