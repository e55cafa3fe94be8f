/*
 * Tells the server that a prize, identified by its prizeId, has been fulfilled. It reports
 * MarkPrizeFulfilled as Fail or Succeed to the callback manager before passing the status to the
 * caller.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_MarkPrizeFulfilled : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator MarkPrizeFulfilledCR(VsPrize prize, CallbackRpcResultStatus callback)
		{
			// Swapping a null callback for the do-nothing NullRod lets the handler call Invoke
			// without a null check. Because this is an iterator, the swap happens when the
			// coroutine starts, not when MarkPrizeFulfilledCR is called.
			if(callback == null)
				callback = NullRod;
			
			JSONRequest<JSONParamsPrize> request_obj = BuildJSONRequest<JSONParamsPrize>(VsEndpointIdentity.MarkPrizeFulfilled);
			request_obj.@params = 
				new JSONParamsPrize
				{
				  	applicationId = VersusManager.Singleton.ApplicationId,
					sessionToken = VersusManager.Singleton.TokenSession,
					prizeId = prize.prizeId,
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion
				};

			// The response is decoded as a VsPrize, but only its error status is used.
			yield return MakeRpcRequestStatus<JSONResponse<VsPrize>>(request_obj, HandleResponseMarkPrizeFulfilled<VsPrize>, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseMarkPrizeFulfilled<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsLogger.Log("[HandleResponse] " + net_status.ToString());
				VsCallbackManager.Singleton.Call(VsDataLayerAction.MarkPrizeFulfilled, TrySucceedFail.Fail);
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.MarkPrizeFulfilled, TrySucceedFail.Succeed);
			}

			callback.Invoke(net_status);
		}
        //------------------------------------------------------------------------------
        protected static void NullRod(NetRequestStatus netStatus) { }
    }
}
