/*
 * Asks the server to resend the redemption email for a prize, identified by its prizeId together
 * with the current session token. ResendRedeemPrizeEmail is reported to the callback manager as
 * Try when the coroutine starts. It is then reported as Fail or Succeed once
 * HandleResponseResendRedeemPrizeEmail sees the response status, and the caller receives that
 * status last.
 */
using System;
using System.Collections;

namespace Weltafen
{
    //==============================================================================
    public class VsEndpoint_ResendRedeemPrizeEmail : VsEndpoint_Base
    {
        //==============================================================================
        public static IEnumerator ResendRedeemPrizeEmailCR(VsPrize prize, CallbackRpcResultStatus callback)
        {
            // Being the first statement of an iterator, this runs on the coroutine's first step,
            // before prize.prizeId is read below.
            VsCallbackManager.Singleton.Call(VsDataLayerAction.ResendRedeemPrizeEmail, TrySucceedFail.Try);

            JSONRequest<JSONParamsPrize> request_obj = BuildJSONRequest<JSONParamsPrize>(VsEndpointIdentity.ResendRedeemPrizeEmail);
            request_obj.@params =
            new JSONParamsPrize
            {
                applicationId = VersusManager.Singleton.ApplicationId,
                sessionToken = VersusManager.Singleton.TokenSession,
                prizeId = prize.prizeId,
                sdk = VersusManager.Singleton.SDKType,
                sdkVersion = VersusManager.Singleton.SDKVersion
            };

            // The reply is decoded as a VsPrize, but only its error status is used.
            yield return MakeRpcRequestStatus<JSONResponse<VsPrize>>(request_obj, HandleResponseResendRedeemPrizeEmail<VsPrize>, callback);
        }
        //------------------------------------------------------------------------------
        protected static void HandleResponseResendRedeemPrizeEmail<T>(JSONResponse<T> response, CallbackRpcResultStatus callback)
        {
            NetRequestStatus net_status = response.error;
            if (net_status.HasError)
            {
                VsLogger.Log("[HandleResponse] " + net_status.ToString());
                VsCallbackManager.Singleton.Call(VsDataLayerAction.ResendRedeemPrizeEmail, TrySucceedFail.Fail);
            }
            else
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.ResendRedeemPrizeEmail, TrySucceedFail.Succeed);
            }

            // callback is invoked without a null check.
            callback.Invoke(net_status);
        }
    }
}
