/*
 * Requests a page of the player's past challenges using the same list parameters and page callback
 * shape as the available-challenges call. HandleResponseChallengeList logs any error and passes
 * the status with either the server's collection or an empty one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_GetHistoryChallenges : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator GetHistoryChallengesCR(JSONParamsChallengeList listParams, CallbackRpcResultPage<VsChallenge> callback)
		{
			JSONRequest<JSONParamsChallengeList> request_obj = BuildJSONRequest<JSONParamsChallengeList>(VsEndpointIdentity.GetHistoryChallenges);

			// Values the caller may have put in applicationId or sessionToken are replaced with
			// the manager's current ones.
			listParams.applicationId = VersusManager.Singleton.ApplicationId;
			listParams.sessionToken = VersusManager.Singleton.TokenSession;
            request_obj.@params = listParams;

			yield return MakeRpcRequestPage<JSONResponse<JSONResultCollection<VsChallenge>>, VsChallenge>(request_obj, HandleResponseChallengeList, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseChallengeList(JSONResponse<JSONResultCollection<VsChallenge>> response, CallbackRpcResultPage<VsChallenge> callback)
		{
            // Kept as an empty collection on the error path, so the callback never receives this
            // variable as null.
            JSONResultCollection<VsChallenge> result_data = new JSONResultCollection<VsChallenge>();

			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
				VsLogger.Log("[ChallengeList] " + net_status.ToString());
			}
			else
			{
				result_data = response.result;
            }

			callback.Invoke(net_status, result_data);
		}
	}
}
