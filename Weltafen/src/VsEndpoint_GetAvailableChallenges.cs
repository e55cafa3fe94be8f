/*
 * Requests a page of challenges the player can take. The caller's list parameters are stamped with
 * the application id and session token before sending. HandleResponseAvailableChallenges passes
 * the status and either the server's collection or an empty one to the page callback.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_GetAvailableChallenges : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator GetAvailableChallengesCR(JSONParamsChallengeList listParams, CallbackRpcResultPage<VsChallenge> callback)
		{
			JSONRequest<JSONParamsChallengeList> request_obj = BuildJSONRequest<JSONParamsChallengeList>(VsEndpointIdentity.GetAvailableChallenges);

			// Any applicationId or sessionToken already set on listParams is overwritten here.
			listParams.applicationId = VersusManager.Singleton.ApplicationId;
			listParams.sessionToken = VersusManager.Singleton.TokenSession;
            request_obj.@params = listParams;

			yield return MakeRpcRequestPage<JSONResponse<JSONResultCollection<VsChallenge>>, VsChallenge>(request_obj, HandleResponseAvailableChallenges, callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseAvailableChallenges(JSONResponse<JSONResultCollection<VsChallenge>> response, CallbackRpcResultPage<VsChallenge> callback)
		{
            // Starts as an empty collection, so on error the callback gets an empty page rather
            // than a null one.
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
