/*
 * Requests a page of prizes with the caller's list parameters, filled in with the application id
 * and session token. HandleResponsePrizeList reports GetPrizes as Fail or Succeed to the callback
 * manager, then gives the page callback the status and either the server's collection or an empty
 * one.
 */
using System;
using System.Collections;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_GetPrizes : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator GetPrizesCR(JSONParamsPrizeList listParams, CallbackRpcResultPage<VsPrize> callback)
		{
			JSONRequest<JSONParamsPrizeList> request_obj = BuildJSONRequest<JSONParamsPrizeList>(VsEndpointIdentity.GetPrizes);

            // Overwrites whatever applicationId and sessionToken the caller set on listParams.
            listParams.applicationId = VersusManager.Singleton.ApplicationId;
            listParams.sessionToken = VersusManager.Singleton.TokenSession;
			request_obj.@params = listParams;

			yield return MakeRpcRequestPage<JSONResponse<JSONResultCollection<VsPrize>>, VsPrize>(request_obj, HandleResponsePrizeList, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponsePrizeList(JSONResponse<JSONResultCollection<VsPrize>> response, CallbackRpcResultPage<VsPrize> callback)
		{
            // An empty default, so a failed request hands the callback an empty page instead of
            // null.
            JSONResultCollection<VsPrize> result_data = new JSONResultCollection<VsPrize>();

			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.GetPrizes, TrySucceedFail.Fail);
				
				VsLogger.Log("[PrizeList] " + net_status.ToString());
			}
			else
			{
				VsCallbackManager.Singleton.Call(VsDataLayerAction.GetPrizes, TrySucceedFail.Succeed);
				
				result_data = response.result;
            }

			// Runs after the callback manager has been told the outcome.
			callback.Invoke(net_status, result_data);
		}
	}
}
