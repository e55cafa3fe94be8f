/*
 * Wraps VsTimer for one analytics event, logs each state change and, when ended, reports the
 * elapsed time to the analytics manager as that event's duration.
 */
using UnityEngine;

namespace Weltafen
{
  public class VsAnalyticsTimer : VsTimer
  {
    public VsAnalyticsEvent AnalyticsEvent { get; private set; }

    public VsAnalyticsTimer(VsAnalyticsEvent _analyticsEvent)
    {
      AnalyticsEvent = _analyticsEvent;
    }

    public override void Start()
    {
      VsLogger.Log("Start Timer - " + AnalyticsEvent.ToString() + " " + Time.time);
      base.Start();
    }

    public override void Pause()
    {
      VsLogger.Log("Pause Timer - " + AnalyticsEvent.ToString() + " " + Time.time);
      base.Pause();
    }

    public override void Resume()
    {
      VsLogger.Log("Resume Timer - " + AnalyticsEvent.ToString() + " " + Time.time);
      base.Resume();
    }

    /// <summary>
    /// base.End runs before m_f_elapsed_time is read for the duration; the event is queued here,
    /// not flushed.
    /// </summary>
    public override void End()
    {
      VsLogger.Log("End Timer - " + AnalyticsEvent.ToString() + " " + Time.time);
      base.End();
      VsAnalyticsManager.Singleton.TrackSDKDurationEvent(AnalyticsEvent, m_f_elapsed_time);
    }
  }
}
