/*
 * Redeems a prize by its prizeId and reports RedeemPrize to the callback manager in two steps. Try
 * is reported when the coroutine starts, then Fail or Succeed comes from HandleResponseRedeemPrize
 * once the response arrives, after which the caller receives the status.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_RedeemPrize : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator RedeemPrizeCR(VsPrize prize, CallbackRpcResultStatus callback)
		{
			// As the first statement of an iterator, Try fires on the coroutine's first step,
			// before the request is built, not when RedeemPrizeCR is called.
			VsCallbackManager.Singleton.Call(VsDataLayerAction.RedeemPrize, TrySucceedFail.Try);

			JSONRequest<JSONParamsPrize> request_obj = BuildJSONRequest<JSONParamsPrize>(VsEndpointIdentity.RedeemPrize);
			request_obj.@params = 
				new JSONParamsPrize
				{
					applicationId = VersusManager.Singleton.ApplicationId,
					sessionToken = VersusManager.Singleton.TokenSession,
					prizeId = prize.prizeId,
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion
				};

			yield return MakeRpcRequestStatus<JSONResponse<VsPrize>>(request_obj, HandleResponseRedeemPrize<VsPrize>, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseRedeemPrize<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
		{
			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsLogger.Log("[HandleResponse] " + net_status.ToString());
				VsCallbackManager.Singleton.Call(VsDataLayerAction.RedeemPrize, TrySucceedFail.Fail);
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.RedeemPrize, TrySucceedFail.Succeed);
			}

			// The callback must be non-null; it is invoked without a check.
			callback.Invoke(net_status);
		}
	}
}
