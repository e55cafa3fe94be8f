using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SchedulerGo : MonoBehaviour
{
}

/// <summary>
/// Runs each ITimer as a repeating coroutine. A timer can be registered only once per Scheduler.
/// </summary>
public class Scheduler
{
    private readonly Dictionary<ITimer, IEnumerator> _map = new Dictionary<ITimer, IEnumerator>();

    /// <summary>
    /// Static, so all Scheduler instances share one host object. It survives scene loads and is
    /// created on first use.
    /// </summary>
    private static SchedulerGo _instance;
    private SchedulerGo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("Scheduler").AddComponent<SchedulerGo>();
                UnityEngine.Object.DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns null when the timer is already running. No second coroutine is started.
    /// </summary>
    public Coroutine StartTimer(ITimer timer)
    {
        if (_map.ContainsKey(timer))
        {
            return null;
        }
        else
        {
            _map.Add(timer, ScheduledRoutine(timer));
            return Instance.StartCoroutine(_map[timer]);
        }
    }

    public void RemoveTimer(ITimer timer)
    {
        if (_map.ContainsKey(timer))
        {
            Instance.StopCoroutine(_map[timer]);
            _map.Remove(timer);
        }
    }

    /// <summary>
    /// Ticks first and waits afterwards, so the first tick runs at once. The loop also ends on its
    /// own once the timer is removed.
    /// </summary>
    private IEnumerator ScheduledRoutine(ITimer timer)
    {
        // This routine will continue repeatedly until removed from the scheduler
        while (_map.ContainsKey(timer))
        {
            // Tick yields internally, so we yield here to operate immediately on the first tick
            yield return Instance.StartCoroutine(timer.Tick());

            // Delay for the specified amount
            yield return new WaitForSeconds(timer.delay);
        }
    }
}
