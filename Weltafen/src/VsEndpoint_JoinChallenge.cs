/*
 * Joins a challenge on the server and, on success, records it as active on VersusManager.
 * JoinChallengeCR builds the request from the challenge's structure id, its prize's campaign id
 * and the device time zone. MakeRpcRequestStruct hands the decoded VsChallenge response to
 * HandleResponseJoinChallenge, which reports the outcome to the callback manager and then to the
 * caller.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_JoinChallenge : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator JoinChallengeCR(VsChallenge _challenge, CallbackRpcResultStruct<VsChallenge> _callback)
		{
			JSONRequest<JSONParamsChallenge> request_obj = BuildJSONRequest<JSONParamsChallenge>(VsEndpointIdentity.JoinChallenge);
			// This reads _challenge.prize.campaignId, so the challenge passed in needs a non-null
			// prize.
			request_obj.@params = 
                new JSONParamsChallenge
                {
                    applicationId = VersusManager.Singleton.ApplicationId,
                    sessionToken = VersusManager.Singleton.TokenSession,
					campaignId = _challenge.prize.campaignId,
					challengeStructureId = _challenge.challengeStructureId,
                    timezone = VersusManager.Singleton.GetTimeZone(),
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion
                };

			yield return MakeRpcRequestStruct<VsChallenge>(request_obj, HandleResponseJoinChallenge, _callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseJoinChallenge(JSONResponse<VsChallenge> response, CallbackRpcResultStruct<VsChallenge> callback)
		{
			NetRequestStatus net_status = response.error;
			if(net_status.HasError)
			{
                VsLogger.Error("[ChallengeResolution] ERROR: " + net_status);
				VsCallbackManager.Singleton.Call(VsDataLayerAction.JoinChallenge, TrySucceedFail.Fail);
			}
			else
			{
                VsLogger.Log("[ChallengeResolution] " + response + " " + Time.time);
				VsCallbackManager.Singleton.Call(VsDataLayerAction.JoinChallenge, TrySucceedFail.Succeed);
				// The challenge returned by the server, not _challenge, is what gets stored as
				// active.
				VersusManager.Singleton.AddActiveChallenge(response.result);
			}

			// response.result is passed on both paths, so on error the caller receives whatever
			// the response carried.
			callback.Invoke(net_status, response.result);
		}
	}
}
