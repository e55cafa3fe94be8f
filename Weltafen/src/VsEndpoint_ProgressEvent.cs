/*
 * Reports a timed progress event to the server and passes the returned challenges on to listeners.
 * ProgressEventCR copies the event's name, value and start and end times into the request.
 * MakeRpcRequestCustom hands the decoded JSONResultProgressEvent straight to
 * HandleResponseProgressEvent, which calls the caller back first and then sorts the challenges
 * into won and updated groups for the callback manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Weltafen
{
	//==============================================================================
	public class VsEndpoint_ProgressEvent : VsEndpoint_Base
	{
		//==============================================================================
		public static IEnumerator ProgressEventCR(VsJSONProgressEvent _progressEvent, CallbackRpcResultStruct<JSONResultProgressEvent> _callback)
		{
			JSONRequest<JSONParamsProgressEvent> request_obj = BuildJSONRequest<JSONParamsProgressEvent>(VsEndpointIdentity.ProgressEvent);
			request_obj.@params = 
				new JSONParamsProgressEvent
				{
					sessionToken = VersusManager.Singleton.TokenSession,
      				applicationId = VersusManager.Singleton.ApplicationId,
                    startedAt = _progressEvent.startedAt,
                    endedAt = _progressEvent.endedAt,
					eventName = _progressEvent.eventName,
					value = _progressEvent.value,
                    sdk = VersusManager.Singleton.SDKType,
                    sdkVersion = VersusManager.Singleton.SDKVersion
				};

			yield return MakeRpcRequestCustom<JSONResultProgressEvent>(request_obj, HandleResponseProgressEvent, _callback);
		}
		//------------------------------------------------------------------------------
		protected static void HandleResponseProgressEvent(JSONResultProgressEvent _response, CallbackRpcResultStruct<JSONResultProgressEvent> _callback)
		{
            // A null result ends handling here, so neither the caller's callback nor any challenge
            // notification runs.
            if(_response.result == null) { return; }
			if(_callback != null)
            {
                // A fresh NetRequestStatus is passed rather than one taken from the response.
                _callback.Invoke(new NetRequestStatus(), _response);
            }

            List<VsChallenge> wonCampaigns = new List<VsChallenge>();
            List<VsChallenge> updatedCampaigns = new List<VsChallenge>();

            for(int i = 0; i < _response.result.Length; i++)
            {
                // This is an exact ordinal string match, so only state "won" counts as won; every
                // other state, null included, goes to updated. For states won, active, won, the
                // lists end with two and one entries.
                if(_response.result[i].state == "won")
                {
                    wonCampaigns.Add(_response.result[i]);
                } else
                {
                    updatedCampaigns.Add(_response.result[i]);
                }
            }

            if(wonCampaigns.Count > 0)
            {
                VsCallbackManager.Singleton.WonChallenges(wonCampaigns);
			}

            if(updatedCampaigns.Count > 0)
            {
                VsCallbackManager.Singleton.UpdatedChallenges(updatedCampaigns);
			}
		}
	}
}
