/*
 * Sends SDK analytics events to Segment through one shared client and tags each event with the SDK
 * version, application id, external player id and tracking id. Singleton creates the instance on
 * first access, and the build type picks the write key. TrackSDKEvent maps the event enum to its
 * key string by position, notifies the callback manager and then queues the event; events are sent
 * only when the queue is flushed. Duration events come from VsAnalyticsTimer objects kept in a
 * list, and ending a timer tracks its elapsed time, flushes the queue and removes the timer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Segmentio.Model;
using Segmentio;


namespace Weltafen
{
  public class VsAnalyticsManager
  {
    protected Client _client;
    protected string _sdkVersion;
    protected string _applicationId;
    protected string _writeKey;
    [SerializeField] protected string _userId;
    protected static VsAnalyticsManager _singleton;

    /// <summary>
    /// Registers itself as the shared instance. A second construction logs an error and returns
    /// before any setup, so that object has no client. Only the Production build type uses the
    /// production key. A given user id is identified at once with empty traits; otherwise
    /// identification waits until the first tracked event.
    /// </summary>
    protected VsAnalyticsManager(string userId, VsConfig config)
    {
      if (_singleton == null)
      {
        _singleton = this;
      }
      else
      {
        VsLogger.Error("[VsAnalyticsManager::Constructor] Multiple analytics managers detected!");
        return;
      }

      _sdkVersion = VersusManager.Singleton.SDKVersion;
      _applicationId = config.ApplicationId;
      var buildType = config.GetBuildType();
      if (buildType == VsBuildType.Production)
      {
        _writeKey = "YOUR_SEGMENT_PRODUCTION_WRITE_KEY";
      }
      else
      {
        _writeKey = "YOUR_SEGMENT_DEVELOPMENT_WRITE_KEY";
      }

      Analytics.Initialize(_writeKey);
      _client = Analytics.Client;

      if (userId != null)
      {
        _userId = userId;
        _client.Identify(_userId, new Traits());
      }
    }

    /// <summary>
    /// Builds the instance on first access with the current tracking id, which may be null.
    /// </summary>
    public static VsAnalyticsManager Singleton
    {
      get
      {
        if (_singleton == null)
        {
          VsLogger.Log("ANALYTICS ON ");
          string str_trackingId = VersusManager.Singleton.GetTrackingId(false);
          _singleton = new VsAnalyticsManager(str_trackingId, VersusManager.Singleton.Config);
        }

        return _singleton;
      }
    }

    /// <summary>
    /// This array is indexed by the integer value of VsAnalyticsEvent, so its order must match the
    /// order in which the enum is declared. Inserting or removing an entry shifts every later event
    /// name.
    /// </summary>
    protected static readonly string[] VS_ANALYTICS_EVENT_KEYS = new string[] {
      "app_launch",
      "tap_open_weltafen",
      "tap_close_weltafen",
      "tap_about_weltafen_sign_up",
      "tap_about_weltafen_skip",
      "tap_about_weltafen_login",
      "tap_location_prompt_allowed",
      "tap_location_prompt_denied",
      "tap_signup_email_address",
      "tap_signup_password",
      "tap_signup_confirm_password",
      "tap_signup_birthday",
      "tap_signup_accept_tos",
      "tap_signup_submit",
      "tap_challenge_detail",
      "tap_challenge_detail_learn_more",
      "tap_my_progress_card",
      "tap_my_prizes_list_prizes_won",
      "tap_my_prizes_list_my_sweepstakes",
      "tap_prize_detail",
      "tap_sweepstakes_detail",
      "tap_sweepstakes_detail_learn_more",
      "tap_my_account",
      "tap_my_account_change_password",
      "tap_my_account_faq",
      "tap_my_account_contact_us",
      "tap_my_account_logout",
      "duration_signup_popup",
      "duration_almost_there_popup",
      "duration_login_popup",
      "tap_login",
      "tap_login_forgot_password",
      "tap_email_resent",

      "enterpage_about_weltafen",
      "enterpage_explanation_of_location_permission",

      "error_login_password_fail",
      "error_login_email_not_confirmed",


      "error_new_challenges_list_location_off",
      "error_new_challenges_list_no_service",
      "error_new_challenges_list_no_challenges",

      "loaded_new_challenges",




      "Login Screen Open",
      "Login Failed",
      "Login Successful",
      "Login Screen Click Forgot Password",
      "Login Screen Click Register",

      "Registration Screen Open",
      "Registration View Terms",
      "Weltafen Account Register",

      "Exit Button Clicked",

      "Error Modal Shown",
      "Error Modal Shown",
      "Verify Email Deeplink",
      "Reset Password Screen Opened",
      "Reset Password Cancel",

      "Email Verification Confirmation Screen Open",
      "Email Verification Request Resend",
      "Email Verification Click Done",

      "Location Permissions Screen Open",
      "Location Click Maybe Later",
      "Location Click Allow",

      "Email Sent Screen Open",
      "Email Sent Click Resend",
      "Email Sent Click Login",

      "Location Required Screen Open",
      "Location Required Click Settings",
      "Location Required Click Cancel",

      "Location Permissions Updated",

      "Geolocation Network",
      "Geolocation GPS",
      "Geolocation None",
      "Location Request Timer Started",
      "Location Request Timer Ended",
      "Location Coordinates",
      "Location Received Instantly",

      "Starting Session",
      "Started Session Successfully",
      "Failed to Start Session",


      "Linking Player to Account",
      "Linking Player To Account Success",
      "Linking Player To Account Failed",

      "Create New Player",
      "Created Player Successfully",
      "Create Player Failure",

      "Verifying Player",
      "Verify Player Success",
      "Verify Player Failed"
    };

    /// <summary>
    /// After the id is cleared, the next tracked event identifies again using the tracking id
    /// current at that time.
    /// </summary>
    public void ResetUserId()
    {
      _userId = null;
    }

    public void FlushEventQueue()
    {
      _client.Flush();
    }

    /// <summary>
    /// Does nothing when no tracking id is available. Caller properties are copied after the base
    /// ones, so a caller key such as "gameId" replaces the base value. The event's callback runs
    /// before the event is queued, and the event is sent only at the next flush.
    /// </summary>
    public void TrackSDKEvent(VsAnalyticsEvent eventId, Properties propsTracked = null)
    {
      string str_trackingId = VersusManager.Singleton.GetTrackingId(false);
      if (str_trackingId == null)
      {
        return;
      }

      if (_userId == null)
      {
        _userId = str_trackingId;
        _client.Identify(_userId, new Traits());
      }

      var props = new Properties();
      props.Put("sdkVersion", _sdkVersion);
      props.Put("externalPlayerId", VersusManager.Singleton.ExternalPlayerId);
      props.Put("applicationId", VersusManager.Singleton.ApplicationId);
      props.Put("gameId", VersusManager.Singleton.ApplicationId);
      props.Put("accountId", str_trackingId);

      if (propsTracked != null)
      {
        List<string> keys = new List<string>(propsTracked.Keys);

        for (int i = 0; i < keys.Count; i++)
        {
          props.Put(keys[i], propsTracked[keys[i]]);
        }
      }

      VsCallbackManager.Singleton.Call(eventId);

      _client.Track(_userId, VS_ANALYTICS_EVENT_KEYS[(int)eventId], props);
    }

    public void TrackSDKEventAndFlush(VsAnalyticsEvent eventId, Properties propsTracked = null)
    {
      TrackSDKEvent(eventId, propsTracked);
      FlushEventQueue();
    }

    /// <summary>
    /// Puts the given duration under the "duration" property and tracks it as an ordinary event,
    /// which stays queued until a flush.
    /// </summary>
    public void TrackSDKDurationEvent(VsAnalyticsEvent _eventId, float _f_duration)
    {
      var props = new Segmentio.Model.Properties();
      props.Put("duration", _f_duration);
      TrackSDKEvent(_eventId, props);
    }

    private List<VsAnalyticsTimer> m_analyticsTimers;

    /// <summary>
    /// Timers are not deduplicated: starting the same event twice adds two timers, and lookups by
    /// event find the earlier one.
    /// </summary>
    public void StartSDKEventTimer(VsAnalyticsEvent _vsAnalyticsEvent)
    {
      if (m_analyticsTimers == null)
      {
        m_analyticsTimers = new List<VsAnalyticsTimer>();
      }
      var vsAnalyticsTimer = new VsAnalyticsTimer(_vsAnalyticsEvent);
      vsAnalyticsTimer.Start();
      m_analyticsTimers.Add(vsAnalyticsTimer);
    }

    /// <summary>
    /// Pauses every timer in the list and skips null entries; resuming is done one event at a time.
    /// </summary>
    public void PauseSDKEventTimers()
    {
      if (m_analyticsTimers == null)
      {
        return;
      }
      for (var i = 0; i < m_analyticsTimers.Count; i++)
      {
        if (m_analyticsTimers[i] == null)
        {
          continue;
        }
        m_analyticsTimers[i].Pause();
      }
    }

    public void ResumeSDKEventTimer(VsAnalyticsEvent _vsAnalyticsEvent)
    {
      var index = GetIndexOfTimerForEvent(_vsAnalyticsEvent);
      if (index == -1)
      {
        VsLogger.Error("ResumeSDKEventTimer " + _vsAnalyticsEvent.ToString() + " not found! " + Time.time);
        return;
      }
      m_analyticsTimers[index].Resume();
    }

    /// <summary>
    /// Ending the timer tracks its duration event, the flush sends it immediately, and the timer is
    /// then removed from the list.
    /// </summary>
    public void EndSDKEventTimer(VsAnalyticsEvent _vsAnalyticsEvent)
    {
      var index = GetIndexOfTimerForEvent(_vsAnalyticsEvent);
      if (index == -1)
      {
        VsLogger.Error("EndSDKEventTimer " + _vsAnalyticsEvent.ToString() + " not found! " + Time.time);
        return;
      }
      m_analyticsTimers[index].End();
      Singleton.FlushEventQueue();
      m_analyticsTimers.RemoveAt(index);
    }

    /// <summary>
    /// Each timer sends its own duration event, then a single flush sends them all and the list is
    /// emptied.
    /// </summary>
    public void EndSDKEventTimers()
    {
      if (m_analyticsTimers == null)
      {
        return;
      }
      for (var i = 0; i < m_analyticsTimers.Count; i++)
      {
        m_analyticsTimers[i].End();
      }
      Singleton.FlushEventQueue();
      m_analyticsTimers.RemoveRange(0, m_analyticsTimers.Count);
    }

    /// <summary>
    /// Returns the index of the first timer for the event, or -1 when no timer matches or none has
    /// been started.
    /// </summary>
    private int GetIndexOfTimerForEvent(VsAnalyticsEvent _vsAnalyticsEvent)
    {
      if (m_analyticsTimers == null)
      {
        VsLogger.Error("GetIndexOfTimerForEvent - no timers exist! " + Time.time);
        return -1;
      }
      for (var i = 0; i < m_analyticsTimers.Count; i++)
      {
        if (m_analyticsTimers[i].AnalyticsEvent == _vsAnalyticsEvent)
        {
          return i;
        }
      }
      return -1;
    }
  }
}
