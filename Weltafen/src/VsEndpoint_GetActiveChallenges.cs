/*
 * Fetches the list of active challenges. GetActiveChallengesCR fills the given paging parameters
 * with the application id and session token, then runs a page request. On success the handler adds
 * each returned challenge to VersusManager and hands the collection to the caller.
 */
using System.Collections;
using UnityEngine;

using System;
using Newtonsoft.Json;

namespace Weltafen
{
    public class VsEndpoint_GetActiveChallenges : VsEndpoint_Base
    {
        protected static void HandleResponseChallengeList(JSONResponse<JSONResultCollection<VsChallenge>> response, CallbackRpcResultPage<VsChallenge> callback)
        {
            JSONResultCollection<VsChallenge> resultMsg;
            // The caller gets this freshly created collection when the response reports an error.
            resultMsg = new JSONResultCollection<VsChallenge>();

            NetRequestStatus resultHandler = response.error;
            if (resultHandler.HasError)
            {
                VsLogger.Log("[ChallengeList] " + resultHandler);
            }
            else
            {
                resultMsg = response.result;
                // A null collection is allowed; nothing is added and the result is still passed
                // on.
                if (resultMsg.collection != null)
                {
                    for (int i = 0; i < resultMsg.collection.Length; i++)
                    {
                        VersusManager.Singleton.AddActiveChallenge(resultMsg.collection[i]);
                    }
                }
            }

            callback( resultHandler, resultMsg );
        }

        public static IEnumerator GetActiveChallengesCR(JSONParamsChallengeList listParams, CallbackRpcResultPage<VsChallenge> callback)
        {
            JSONRequest<JSONParamsChallengeList> request_obj = BuildJSONRequest<JSONParamsChallengeList>(VsEndpointIdentity.GetActiveChallenges);
			// The given parameter object is filled in here and used as the request's params.
			listParams.applicationId = VersusManager.Singleton.ApplicationId;
            listParams.sessionToken = VersusManager.Singleton.TokenSession;
            request_obj.@params = listParams;

            yield return MakeRpcRequestPage<JSONResponse<JSONResultCollection<VsChallenge>>, VsChallenge>(request_obj, HandleResponseChallengeList, callback);
        }
    }
}
